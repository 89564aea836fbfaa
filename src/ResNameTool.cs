/// <summary>
/// Sprite names for values the server sends.
/// </summary>
public static class ResNameTool
{
    /// <summary>
    /// Sex 0 is male, any other value female.
    /// </summary>
    public static string GetSex(int sex)
    {
        return sex == 0 ? "nan" : "nv";
    }
}
