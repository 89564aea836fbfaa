using UnityEngine;
/// <summary>
/// 语言工具
/// </summary>
public class LanguageTool
{
}
