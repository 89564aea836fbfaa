using UnityEngine;
/// <summary>
/// 语言工具
/// </summary>
public class LanguageTool
{
    /// <summary>
    /// Has no fields or behaviour; this constructor does nothing.
    /// </summary>
    public LanguageTool()
    {


    }

}
