/*
 * Declares encoding a string into a ByteMatrix of a given format and size, with one overload
 * taking Hashtable hints.
 */
namespace com.google.zxing
{
    public interface Writer
    {
        com.google.zxing.common.ByteMatrix encode(System.String contents, com.google.zxing.BarcodeFormat format, int width, int height);
        com.google.zxing.common.ByteMatrix encode(System.String contents, com.google.zxing.BarcodeFormat format, int width, int height, System.Collections.Hashtable hints);
    }
}
