/*
 * Pack builds one outgoing frame and Read pulls exactly one frame off a blocking stream, using
 * ReadFully so that partial TCP reads are joined before decoding.
 */
using System;
using System.IO;

namespace NetBuffer.Net.Protocol
{
    /// <summary>
    /// 网络包格式: 长度(4字节, 大端, 不含自身) + 命令号(2字节) + 错误码(2字节) + protobuf 数据
    /// </summary>
    public static class NetFrame
    {
        public const int HeadLength = 8;

        public static byte[] Pack(ushort cmd, ushort errCode, byte[] payload)
        {
            // The length counts command, error code and body: cmd 258 with a 3-byte payload gives
            // len 7, the bytes 00 00 00 07 01 02 00 00 and then the payload, 11 bytes in all.
            int len = 4 + payload.Length;
            byte[] buf = new byte[4 + len];
            buf[0] = (byte)(len >> 24);
            buf[1] = (byte)(len >> 16);
            buf[2] = (byte)(len >> 8);
            buf[3] = (byte)len;
            buf[4] = (byte)(cmd >> 8);
            buf[5] = (byte)cmd;
            buf[6] = (byte)(errCode >> 8);
            buf[7] = (byte)errCode;
            Buffer.BlockCopy(payload, 0, buf, HeadLength, payload.Length);
            return buf;
        }

        /// <summary>
        /// 读取一个完整的包, 连接关闭时返回 false
        /// </summary>
        public static bool Read(Stream stream, out ushort cmd, out ushort errCode, out byte[] payload)
        {
            cmd = errCode = 0;
            payload = null;
            byte[] head = new byte[HeadLength];
            if (!ReadFully(stream, head)) return false;
            int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            cmd = (ushort)((head[4] << 8) | head[5]);
            errCode = (ushort)((head[6] << 8) | head[7]);
            // This is len minus the 4 header bytes it covers; a len of 4 gives an empty payload.
            payload = new byte[len - 4];
            return ReadFully(stream, payload);
        }

        static bool ReadFully(Stream stream, byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = stream.Read(buf, got, buf.Length - got);
                // A zero-byte read means the peer closed, so the frame is incomplete and Read
                // returns false.
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }
    }
}
