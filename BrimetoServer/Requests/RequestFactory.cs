/*
 * Finds the handler class for a request. It scans this assembly for a type whose base class's
 * first generic argument is exactly the request's runtime type, then builds that type through a
 * constructor taking the request.
 */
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
                Type req_type = dev_req.GetType();
                if (args.First() != req_type)
                {
                    continue;
                }
                // The handler must have a public constructor whose single parameter has exactly
                // the request's type.
                ConstructorInfo info = type.GetConstructor(new Type[] { req_type });
                return (IRequest)info.Invoke(new object[] { dev_req });
            }
            // Returns null when no type in the assembly matches.
            return null;
        }

    }
}
