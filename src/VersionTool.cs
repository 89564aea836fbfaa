using UnityEngine;
using System.Collections;
using Config;
using System.Collections.Generic;
using UnityEngine.Events;

public class VersionTool
{
    private static VersionTool instance = null;
    private UnityAction onCheckVersionOK = null;
    public UnityAction onCheckVersionFail = null;

    private bool isForced = false;

    public static VersionTool Instance {
        get {
            if (instance == null)
            {
                instance = new VersionTool();
            }
            return instance;
        }
    }

    /// <summary>
    /// 检查版本并返回是否相同，当版本是99时强制更新
    /// </summary>
    /// <param name="version">服务器版本</param>
    /// <returns>是否相同</returns>
    public bool CheckVersion(string version)
    {
        string[] localversion = Driver.VERSION.Split('.');
        string[] serverversion = version.Split('.');
        if (localversion.Length != 3 || serverversion.Length != 3)
        {
            return false;
        }
        else
        {
            int local = 0;
            int server = 0;
            local = int.Parse(localversion[0]) * 1000000 + int.Parse(localversion[1]) * 1000 + int.Parse(localversion[2]);
            server = int.Parse(serverversion[0]) * 1000000 + int.Parse(serverversion[1]) * 1000 + int.Parse(serverversion[2]);
            isForced = int.Parse(serverversion[2]) == 99 ? true : false;
            return local >= server;
        }
    }
    private void DownNewVersion()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
        Application.OpenURL(ConfigManager.Instance.GetGameConfig("APPLICATION_DOWNLOAD_URL_ANDROID").Config);
        #elif UNITY_IPHONE && !UNITY_EDITOR
		Application.OpenURL(ConfigManager.Instance.GetGameConfig("APPLICATION_DOWNLOAD_URL_IOS").Config);
		#endif
    }

    public IEnumerator H_RequestVersion()
    {
        Debuger.Log("H_RequestVersion");
        string severurl = ConfigManager.Instance.GetGameConfig("APPLICATION_DOWNLOAD_VERSION_ANDROID").Config;
        WWW www = new WWW(severurl);
        yield return www;
        if (www.error == null&&www.text!=null)
        {
            Debuger.Log(www.text);
            string version = www.text;
            if (!CheckVersion(version))
            {
                string content = LanguageManager.GetLanguage("158");
                VersionBoxOpen(isForced, content);
            }
            else
            {
                Debuger.Log("版本验证正确！" + Driver.VERSION);
                if (onCheckVersionOK != null)
                {
                    onCheckVersionOK();
                }
            }
        }
        else
        {
            if (onCheckVersionFail != null)
            {
                onCheckVersionFail();
            }
            Debuger.LogWarning(www.error);
        }
    }
    public void VersionBoxOpen(bool _isForced, string content)
    {
        MessageBoxUIPanel.instance.Open(content, DownNewVersion, null, _isForced,null,false,false);
    }
}
