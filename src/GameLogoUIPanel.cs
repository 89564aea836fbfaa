/*
 * Shows the logo screen. Awake picks the logo sprite by language, plays the logo sound and
 * attaches frame animations to five eye sprites. Start runs as a coroutine: it waits 3.5 seconds,
 * selects a server URL from ServerConfig, then sends the logo HTTP request. Update accumulates
 * time and switches to the GameName panel after Min_Draw_Time seconds. Close reports the login as
 * done and checks notices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;
using Config.ConfigObj;
using utils;

public class GameLogoUIPanel : BaseUIPanel
{
    public const float Min_Draw_Time = 4; // 当没有提示音的时候，默认的提示时间

    public float curTime;
    UISprite Logo;

    public UILabel ContentLable;


    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.GameLogo;

        SoundManager.instance.PlayEvent(SoundType.Logo);

        Logo = Get<UISprite>(Get("Logo/Logo"));
        ContentLable = Get<UILabel>(Get("Logo/Content"));

        // Chinese selects "txt" and every other language "e_LOGO". MakePixelPerfect then resizes
        // the sprite to its new image.
        Logo.spriteName = LanguageManager.currLanguage == SystemLanguage.Chinese ? "txt" : "e_LOGO";
        Logo.MakePixelPerfect();

        curTime = 0;

        //生成动画
        MyUISpriteAnimation sp = Get("Logo/Monkey/Red/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
        sp.framesPerSecond = 6;
        sp.unscaledDeltaTime = false;
        sp.namePrefix = "hong";

        sp = Get("Logo/Monkey/Water/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
        sp.framesPerSecond = 6;
        sp.unscaledDeltaTime = false;
        sp.namePrefix = "Lan";

        sp = Get("Logo/Monkey/Blue/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
        sp.framesPerSecond = 6;
        sp.unscaledDeltaTime = false;
        sp.namePrefix = "Zi";

        sp = Get("Logo/Monkey/LightRed/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
        sp.framesPerSecond = 6;
        sp.unscaledDeltaTime = false;
        sp.namePrefix = "fen";

        sp = Get("Logo/Monkey/Yellow/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
        sp.framesPerSecond = 6;
        sp.unscaledDeltaTime = false;
        sp.namePrefix = "huang";
    }

    public override void Close()
    {
        NetworkUpdater.instance.OnLoginGameOk();
        UICenter.instance.CheckNotice();
    }

    public IEnumerator Start()
    {
        // This 3.5-second wait ends half a second before Update's 4-second panel switch.
        yield return new WaitForSeconds(3.5f);
        Dictionary<string, ServerConfig> config = ServerConfig.Get();
        if (config != null)
        {
            Dictionary<string, ServerConfig>.KeyCollection keys = config.Keys;
            // The saved server is used if ServerConfig has it. Otherwise the first key in
            // dictionary order is used.
            if (config.ContainsKey(LocalDataManager.Server))
            {
                NetworkUpdater.RefreshSeverUrl(LocalDataManager.Server);
            }
            else
            {
                foreach (string server in keys)
                {
                    if (config.ContainsKey(server))
                    {
                        NetworkUpdater.RefreshSeverUrl(server);
                        break;
                    }
                }
            }

        }
        NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccountLogo);
    }

    public override void Update()
    {
        curTime += Time.deltaTime;
        // curTime goes back to zero after the switch, so while this panel keeps updating it
        // switches again every 4 seconds.
        if (curTime >= Min_Draw_Time)
        {
            UICenter.instance.ChangePanel(UIPanelType.GameName);
            curTime = 0;
        }
    }

}
