// Stand-in for the old ZXing port's BarcodeFormat: a class with static instances, QR_CODE the only one written to.
namespace com.google.zxing
{
    public sealed class BarcodeFormat
    {
        public static readonly BarcodeFormat QR_CODE = new BarcodeFormat("QR_CODE");

        private readonly string name;

        private BarcodeFormat(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
