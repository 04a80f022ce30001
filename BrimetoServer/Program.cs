/*
 * Runs a ZeroMQ request/reply server that turns each incoming frame into a protobuf DeviceRequest,
 * answers it with a Reply and sends the reply back with a length prefix. Main registers the
 * request types and reads the data port and the streaming port from the command line. It starts
 * the streaming manager on the streaming port and then blocks in DataServer.Run. Run starts one
 * worker thread that owns the REP socket, so requests are handled one at a time in the order
 * received, through RequestFactory or, when it has no match, through the generic handler.
 */
using System;
using System.Linq;
using System.IO;
using ProtoBuf;
using System.Threading;
using System.Diagnostics;
using Calvenor;
using DalbeRia;
using DalbeRia.Replies;
using DalbeRia.Requests;
using ZeroMQ;
using BrimetoServer.Requests;

namespace BrimetoServer
{
    class Program
    {
        static void Main(string[] args)
        {
            // Registration happens before either port is opened.
            RequestRegistration.Register();
            int port_number;
            // A missing or non-numeric port argument ends the program at once without printing
            // anything. Both ports are required, in the order data port, then streaming port.
            if(args.Length < 1 || !int.TryParse(args[0], out port_number))
            {
                return;
            }

            int streaming_port;
            if(args.Length < 2 || !int.TryParse(args[1], out streaming_port))
            {
                return;
            }

            // Streaming starts before the data socket binds, and nothing in Main stops it again.
            StreamingManager.Instance.Start(streaming_port);

            // An optional third argument of exactly DEBUG, compared case-sensitively, asks for a
            // debugger to be attached before the server starts.
            if(args.Length > 2 && args[2] == "DEBUG")
            {
                Debugger.Launch();
            }
            var serv = new DataServer();
            serv.Run(port_number);
        }
    }

    public class DataServer
    {
        private static Object _lock_log = new Object();

        /// <summary>
        /// Creates its own context, connects a PAIR socket to the in-process monitor address,
        /// blocks until one message arrives and then returns, disposing the message, socket and
        /// context.
        /// </summary>
        public void RunMonitoringThread()
        {
            using(var ctx = new ZContext())
            {
                using(var responder = new ZSocket(ctx, ZSocketType.PAIR))
                {
                    responder.Connect("inproc://monitor.req");
                    using(var msg = responder.ReceiveMessage())
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The calling thread waits on Join, so Run blocks for as long as the data thread runs.
        /// </summary>
        public void Run(int data_port)
        {
            Thread data_thread = new Thread(new ParameterizedThreadStart(RunDataThread));
            ThreadParameters arg = new ThreadParameters() { port = data_port };
            data_thread.Start(arg);
            data_thread.Join();
        }

        #region Data Thread

        class ThreadParameters
        {
            public int port;
        }

        /// <summary>
        /// A null from RequestFactory means no specific request type matched, and the request falls
        /// back to the generic handler. Exceptions from either path are turned into error replies
        /// by the data loop.
        /// </summary>
        private Reply HandleRequest(DeviceRequest req)
        {
            IRequest instance = RequestFactory.CreateRequest(req);
            if (instance == null)
            {
                return GenericRequestHandler.HandleRequest(req);                
            }
            return instance.Run();
        }

        private ZFrame BuildReplyFrame(Reply reply)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Fixed32 writes a four-byte length before the message body, the same
                // length-then-body layout that the loop reads from incoming requests.
                Serializer.SerializeWithLengthPrefix(ms, reply, PrefixStyle.Fixed32);
                return new ZFrame(ms.ToArray());
            }
        }

        private void LogMessage(string message)
        {
            Logger.Instance.Log(message, false);
        }

        private void RunDataThread(object obj)
        {
            ThreadParameters arg = (ThreadParameters)obj;

            LogMessage("Beginning server");
            using (var ctx = new ZContext())
            {
                using (var responder = new ZSocket(ctx, ZSocketType.REP))
                {
                    String bind_str = string.Format("tcp://*:{0}", arg.port);
                    LogMessage("Binding to address " + bind_str);
                    responder.Bind(bind_str);

                    // A REP socket needs exactly one send after each receive, so every path
                    // through the loop body, including a request that fails to parse, sends one
                    // reply frame before the next receive.
                    while(true)
                    {
                        using (var frame = responder.ReceiveFrame())
                        {
                            // A length prefix that the frame cannot hold fails below, like a bad message.
                            int msg_len = frame.Length < 4 ? -1 : frame.ReadInt32();
                            // The buffer takes the prefix length only when that many bytes follow
                            // it. For example, a 20-byte frame with prefix 16 gives a 16-byte
                            // buffer, while prefix 40 or -1 gives an empty buffer that fails the
                            // length check below.
                            byte[] buff = new byte[msg_len < 0 || msg_len > frame.Length - 4 ? 0 : msg_len];

                            frame.Read(buff, 0, buff.Length);

                            using (MemoryStream ms = new MemoryStream(buff))
                            {
                                DeviceRequest request;
                                try
                                {
                                    if (buff.Length != msg_len) throw new InvalidDataException("The length prefix " + msg_len + " does not fit the frame");
                                    // The buffer holds only the message body, since the prefix was
                                    // already read from the frame, so a plain Deserialize is used.
                                    request = Serializer.Deserialize<DeviceRequest>(ms);
                                    LogMessage("Successfully received request " + request.GetType().Name);
                                }

                                catch (Exception ex)
                                {
                                    // A parse failure is logged and answered with an error reply
                                    // carrying the exception message, and the loop then waits for
                                    // the next request.
                                    LogMessage(ex.Message);
                                    LogMessage(ex.StackTrace);
                                    LogMessage("Failed on stream \n");
                                    using (var f = BuildReplyFrame(Reply.Error(ex.Message)))
                                    {
                                        responder.SendFrame(f);
                                    }
                                    continue;
                                }

                                Reply reply = null;
                                // Any exception thrown while handling becomes an error reply
                                // instead of ending the loop, so one bad request does not stop the
                                // server.
                                try
                                {
                                    reply = HandleRequest(request);
                                }

                                catch (Exception ex)
                                {
                                    reply = Reply.Error(ex.Message);
                                }

                                using (var f = BuildReplyFrame(reply))
                                {
                                    responder.SendFrame(f);
                                }
                            }
                        }
                    }
                }
            }
        }

		#endregion Data Thread
    }

}
