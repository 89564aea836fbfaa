// Stand-in for the old ZXing port's ByteMatrix: width x height cells, 1 for a dark module, 0 for a light one.
namespace com.google.zxing.common
{
    public sealed class ByteMatrix
    {
        private readonly byte[] cells;

        public ByteMatrix(int width, int height)
        {
            this.width = width;
            this.height = height;
            cells = new byte[width * height];
        }

        public int width { get; }

        public int height { get; }

        public byte get(int x, int y)
        {
            return cells[y * width + x];
        }

        public void set(int x, int y, byte value)
        {
            cells[y * width + x] = value;
        }
    }
}
