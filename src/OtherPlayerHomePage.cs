/*
 * Drives the panel that shows another player's profile. Init finds the widgets and wires the
 * clicks. OnSetOtherHomePage stores the detail info, shows and refreshes the panel, then asks for
 * the local follow list; when that arrives, it asks for the other player's follow list. The
 * relation between the two lists chooses the follow button's sprite. Follow, unfollow and love
 * clicks change the display on the client, send a request, then reload the page through
 * PersonalHomePage.GotoOtherHomePage. The voice intro is downloaded and then played through
 * PersonalHomePage, and its callbacks switch the sound sprites and update the timer. Every step
 * reads m_otherInfo.
 */
using UnityEngine;

public class OtherPlayerHomePage//对个人主页中对其他玩家查看的面板的封装

{
    public GameObject m_gameObj;
    private OPLogicBase _OPLogicBase;

    /// <summary>
    /// Set by OnSetOtherHomePage and changed in place by OnSetLoveNum when a love succeeds.
    /// </summary>
    public usercmd.RetDetailInfo m_otherInfo;

    private GameObject m_btnSound;

    private UILabel m_soundPlayNum;
    private UILabel m_soundtimer;

    private UILabel m_otherName;
    private UILabel m_otherAddr;
    private UILabel m_otherWord;
    private UITexture m_otherPic;

    private UILabel m_otherLoveNum;

    private GameObject m_othersex;

    private GameObject m_shouye;

    private GameObject m_btnLove;

    private GameObject m_OtherBlack;

    private GameObject m_btnAddFollow;
    private GameObject m_btnSingleChat;

    private  usercmd.RetFollowList m_followList;//我和别人的共同关系

    private UIPlayTween m_lovertween;

    public UIPlayTween m_startTween;

    private GameObject m_objOnline;

    private TweenAlpha m_isPlaying;//是否播放动画
    private UISprite m_isSound;//是否播放声音图标
    private UISprite m_isStop;//是否停止播放


    /// <summary>
    /// Filled in order, first by OnGetMyFollowList and then by OnGetYouFollowList; OnCheckFollow
    /// reads both lists.
    /// </summary>
    private usercmd.RetFollowList m_myFollowList;//我的关注列表
    private usercmd.RetFollowList m_youFollowList;//对方的关注列表

    private GameObject m_objFollow;

    private UISprite m_loveIcon;
    /// <summary>
    /// Holds the follow button child chosen from the server lists. It stays empty until the other
    /// player's list arrives, and while empty, OnChangeFollowClient picks no child name.
    /// </summary>
    private string m_strSpriteName = string.Empty;
    /// <summary>
    /// Unlike the game-data panel, these lookups and click bindings run on every call; only the
    /// root lookup depends on m_gameObj being null.
    /// </summary>
    public void Init()
    {
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
        if (m_gameObj == null)
        {
            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyesy2.1");
            _OPLogicBase.SetPanelRoot(m_gameObj);
        }
        m_btnSound = _OPLogicBase.GetGameObject("othersound");
        m_otherName = _OPLogicBase.GetUILabel("othername");
        m_otherAddr = _OPLogicBase.GetUILabel("otheraddr");
        m_otherWord = _OPLogicBase.GetUILabel("otherword");

        m_btnLove = _OPLogicBase.GetGameObject("sy_3");
        m_soundPlayNum = _OPLogicBase.GetUILabel("othersoundnum");

        m_otherLoveNum = _OPLogicBase.GetUILabel("otherlovenum");

        m_soundtimer = _OPLogicBase.GetUILabel("soundtimer");
        m_othersex = _OPLogicBase.GetGameObject("othersex");

        m_shouye = _OPLogicBase.GetGameObject("shouye");
        m_otherPic = _OPLogicBase.GetUITexture("otherpic");


        m_OtherBlack = _OPLogicBase.GetGameObject("OtherBlack");
        m_btnAddFollow = _OPLogicBase.GetGameObject("otherfollow");
        m_btnSingleChat = _OPLogicBase.GetGameObject("sy_2");

        

        m_lovertween = _OPLogicBase.GetGameObject("lovertween").GetComponent<UIPlayTween>();

        m_startTween = m_gameObj.GetComponent<UIPlayTween>();

        // The alpha tween on the sound sprite runs forward while audio plays and in reverse when
        // it stops.
        m_isPlaying = _OPLogicBase.GetUISprite("Sprite_IsSound_other").GetComponent<TweenAlpha>();
        m_isSound = _OPLogicBase.GetUISprite("Sprite_Sound_other");
        m_isStop = _OPLogicBase.GetUISprite("Sprite_IsStop_other");

        // The single-chat button is hidden here and gets no click handler.
        m_btnSingleChat.gameObject.SetActive(false);
        m_objOnline = _OPLogicBase.GetGameObject("zhangt");
        m_loveIcon = _OPLogicBase.GetGameObject("taoxin_1").GetComponent<UISprite>();
        UIPlayTween tween = _OPLogicBase.GetGameObject("other_1").GetComponent<UIPlayTween>();
        tween.resetOnPlay = true;

        UIEventListener.Get(m_btnSound).onClick = OnClickListen;
        UIEventListener.Get(m_shouye).onClick = OnClickOther;
        UIEventListener.Get(m_btnLove).onClick = OnClickLove;

        UIEventListener.Get(m_OtherBlack).onClick = OnClear;
        UIEventListener.Get(m_btnAddFollow).onClick = OnClickFollow;
    }

