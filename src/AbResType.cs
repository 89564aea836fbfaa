/// <summary>
/// Static paths for a prefab asset bundle and the config folder.
/// </summary>
public class AbResType
{
    public static string UI_Prefab = "common/data/prefab.unity3d";
    public static string CONFIG = "common/config/";
}
