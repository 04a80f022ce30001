// Stand-in for the ZeroMQ binding named "ZeroMQ" (ZContext, ZSocket, ZFrame, ZMessage), which no
// registry here serves: only the members the bridge server calls, handing the work on to NetMQ.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NetMQ;
using NetMQ.Sockets;

namespace ZeroMQ
{
    public enum ZSocketType { PAIR, PUB, REP }

    /// <summary>NetMQ needs no context; this one only scopes the sockets made with it.</summary>
    public class ZContext : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>One message part. Reading starts at its first byte and moves on.</summary>
    public class ZFrame : IDisposable
    {
        readonly MemoryStream _data;

        public ZFrame(byte[] data) { _data = new MemoryStream(data, false); }
        public ZFrame(string text) : this(Encoding.UTF8.GetBytes(text)) { }

        internal byte[] ToArray() { return _data.ToArray(); }

        public long Length { get { return _data.Length; } }

        /// <summary>Reads a little-endian Int32, the form of a Fixed32 length prefix.</summary>
        public int ReadInt32()
        {
            var bytes = new byte[4];
            if (Read(bytes, 0, 4) != 4) throw new EndOfStreamException("The frame holds no Int32 here");
            return BitConverter.ToInt32(bytes, 0);
        }

        public int Read(byte[] buffer, int offset, int count) { return _data.Read(buffer, offset, count); }

        public void Dispose() { _data.Dispose(); }
    }

    public class ZMessage : List<ZFrame>, IDisposable
    {
        public void Dispose() { ForEach(f => f.Dispose()); }
    }

    /// <summary>A socket; sends from several threads take turns.</summary>
    public class ZSocket : IDisposable
    {
        readonly NetMQSocket _socket;

        public ZSocket(ZContext context, ZSocketType type)
        {
            switch (type)
            {
                case ZSocketType.PUB: _socket = new PublisherSocket(); break;
                case ZSocketType.REP: _socket = new ResponseSocket(); break;
                default: _socket = new PairSocket(); break;
            }
        }

        public void Bind(string endpoint) { _socket.Bind(endpoint); }
        public void Connect(string endpoint) { _socket.Connect(endpoint); }

        public ZFrame ReceiveFrame() { return new ZFrame(_socket.ReceiveFrameBytes()); }

        public ZMessage ReceiveMessage()
        {
            var message = new ZMessage();
            message.AddRange(_socket.ReceiveMultipartBytes().Select(b => new ZFrame(b)));
            return message;
        }

        public void SendFrame(ZFrame frame)
        {
            lock (_socket) _socket.SendFrame(frame.ToArray());
        }

        public void Send(ZMessage message)
        {
            lock (_socket) _socket.SendMultipartBytes(message.Select(f => f.ToArray()));
        }

        public void Dispose() { _socket.Dispose(); }
    }
}