    /// <summary>
    /// The fields are refreshed before the panel is activated. Both tweens play only when the panel
    /// goes from inactive to active.
    /// </summary>
    public void OnShow()
    {
        DoRefresh();
        bool isOn = m_gameObj.activeSelf;
        m_gameObj.SetActive(true);
        UIPlayTween tween = _OPLogicBase.GetGameObject("other_1").GetComponent<UIPlayTween>();
        if (!isOn)
        {
            tween.Play(true);
            m_startTween.Play(true);
        }
    }
    /// <summary>
    /// Audio is stopped through PersonalHomePage even when m_gameObj is null.
    /// </summary>
    public void OnClose()
    {
        if (m_gameObj != null)
        {
            m_gameObj.SetActive(false);
        }
        PersonalHomePage.Instance.StopAudio();
    }
    /// <summary>
    /// 倾诉
    /// </summary>
    public void OnClickOther(GameObject go)
    {
        // Opens the love page for this player, then closes this panel and stops its audio.
        PersonalHomePage.Instance.GotoHostLovePage(m_otherInfo.Id);
        OnClose();
    }

    /// <summary>
    /// Loving yourself only shows text 1788. Otherwise, fresh detail info is fetched so that
    /// OnCheckPushAddLove can decide using the current LoveUseNum.
    /// </summary>
    public void OnClickLove(GameObject go)
    {
        if (m_otherInfo.Id == LocalDataManager.ID)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1788"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        NetworkUpdater.instance.HttpReqDetailInfo(OnCheckPushAddLove, m_otherInfo.Id);
    }

