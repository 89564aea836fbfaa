// Stand-in for the old ZXing port's QRCodeWriter, handing on to ZXing.Net's QR writer.
using System.Collections;
using com.google.zxing.common;
using ZXing.Common;

namespace com.google.zxing.qrcode
{
    public sealed class QRCodeWriter : Writer
    {
        public ByteMatrix encode(string contents, BarcodeFormat format, int width, int height)
        {
            BitMatrix bits = new ZXing.QrCode.QRCodeWriter().encode(contents, ZXing.BarcodeFormat.QR_CODE, width, height);
            ByteMatrix matrix = new ByteMatrix(bits.Width, bits.Height);
            for (int y = 0; y < bits.Height; y++)
            {
                for (int x = 0; x < bits.Width; x++)
                {
                    matrix.set(x, y, bits[x, y] ? (byte)1 : (byte)0);
                }
            }
            return matrix;
        }

        // The old port's hint keys have no counterpart here, so hints are not read.
        public ByteMatrix encode(string contents, BarcodeFormat format, int width, int height, Hashtable hints)
        {
            return encode(contents, format, width, height);
        }
    }
}
