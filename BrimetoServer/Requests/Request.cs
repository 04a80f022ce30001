/*
 * Base for request handlers: each one wraps typed request data and produces a reply when run.
 */
using DalbeRia.Replies;
using DalbeRia.Requests;

namespace BrimetoServer.Requests
{
    public interface IRequest
    {
        Reply Run();
    }

    public abstract class Request<T> : IRequest where T : DeviceRequest
    {
        protected T _data;

        public Request(T data)
        {
            _data = data;
        }

        public abstract Reply Run();
    }
}