    /// <summary>
    /// When OnCheckFollow is false, the button flips on the client and a follow is sent. When it is
    /// true, a confirm box opens, and confirming runs OnUpFollow.
    /// </summary>
    public void OnClickFollow(GameObject go)
    {
        if (!OnCheckFollow())
        {
            OnChangeFollowClient(m_strSpriteName);
            NetworkUpdater.instance.HttpAddFollow(OnSetAddFollow, m_otherInfo.Id);
        }
        else
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1826", 10),
                OnUpFollow, OnCancel, false, LanguageManager.GetLanguage("1828"));
        }
    }
    /// <summary>
    /// The button flips on the client, the unfollow request is sent, and the success text 1827
    /// shows at once without waiting for the reply.
    /// </summary>
    public void OnUpFollow()
    {
        OnChangeFollowClient(m_strSpriteName);
        NetworkUpdater.instance.HttpUnFollow(OnSetAddFollow, m_otherInfo.Id);
        PopMessageUIItem.Show(LanguageManager.GetLanguage("1827"), PopMessageUIItem.PopType.Success, false);
    }
    public void OnClickSingleChat(GameObject go)
    {
    }

    /// <summary>
    /// 清空第二个面板的点击事件
    /// </summary>
    public void OnClear(GameObject go)
    {
        OnClose();
    }
    /// <summary>
    /// Handles both follow and unfollow replies without reading err. It reloads the relation list
    /// if that panel is current, then reloads this page.
    /// </summary>
    public void OnSetAddFollow(usercmd.RetErrorMsg err)
    {
        if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
        {
            NetworkUpdater.instance.HttpReqFollowList(PlayerHandle.Instance.OnFollowList);
        }
        PersonalHomePage.Instance.GotoOtherHomePage(m_otherInfo.Id);
    }
    /// <summary>
    /// Acts only when err is non-null and its RetCode is 0. LoveUseNum is lowered only while it is
    /// at least 1, and the refresh then updates the heart sprite.
    /// </summary>
    public void OnSetLoveNum(usercmd.RetErrorMsg err)
    {
        if (err != null && err.RetCode == 0)
        {
            m_lovertween.Play(true);
            m_otherInfo.LoveNum++;
            if (m_otherInfo.LoveUseNum >= 1)
            {
                m_otherInfo.LoveUseNum--;
            }
            DoRefresh();
        }
    }
    public void DoRefresh()
    {
        var info = m_otherInfo;
        var icon = info.NewIcon;
        if (string.IsNullOrEmpty(icon))
        {
            icon = info.PassIcon;
        }
        if (string.IsNullOrEmpty(icon))
        {
            icon = info.Icon.ToString();
        }
        _OPLogicBase.OnChangeUITexture(icon,m_otherPic);
        m_otherLoveNum.text = m_otherInfo.LoveNum.ToString();
        m_otherName.text = m_otherInfo.Account.ToString();

        string addr = _OPLogicBase.GetPlayerAddr(m_otherInfo.Location);
        string age = m_otherInfo.Age.ToString();
        // Shows age, text 1810, a slash and the address; for example, age 20 gives
        // "20<1810>/<addr>".
        m_otherAddr.text = age + LanguageManager.GetLanguage("1810") + "/" + addr;

        GameObject male = m_othersex.transform.FindChild("othermale").gameObject;
        GameObject female = m_othersex.transform.FindChild("otherfemale").gameObject;
        male.SetActive(false);
        female.SetActive(false);
        // Sex 0 shows the male icon, and any other value shows the female one.
        if (m_otherInfo.Sex == 0)
        {
            male.SetActive(true);
        }
        else
        {
            female.SetActive(true);
        }

        // A null or empty signature shows text 189 instead.
        if (m_otherInfo.Sign == null || m_otherInfo.Sign == string.Empty)
        {
            m_otherWord.text = LanguageManager.GetLanguage("189");
        }
        else
        {
            m_otherWord.text = m_otherInfo.Sign;
        }
        RefreshSoundTimer(m_otherInfo.AudienceTime);
        m_soundPlayNum.text = LanguageManager.GetLanguage("1811") + " : " + m_otherInfo.AudienceNum.ToString();
        // With no audio URL, the play button and the listen count are both hidden.
        if (m_otherInfo.AudienceUrl == null || m_otherInfo.AudienceUrl == string.Empty)
        {
            m_soundPlayNum.gameObject.SetActive(false);
            m_btnSound.SetActive(false);
        }
        else
        {
            m_soundPlayNum.gameObject.SetActive(true);
            m_btnSound.SetActive(true);
        }
        if (m_otherInfo.Id == LocalDataManager.ID)
        {
            m_btnAddFollow.SetActive(false);
        }
        else
        {
            m_btnAddFollow.SetActive(true);
        }
        // The grid is repositioned because the follow button may have just been hidden or shown.
        UIGrid grid = m_btnAddFollow.transform.parent.GetComponent<UIGrid>();
        grid.repositionNow = true;
        // OLState 0 counts as offline, and any other value as online.
        if (m_otherInfo.OLState == 0)
        {
            OffLine();
        }
        else
        {
            OnLine();
        }
        // The heart uses xihuan_1 while at least one love use remains, and xihuan_2 when none
        // remain.
        if (m_otherInfo.LoveUseNum >= 1)
        {
            m_loveIcon.spriteName = "xihuan_1";
        }
        else
        {
            m_loveIcon.spriteName = "xihuan_2";
        }
    }

    /// <summary>
    /// 设置别人的主页面板信息
    /// </summary>
    public void OnSetOtherHomePage(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return; ;
        }
        UINetData.Instance.OtherPlayerDetailInfo = msg;
        m_otherInfo = UINetData.Instance.OtherPlayerDetailInfo;
		OnShow();
        NetworkUpdater.instance.HttpReqFollowList(OnGetMyFollowList);
    }
    /// <summary>
    /// 获得自己的列表
    /// </summary>
    public void OnGetMyFollowList(usercmd.RetFollowList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return; ;
        }
        // The other player's list is requested only after the local list has arrived, so both are
        // set before the follow type is computed.
        m_myFollowList = msg;
        NetworkUpdater.instance.HttpReqOtherFollowList(OnGetYouFollowList, m_otherInfo.Id);
    }
    /// <summary>
    /// 获得对方的列表
    /// </summary>
    public void OnGetYouFollowList(usercmd.RetFollowList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return; ;
        }
        m_youFollowList = msg;
        // Maps the follow relation to a button child: MeFollowYou→Sprite4, MeAndYou→Sprite3,
        // NotFollow→Sprite2, YoFollowMe or anything else→Sprite1.
        FollowType type = FollowMgr.Instance.GetFollowType(LocalDataManager.ID, m_otherInfo.Id, m_myFollowList, m_youFollowList);

        string sp = "Sprite1";
        if (type == FollowType.MeFollowYou)
        {
            sp = "Sprite4";
        }
        if (type == FollowType.MeAndYou)
        {
            sp = "Sprite3";
        }
        if (type == FollowType.NotFollow)
        {
            sp = "Sprite2";
        }
        if (type == FollowType.YoFollowMe)
        {
            sp = "Sprite1";
        }
        m_strSpriteName = sp;
        LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, sp);
    }

    /// <summary>
    /// Shows the button state expected after a click, by swapping Sprite1↔Sprite3 and
    /// Sprite2↔Sprite4. For example, NotFollow shows Sprite2, and a follow click shows Sprite4
    /// (MeFollowYou). Any other name leaves sp empty.
    /// </summary>
    public void OnChangeFollowClient(string name)
    {
        string sp = string.Empty;

        if (name == "Sprite1")
        {
            sp = "Sprite3";
        }
        else if (name == "Sprite3")
        {
            sp = "Sprite1";
        }
        else if (name == "Sprite2")
        {
            sp = "Sprite4";
        }
        else if (name == "Sprite4")
        {
            sp = "Sprite2";
        }
        LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, sp);
    }
    /// <summary>
    /// Works out the relation again from the stored lists rather than from m_strSpriteName, and
    /// asks FollowMgr whether a click should mean unfollow.
    /// </summary>
    public bool OnCheckFollow()
    {
        var type = FollowMgr.Instance.GetFollowType(LocalDataManager.ID, m_otherInfo.Id, m_myFollowList, m_youFollowList);
        return FollowMgr.Instance.OnCheckCancelFollow(type);
    }

    /// <summary>
    /// With no free love uses left and the tip flag still 0, a confirm box asks first. In every
    /// other case, the love is sent directly.
    /// </summary>
    public void OnCheckPushAddLove(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return; ;
        }
        if (msg.LoveUseNum <= 0)
        {
            if (LocalDataManager.IsLoveUseNumTip == 0)
            {
                //提示弹框
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797", 1), OnPushAddLove, OnCancel, false, null, true, true);
            }
            else
            {
                OnPushAddLove();
            }
        }
        else
        {
            OnPushAddLove();
        }
    }
    /// <summary>
    /// If the dialog exists and its select flag is set, the tip flag becomes 1, so later loves skip
    /// the prompt. The page reloads right after the request is sent.
    /// </summary>
    public void OnPushAddLove()
    {
        if (MessageBoxUIPanel.minstance != null)
        {
            if (MessageBoxUIPanel.instance.bIsSelect)
            {
                LocalDataManager.IsLoveUseNumTip = 1;
            }
        }
        NetworkUpdater.instance.RetAddLove(OnSetLoveNum, m_otherInfo.Id);
        PersonalHomePage.Instance.GotoOtherHomePage(m_otherInfo.Id);
    }

    /// <summary>
    /// Does nothing; it serves as the cancel callback for both dialogs.
    /// </summary>
    public void OnCancel()
    {
    }

    /// <summary>
    /// 倾诉
    /// </summary>
    public void OnClickListen(GameObject go)
    {
        // Plays only if the download returns a non-empty URL. The callbacks switch the sound
        // sprites and update the timer while playing, and reset it to the full length when
        // playback stops.
        DXLoad.instance.DownLoadAudio(m_otherInfo.AudienceUrl, (audioUrl, byts) =>
            {
                Debuger.Log("播放地址:" + audioUrl);
                if (audioUrl != null && audioUrl != string.Empty)
                {
                    PersonalHomePage.Instance.PlayAudio(audioUrl, m_otherInfo.AudienceTime,
                         () =>//播放时回调
                         {
                             m_isPlaying.PlayForward();
                             m_isSound.enabled = true;
                             m_isStop.enabled = false;
                         },
                         (uint time) =>//播放中回调
                         {
                             RefreshSoundTimer(time);
                         },
                         () =>//停止播放的回调
                         {
                             RefreshSoundTimer(m_otherInfo.AudienceTime);
                             m_isPlaying.PlayReverse();
                             m_isSound.enabled = false;
                             m_isStop.enabled = true;
                         }
                    );
                }
            }
            );
        // The listen-count increment is sent on every click, whether or not the download succeeds.
        NetworkUpdater.instance.AddAudience((err) =>
            {
                if (err.RetCode == 0)
                {
                    Debuger.Log("增加成功");
                }
            }
            , m_otherInfo.Id);
    }

    /// <summary>
    /// Appends a double-quote character to the number, so 12 becomes 12".
    /// </summary>
    void RefreshSoundTimer(uint currPlayTime)
    {
        m_soundtimer.text = currPlayTime.ToString() + '\"';
    }

    /// <summary>
    /// UISprite_14 is the online marker and UISprite_15 the offline one; each method shows exactly
    /// one of them.
    /// </summary>
    public void OnLine()
    {
        GameObject online = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject offline = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        online.SetActive(true);
        offline.SetActive(false);
    }
    public void OffLine()
    {
        GameObject online = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject offline = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        online.SetActive(false);
        offline.SetActive(true);
    }
}
