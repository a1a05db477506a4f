// Small working replacement of the ExCore.Net socket library: one TCP connection, framed packets, a reader thread.
using System;
using System.Net.Sockets;
using System.Threading;

namespace ExCore.Net
{
    // Callbacks run on the socket's reader thread. OnDisconnectedCallback is raised once when the peer
    // closes the connection or an error ends it, not after a local Disconnect().
    public class ExSingleSocket
    {
        public delegate void PacketReceiveHandler(Packet packet);
        public delegate void ExSocketEventHandler();

        public PacketReceiveHandler OnPacketReceivedCallback;
        public ExSocketEventHandler OnDisconnectedCallback;

        public int ConnectTimeoutMs = 5000;

        private TcpClient _client;
        private NetworkStream _stream;
        private Thread _reader;
        private readonly object _sendLock = new object();
        private int _closed;   // 1 once closed (locally or by the peer)

        public bool IsConnected
        {
            get { return _stream != null && Volatile.Read(ref _closed) == 0; }
        }

        public bool Connect(string host, int port)
        {
            if (_client != null)
                return false;
            var client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(host, port).Wait(ConnectTimeoutMs))
                {
                    client.Dispose();
                    return false;
                }
            }
            catch (Exception)
            {
                client.Dispose();
                return false;
            }
            return Attach(client);
        }

        // Wraps a connection that a listener accepted and starts reading it (set the callbacks first).
        public bool Attach(TcpClient client)
        {
            if (_client != null || client == null || !client.Connected)
                return false;
            client.NoDelay = true;
            _client = client;
            _stream = client.GetStream();
            _closed = 0;
            _reader = new Thread(ReadLoop);
            _reader.IsBackground = true;
            _reader.Name = "ExSingleSocket reader";
            _reader.Start();
            return true;
        }

        public void Disconnect()
        {
            Close();
        }

        public void SendPacket(Packet packet)
        {
            if (packet == null || !IsConnected)
                return;
            int bodyLength = packet.Body == null ? 0 : packet.Body.Length;
            if (bodyLength > Packet.MaxBodySize)
                throw new ArgumentException("packet body too long: " + bodyLength);

            int total = Packet.HeaderSize + bodyLength;
            byte[] frame = new byte[total];
            frame[0] = (byte)total;
            frame[1] = (byte)(total >> 8);
            frame[2] = (byte)packet.Protocol;
            frame[3] = (byte)(packet.Protocol >> 8);
            if (bodyLength > 0)
                Buffer.BlockCopy(packet.Body, 0, frame, Packet.HeaderSize, bodyLength);

            try
            {
                lock (_sendLock)
                {
                    _stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                // The reader thread sees the broken connection and reports it.
                if (Close())
                    RaiseDisconnected();
            }
        }

        private void ReadLoop()
        {
            var header = new byte[Packet.HeaderSize];
            try
            {
                while (true)
                {
                    if (!ReadExactly(header, Packet.HeaderSize))
                        break;
                    int total = header[0] | (header[1] << 8);
                    short protocol = (short)(header[2] | (header[3] << 8));
                    if (total < Packet.HeaderSize)
                        break;
                    var body = new byte[total - Packet.HeaderSize];
                    if (body.Length > 0 && !ReadExactly(body, body.Length))
                        break;
                    var callback = OnPacketReceivedCallback;
                    if (callback != null)
                        callback(new Packet(protocol, body));
                }
            }
            catch (Exception)
            {
                // a socket error, or a callback that threw: the connection ends either way
            }
            if (Close())
                RaiseDisconnected();
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n = _stream.Read(buffer, offset, count - offset);
                if (n <= 0)
                    return false;
                offset += n;
            }
            return true;
        }

        // True for the call that actually closed the connection.
        private bool Close()
        {
            if (_client == null || Interlocked.Exchange(ref _closed, 1) != 0)
                return false;
            try
            {
                _client.Close();
            }
            catch (Exception)
            {
            }
            return true;
        }

        private void RaiseDisconnected()
        {
            var callback = OnDisconnectedCallback;
            if (callback != null)
                callback();
        }
    }
}
