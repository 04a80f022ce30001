/*
 * Writes messages to the console through one shared instance, and puts a prefix before errors.
 */
using System;

namespace BrimetoServer
{
    public class Logger
    {
        private Object _lock_obj = new object();

        private static Logger _instance = new Logger();
        public static Logger Instance { get { return _instance; } }

        protected Logger()
        {
            
        }

        public void Log(string message, bool is_error)
        {
            // The lock keeps the error prefix and its message together when several threads log at
            // once.
            lock (_lock_obj)
            {
                if (is_error)
                {
                    Console.Write("[ERROR] ");
                }
                Console.WriteLine(message);
            }
        }
    }
}
