/*
 * Publishes device stream messages over a ZeroMQ PUB socket. Each device handed in is subscribed
 * once, and each message it raises is sent as two frames. The first frame is the message's type
 * name, which subscribers can filter on as a topic prefix. The second is the message's protobuf
 * serialization with a fixed 32-bit length prefix. The socket exists only after Start binds it, so
 * Start must run before devices produce messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZeroMQ;
using Calvenor;
using System.IO;
using ProtoBuf;
using DalbeRia.StreamMessages;

namespace BrimetoServer
{
    public class StreamingManager
    {

        private static StreamingManager _instance = null;
        public static StreamingManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StreamingManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The set is static, so it is shared across the manager, which itself is a lazily created
        /// singleton.
        /// </summary>
        static HashSet<BrimetoDevice> _devices = new HashSet<BrimetoDevice>();

        ZContext _context;
        ZSocket _socket;

        public void HandleDevice(BrimetoDevice device)
        {
            if(_devices.Contains(device))
            {
                return;
            }

            device.StreamMessageReady += device_StreamMessageReady;
            _devices.Add(device);
        }

        private void device_StreamMessageReady(StreamMessage message)
        {
            using (var mp_frame = BuildStreamingFrame(message)) 
            using(var msg = new ZMessage())
            {
                msg.Add(new ZFrame(message.GetType().Name));
                msg.Add(mp_frame);
                _socket.Send(msg);
            }
        }

        private ZFrame BuildStreamingFrame(StreamMessage m)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The length prefix is a fixed four bytes, so readers can read it before the
                // payload.
                Serializer.SerializeWithLengthPrefix(ms, m, PrefixStyle.Fixed32);
                return new ZFrame(ms.ToArray());
            }
        }

        public void Start(int port)
        {
            try
            {
                _context = new ZContext();
                _socket = new ZSocket(_context, ZSocketType.PUB);
                _socket.Bind("tcp://*:" + port);
            }

            catch (Exception ex)
            {
                Console.WriteLine("... [FAILED] " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }
}
