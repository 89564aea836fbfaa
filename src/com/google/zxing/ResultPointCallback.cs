/*
 * Declares a callback that receives each possible ResultPoint passed to it.
 */
namespace com.google.zxing
{
    public interface ResultPointCallback
    {
        void foundPossibleResultPoint(ResultPoint point);
    }
}
