/// <summary>
/// The version of the local resources, shown beside the game's version. No resource update is
/// applied, so it is that of the shipped resources.
/// </summary>
public class ResmgrNative
{
    public class VerInfo
    {
        public int ver;
    }

    public static readonly ResmgrNative Instance = new ResmgrNative();
    public VerInfo verLocal = new VerInfo();
}
