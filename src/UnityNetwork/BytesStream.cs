/*
 * Keeps bytes in one array that grows on demand: each write appends at Used, each read takes from
 * Pos, and bytesAvailable is the gap between the two. Clear only rewinds both counters, so the
 * array and its old bytes stay for reuse.
 */
using System;

namespace UnityNetwork {
    /// <summary>
    /// Growable byte buffer: writes append at Used, reads advance Pos. Multi-byte values are
    /// little-endian, as MessageParse writes the length.
    /// </summary>
    public class BytesStream {
        private byte[] buf;

        public BytesStream(int capacity) {
            buf = new byte[capacity];
        }

        public byte[] Buf { get { return buf; } }
        public int Used { get; set; }
        public int Pos { get; set; }
        public int bytesAvailable { get { return Used - Pos; } }

        public void Clear() {
            Used = 0;
            Pos = 0;
        }

        public void Append(BytesStream src) {
            // Copies src's bytes 0 to Used, whatever src.Pos is.
            Write(src.buf, src.Used);
        }

        public void Write(byte b) {
            Reserve(1);
            buf[Used++] = b;
        }

        public void Write(short v) {
            Write((byte)v);
            Write((byte)(v >> 8));
        }

        public void Write(byte[] data) {
            Write(data, data.Length);
        }

        private void Write(byte[] data, int len) {
            Reserve(len);
            Buffer.BlockCopy(data, 0, buf, Used, len);
            Used += len;
        }

        private void Reserve(int len) {
            if (Used + len > buf.Length) {
                // Doubles, unless that is still too small: length 4, Used 3 and len 10 grow to 13,
                // not 8.
                Array.Resize(ref buf, Math.Max(buf.Length * 2, Used + len));
            }
        }

        public byte ReadByte() {
            return buf[Pos++];
        }

        public short ReadInt16() {
            // The first byte read is the low one: 0x34 then 0x12 gives 0x1234.
            return (short)(ReadByte() | ReadByte() << 8);
        }

        public int ReadInt24() {
            return ReadByte() | ReadByte() << 8 | ReadByte() << 16;
        }

        public byte[] ReadBytes(int len) {
            byte[] ret = new byte[len];
            Buffer.BlockCopy(buf, Pos, ret, 0, len);
            Pos += len;
            return ret;
        }

        /// <summary>
        /// A new array of exactly Used bytes, unlike Buf, which returns the live and often larger
        /// array.
        /// </summary>
        public byte[] GetUsedBytes() {
            byte[] ret = new byte[Used];
            Buffer.BlockCopy(buf, 0, ret, 0, Used);
            return ret;
        }
    }
}
