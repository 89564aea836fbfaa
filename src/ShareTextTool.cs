using Config.ConfigObj;

/// <summary>
/// The share text from ShareConfig: the row whose Condition is the end type (0 after death, 1 after
/// the room ends), its Content filled with {0} the top weight, {1} the eat count and {2} the rank.
/// </summary>
public static class ShareTextTool
{
    public static ShareConfig GetConfig(int endType)
    {
        if (ShareConfig.Get() != null)
        {
            foreach (ShareConfig config in ShareConfig.Get().Values)
            {
                if (config.Condition == endType.ToString()) return config;
            }
        }
        return null;
    }

    public static string GetShareTextTimeOut(bool roomEnded)
    {
        ShareConfig config = GetConfig(roomEnded ? 1 : 0);
        if (config == null)
        {
            return string.Empty;
        }
        UINetData data = UINetData.Instance;
        return LanguageManager.GetLanguage(config.Content, QQMath.GetWight(data.MaxWight), data.MaxEat, roomEnded ? data.EndTop : data.MaxTop);
    }
}
