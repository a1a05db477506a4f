// Small working replacement of the ExCore.Net socket library: one framed message (protocol id and body bytes).
using System;

namespace ExCore.Net
{
    // Frame on the wire: ushort total length (header included), short protocol id, body. Little-endian.
    public class Packet
    {
        public const int HeaderSize = 4;
        public const int MaxBodySize = ushort.MaxValue - HeaderSize;

        public short Protocol;
        public byte[] Body;

        public Packet(short protocol, byte[] body)
        {
            if (body != null && body.Length > MaxBodySize)
                throw new ArgumentException("packet body too long: " + body.Length);
            Protocol = protocol;
            Body = body ?? new byte[0];
        }

        public Packet(short protocol) : this(protocol, null)
        {
        }
    }
}
