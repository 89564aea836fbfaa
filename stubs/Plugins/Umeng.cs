// Stand-in for the Umeng analytics SDK: no Umeng device id, so the game falls back to SystemInfo.deviceUniqueIdentifier.
namespace Umeng
{
    public static class Analytics
    {
        public static string GetDeviceInfo()
        {
            return null;
        }
    }
}
