using System;
using System.Runtime.InteropServices;
using System.Text;

// Packet body <-> sCS_* struct, and the zero-padded UTF-8 strings inside them.
public static class ByteUtil
{
    public static void BytesToString(ref byte[] src, ref string dst)
    {
        if (src == null)
        {
            dst = string.Empty;
            return;
        }
        int length = Array.IndexOf(src, (byte)0);
        if (length < 0)
            length = src.Length;
        dst = Encoding.UTF8.GetString(src, 0, length);
    }

    public static byte[] ToBytes<T>(T value) where T : struct
    {
        int size = Marshal.SizeOf<T>();
        byte[] bytes = new byte[size];
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.Copy(bytes, 0, ptr, size);      // 0으로 채움 (null 배열 필드)
            Marshal.StructureToPtr(value, ptr, false);
            Marshal.Copy(ptr, bytes, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return bytes;
    }

    // A shorter body is read as if padded with zeros; extra bytes are ignored.
    public static T FromBytes<T>(byte[] body) where T : struct
    {
        int size = Marshal.SizeOf<T>();
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.Copy(new byte[size], 0, ptr, size);
            if (body != null)
                Marshal.Copy(body, 0, ptr, Math.Min(size, body.Length));
            return Marshal.PtrToStructure<T>(ptr);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }
}
