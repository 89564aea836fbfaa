// Stand-in for the old ZXing port's ResultPoint, named only by the game's ResultPointCallback.
namespace com.google.zxing
{
    public class ResultPoint
    {
    }
}
