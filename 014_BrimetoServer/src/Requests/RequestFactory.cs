using System;
using System.Linq;
using System.Reflection;
using DalbeRia.Requests;

namespace BrimetoServer.Requests
{
    public static class RequestFactory
    {
        public static IRequest CreateRequest(DeviceRequest dev_req)
        {
            Assembly assem = typeof(RequestFactory).Assembly;
            Type[] types = assem.GetTypes();

            foreach (Type type in types)
            {
                var base_type = type.BaseType;
                if(base_type == null)
                {
                    continue;
                }
                var args = base_type.GetGenericArguments();
                if(!args.Any())
                {
                    continue;
                }
                Type dereferenced_dev_req = dev_req.GetType();
                if (args.First() != dev_req.GetType())
                {
                    continue;
                }
                ConstructorInfo info = type.GetConstructor(new Type[] { dereferenced_dev_req });
                return (IRequest)info.Invoke(new object[] { dev_req });
            }
            return null;
        }

    }
}
