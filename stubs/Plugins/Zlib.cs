// Stand-in for the zlib.NET streams (ZOutputStream, ZInputStream, zlibConst), over System.IO.Compression.ZLibStream (RFC 1950).
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public static class zlibConst
    {
        public const int Z_DEFAULT_COMPRESSION = -1;
    }

    public class ZOutputStream
    {
        private readonly Stream baseStream;
        private readonly ZLibStream zStream;

        public ZOutputStream(Stream outStream, int level)
        {
            baseStream = outStream;
            CompressionLevel cl = level == 0 ? CompressionLevel.NoCompression
                : level > 0 && level < 6 ? CompressionLevel.Fastest
                : level == 9 ? CompressionLevel.SmallestSize : CompressionLevel.Optimal;
            zStream = new ZLibStream(outStream, cl, true);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            zStream.Write(buffer, offset, count);
        }

        // Writes the rest of the deflate data and the Adler-32 trailer.
        public void finish()
        {
            zStream.Dispose();
        }

        public void Close()
        {
            finish();
            baseStream.Close();
        }
    }

    public class ZInputStream : BinaryReader
    {
        public ZInputStream(Stream inStream) : base(new ZLibStream(inStream, CompressionMode.Decompress))
        {
        }

        // Returns 0 at the end of the stream.
        public int read(byte[] buffer, int offset, int count)
        {
            return BaseStream.Read(buffer, offset, count);
        }
    }
}
