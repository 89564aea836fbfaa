/*
 * Holds static read-only game settings: a test language, resource folder prefixes, a config path
 * built from Application.dataPath and a parameterless callback delegate.
 */
using UnityEngine;

public class GameDefine
{
    public static readonly SystemLanguage TEST_LANGUAGE = SystemLanguage.ChineseSimplified;
    public static readonly string GAME_NAME = "球球大作战";
    public static readonly string UNSAFECONFIG = Application.dataPath + "/StreamingAssets/Config/UnSafeConfig.xml";
    public static readonly string SOUNDPATH = "Sound/";
    public static readonly string PANELPATH = "UIPrefab/";
    public delegate void EventCallBack();
}
