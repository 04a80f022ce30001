/*
 * Serves a device request by reflection. The request's type name without its "Request" suffix
 * names a method on the device, and the type in the request's assembly named after that method
 * plus "Reply" becomes the reply. Request fields fill the method's input parameters by name, and
 * out parameters are copied back into reply fields of the same name. A void or Boolean result sets
 * Ok, and failures during the call or the copy-back are reported in the reply rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvenor;
using System.Reflection;
using DalbeRia.Replies;
using DalbeRia.Requests;

namespace BrimetoServer.Requests
{
    public static class GenericRequestHandler
    {
        public static Reply HandleRequest(DeviceRequest dev_req)
        {
            BrimetoDevice device = BrimetoDevice.GetDevice(dev_req.DeviceID);
            if(device == null)
            {
                throw new Exception("Unknown device!");
            }

            Type req_type = dev_req.GetType();

            string req_name = req_type.Name;
            // For example, SetRateRequest gives SetRate; a type name shorter than seven characters
            // makes Substring throw.
            req_name = req_name.Substring(0, req_name.Length - "Request".Length); // cut off the word "Request" from name

            Type dev_type = device.GetType();
            // GetMethod with only a name throws AmbiguousMatchException when the device type has
            // overloads of that method.
            MethodInfo method = dev_type.GetMethod(req_name);
            if(method == null)
            {
                throw new Exception("Invalid method");
            }

            Type[] all_types = req_type.Assembly.GetTypes();





            // The first type with that name wins, whatever its namespace, and it needs a public
            // parameterless constructor.
            Type reply_type = all_types.FirstOrDefault(x => x.Name == req_name + "Reply");
            if(reply_type == null)
            {
                reply_type = typeof(Reply);
            }

            Reply reply = (Reply)reply_type.GetConstructor(Type.EmptyTypes).Invoke(null);

            ParameterInfo[] req_params = method.GetParameters();
            List<object> values = new List<object>();
            Dictionary<FieldInfo, int> out_fields = new Dictionary<FieldInfo, int>();

            foreach(ParameterInfo req_param in req_params)
            {
                if(req_param.IsRetval)
                {
                    continue;
                }

                // An out parameter gets a null placeholder, and its index is remembered so the
                // value the method writes can be read back after the call.
                if(req_param.IsOut)
                {
                    FieldInfo out_field = reply_type.GetField(req_param.Name);
                    if(out_field == null)
                    {
                        continue;
                    }
                    values.Add(null);
                    out_fields[out_field] = values.Count - 1;
                }

                else
                {
                    FieldInfo dev_field = req_type.GetField(req_param.Name);
                    if(dev_field == null)
                    {
                        continue;
                    }
                    object val = dev_field.GetValue(dev_req);
                    values.Add(val);
                }
            }

            object[] params_arr = values.ToArray();
            object ret_val = null;
            try
            {
                // Invoke wraps exceptions thrown by the device method in
                // TargetInvocationException, which is why the inner message is preferred below.
                ret_val = method.Invoke(device, params_arr);
            }
            catch(Exception ex)
            {
                reply.Ok = false;
                if(ex.InnerException != null)
                {
                    reply.ErrorMessage = ex.InnerException.Message;
                }

                else
                {
                    reply.ErrorMessage = ex.Message;
                }
                return reply;
            }

            try
            {
                // Any other return type leaves Ok as the reply's constructor set it.
                if(method.ReturnType == null || method.ReturnType == typeof(void))
                {
                    reply.Ok = true;
                }

                else if(method.ReturnType == typeof(Boolean))
                {
                    reply.Ok = (Boolean)ret_val;
                }

                foreach(FieldInfo f in out_fields.Keys)
                {
                    int ind = out_fields[f];
                    // Invoke writes out-parameter values back into this same array, so the
                    // remembered index finds the method's output.
                    object param_retval = params_arr[ind];
                    if(param_retval == null)
                    {
                        continue;
                    }
                    
                    Type param_type = param_retval.GetType();
                    if(param_type.IsGenericType && param_type.GetGenericTypeDefinition() == typeof(Nullable<>))
                    {
                        if(param_retval == null)
                        {
                            continue; // do not bother with null nullables
                        }
                    }
                    f.SetValue(reply, param_retval);
                }
                return reply;
            }

            catch(Exception ex)
            {
                reply.Ok = false;
                reply.ErrorMessage = "Unable to unwrap parameters: " + ex.Message;
                return reply;
            }
        }
    }
}
