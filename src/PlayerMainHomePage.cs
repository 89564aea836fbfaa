/*
 * Drives a player's profile page. Init binds the named widgets once; after that, server replies
 * fill the widgets and button clicks turn into network requests. Data arrives in a chain:
 * OnSetSelfDetail stores the player's detail and asks for the love list and the local follow list.
 * The love-list reply is stored in UINetData and calls OnShow, which runs DoRefresh. The local
 * follow list triggers a request for the viewed player's follow list, and together the two lists
 * decide the follow button's look. DoRefresh and the follow, love and listen handlers read
 * m_detailInfo and m_playerID, so OnSetSelfDetail must run before any of them, and follow and love
 * actions reload the page through PersonalHomePage.GotoHostLovePage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;


public class PlayerMainHomePage
{
    private static Action<RetErrorMsg> gd;
    public GameObject m_gameObj;
    private UILabel m_followNum; // 关注
    private UILabel m_fansNum; // 粉丝
    private UILabel m_loveNum; // 情场获救
    private UILabel m_hostName; // 主人姓名
    private UILabel m_hostAddr; // 主人地址
    private UILabel m_hostWords; // 主人签名墙
    private UILabel m_hostLoveNum; // 主人被喜欢的个数
    private UITexture m_hostPic; // 主人头像
    private GameObject _btnSound; // 录音
    private GameObject _btnHadSound; // 已有录音按钮
    private GameObject _btnLoveList; // 进入情侣头像列表
    private UILabel m_soundPlayTimes; // 录音播放次数
    private UILabel m_soundtimer; // 录音总时间
    private UILabel m_totallovenum; // 受喜欢总次数
    private GameObject _hostsex; // 男女
    private GameObject m_btnAddLove; // 添加情侣
    private UISprite m_loveIcon; // 爱心
    private GameObject m_btnAddFollow; // 添加关注
    public GameObject m_btnSingleChat; // 一对一聊天
    private OPLogicBase _OPLogicBase;
    private ulong m_playerID;
    private RetDetailInfo m_detailInfo;
    private RetFollowList m_followList;
    private UIPlayTween m_loverTween;
    private UIPlayTween m_startTween;
    private GameObject m_objOnline; // 在线
    /// <summary>
    /// Number of fan-head slots built in Init and filled by DoRefresh; the slot index equals the
    /// lover's position after the list is reversed.
    /// </summary>
    public const int max_headNum = 6;
    /// <summary>
    /// When true, the next OnShow skips the entrance tweens once and resets the flag to false.
    /// </summary>
    public bool m_bFirstShow = false;
    private TweenAlpha m_isPlaying;
    private UISprite m_isSound;
    private UISprite m_isStop;
    /// <summary>
    /// Follow lists of the local player and of the viewed player; both must be loaded before
    /// OnCheckFollow runs or the follow sprite can be worked out.
    /// </summary>
    private RetFollowList m_myFollowList;
    private RetFollowList m_youFollowList;
    private GameObject m_objFollow;
    /// <summary>
    /// Current look of the follow button, set in OnGetYouFollowList and passed to
    /// OnChangeFollowClient so a click can flip it before the server answers.
    /// </summary>
    private string m_strSpriteName = string.Empty;

    public List<FansHeadItem> m_lstFansHeadItem = new List<FansHeadItem>();

    public void Init()
    {
        // Every widget lookup below goes through this helper; if no page root was assigned, the
        // root is found by name and set as the panel root before the lookups start.
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
        if (m_gameObj == null)
        {
            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyesy1");
            _OPLogicBase.SetPanelRoot(m_gameObj);
        }
        m_followNum = _OPLogicBase.GetUILabel("hostfollow");
        m_fansNum = _OPLogicBase.GetUILabel("hostfans");
        m_loveNum = _OPLogicBase.GetUILabel("hostlovenum");
        m_hostName = _OPLogicBase.GetUILabel("hostname");
        m_hostAddr = _OPLogicBase.GetUILabel("hostaddr");
        m_hostWords = _OPLogicBase.GetUILabel("hostwords");
        m_hostLoveNum = _OPLogicBase.GetUILabel("hostlovenum");
        m_hostPic = _OPLogicBase.GetUITexture("hostplayerpic");
        _btnSound = _OPLogicBase.GetGameObject("hostsound");
        _btnLoveList = _OPLogicBase.GetGameObject("hostloverlist");
        _btnHadSound = _OPLogicBase.GetGameObject("hosthadsound");
        _hostsex = _OPLogicBase.GetGameObject("hostsex");
        m_soundPlayTimes = _OPLogicBase.GetUILabel("playtimes");
        m_soundtimer = _OPLogicBase.GetUILabel("soundtimer");
        m_totallovenum = _OPLogicBase.GetUILabel("totallovenum");
        m_btnAddFollow = _OPLogicBase.GetGameObject("jiaga");
        m_btnAddLove = _OPLogicBase.GetGameObject("tx");
        m_loveIcon = _OPLogicBase.GetGameObject("taoxin_1").GetComponent<UISprite>();
        m_btnSingleChat = _OPLogicBase.GetGameObject("siliao");
        m_objOnline = _OPLogicBase.GetGameObject("zhangt");

        GameObject loverTween = _OPLogicBase.GetGameObject("lovertween");
        m_loverTween = loverTween.GetComponent<UIPlayTween>();



        m_isPlaying = _OPLogicBase.GetUISprite("Sprite_IsSound").GetComponent<TweenAlpha>();
        m_isSound = _OPLogicBase.GetUISprite("Sprite_Sound");
        m_isStop = _OPLogicBase.GetUISprite("Sprite_IsStop");

        UIEventListener.Get(_btnSound).onClick = OnClickRecord;
        UIEventListener.Get(_btnLoveList).onClick = OnClickGotoLoverPage;
        UIEventListener.Get(_btnHadSound).onClick = OnClickListen;
        UIEventListener.Get(m_btnAddFollow).onClick = OnClickFollow;
        UIEventListener.Get(m_btnAddLove).onClick = OnClickLove;
        UIEventListener.Get(m_btnSingleChat).onClick = OnClickSingleChat;

        // resetOnPlay makes the entrance tween start from its initial values each time OnShow
        // plays it.
        m_startTween = m_gameObj.GetComponent<UIPlayTween>();
        m_startTween.resetOnPlay = true;

        // Slot 0 uses the head widget already in the page, and slots 1 to 5 call OnClone before
        // Init, so the list ends with six items in slot order.
        for (int i = 0; i < max_headNum; i++)
        {
            FansHeadItem item = new FansHeadItem(_OPLogicBase);

            if (i != 0)
            {
                item.OnClone(-100, 0, i);
            }
            item.Init();
            m_lstFansHeadItem.Add(item);
        }
    }

    public void OnShow()
    {
		// Closes the other home-page views and keeps this one's type open.
		PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.HostLoveMain);

        // Heads are hidden first; DoRefresh shows again only the slots that have a lover.
        for (int i = 0; i < m_lstFansHeadItem.Count; i++)
        {
            m_lstFansHeadItem[i].m_obj.SetActive(false);
        }

        DoRefresh();
        // Captured before SetActive(true) so the tweens below play only when the page was hidden,
        // not when an already visible page is refreshed.
        bool isActive = m_gameObj.activeSelf;
        m_gameObj.SetActive(true);

        UIPlayTween tween = _OPLogicBase.GetGameObject("hostplayer_1").GetComponent<UIPlayTween>();

        if (!m_bFirstShow)
        {
            if (!isActive)
            {
                m_startTween.Play(true);
                tween.Play(true);
            }
        }else
        {
            m_bFirstShow = false;
        }
        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.HostLoveMain;
    }

    public void OnClickSingleChat(GameObject go)
    {
    }
    public void OnClickLove(GameObject go)
    {
        if (m_detailInfo.Id == LocalDataManager.ID)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1788"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        NetworkUpdater.instance.HttpReqDetailInfo(OnCheckPushAddLove, m_detailInfo.Id); 
    }

    public void OnSetLoveNum(RetErrorMsg err)
    {
        // Only a non-null reply with RetCode 0 updates the cached counts, and the page shows them
        // without a server reload. Example: LoveNum 4 and LoveUseNum 1 become 5 and 0, and the
        // heart switches to xihuan_2; a LoveUseNum of 0 stays at 0.
        if (err != null && err.RetCode == 0)
        {
            m_loverTween.Play(true);
            m_detailInfo.LoveNum++;
            if (m_detailInfo.LoveUseNum >= 1)
                m_detailInfo.LoveUseNum--;
            DoRefresh();
        }
    }

    /**
	 * @brief 关注与取消关注
	 */
    public void OnClickFollow(GameObject go)
    {
        // If the relation is not one that can be cancelled, the button look flips at once and a
        // follow request is sent. Otherwise a confirm box asks first, and OnUpFollow does the
        // unfollow.
        if (!OnCheckFollow())
        {
            OnChangeFollowClient(m_strSpriteName);
            NetworkUpdater.instance.HttpAddFollow(OnSetFollow, m_playerID);
        }
        else
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1826", 10),OnUpFollow,OnCancel,false
                ,LanguageManager.GetLanguage(1828), false);
        }
    } 

    public void OnUpFollow() 
    {
        // The look flips before the request is answered; OnSetFollow then rebuilds the page.
        OnChangeFollowClient(m_strSpriteName);
        NetworkUpdater.instance.HttpUnFollow(OnSetFollow, m_playerID);
        PopMessageUIItem.Show(LanguageManager.GetLanguage("1827"), PopMessageUIItem.PopType.Success, false);
    }


    /// <summary>
    /// Runs on success and failure alike. The relation panel's follow list is reloaded only while
    /// that panel is current, and then the profile reopens for the same player so counts and
    /// sprites are read again from the server.
    /// </summary>
    public void OnSetFollow(RetErrorMsg err)
    {
        if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
        {
            NetworkUpdater.instance.HttpReqFollowList(PlayerHandle.Instance.OnFollowList);
        }
        PersonalHomePage.Instance.GotoHostLovePage(m_playerID);
    }

    public void OnClickListen(GameObject go)
    {


        // The first playback callback fades in the playing indicator and shows the sound sprite
        // instead of the stop sprite. The second receives a time and shows it. The third restores
        // the full clip length and reverses both changes.
        DXLoad.instance.DownLoadAudio(m_detailInfo.AudienceUrl, (audioUrl, byts) =>
        {
            Debuger.Log("播放地址:" + audioUrl);
            // A null or empty path means there is nothing to play, so no playback starts.
            if (audioUrl != null && audioUrl != string.Empty)
            {
                PersonalHomePage.Instance.PlayAudio(audioUrl, m_detailInfo.AudienceTime, () =>
                {
                    m_isPlaying.PlayForward();
                    m_isSound.enabled = true;
                    m_isStop.enabled = false;
                }, (time) =>
                {
                    RefreshSoundTimer(time);
                }, () =>
                {
                    RefreshSoundTimer(m_detailInfo.AudienceTime);
                    m_isPlaying.PlayReverse();
                    m_isSound.enabled = false;
                    m_isStop.enabled = true;
                });
            }
        });


        // The listen count is reported as soon as the button is clicked, whether or not the
        // download yields a path; only success is logged.
        NetworkUpdater.instance.AddAudience((err) =>
        {
            if (err.RetCode == 0)
            {
                Debuger.Log("增加成功");
            }
        }, m_detailInfo.Id);

    }

    private void RefreshSoundTimer(uint currPlayTime)
    {
        // Appends a double-quote character as the seconds mark, so 12 shows as 12".
        m_soundtimer.text = currPlayTime.ToString() + '"';

    }

    public void OnClickRecord(GameObject go)
    {
        // Any playing voice is stopped before the recording popup opens.
        PersonalHomePage.Instance.StopAudio();
        RecordPopUIPanel.Show();
    }


    public void OnClickGotoLoverPage(GameObject go)
    {
        PersonalHomePage.Instance.GotoLoverlistPage();
    }




    public void OnClose()
    {
        // Hides every fan head and, when it exists, the page root.
        for (int i = 0; i < max_headNum; i++)
        {
            FansHeadItem item = m_lstFansHeadItem[i];
            item.m_obj.SetActive(false);
        }

        if (m_gameObj != null)
        {
            m_gameObj.SetActive(false);
        }
    }

    public void DoRefresh()
    {
        // Reads only the cached m_detailInfo and UINetData's love list, so both must be set before
        // this runs.
        RetDetailInfo info = m_detailInfo;

        // The avatar falls back from NewIcon to PassIcon to the numeric Icon as text. For example,
        // with NewIcon and PassIcon empty and Icon 3, texture "3" is loaded.
        string hostSpriteName = info.NewIcon;

        if(string.IsNullOrEmpty(hostSpriteName))
            hostSpriteName = info.PassIcon;
        if (string.IsNullOrEmpty(hostSpriteName))
            hostSpriteName = info.Icon.ToString();

        _OPLogicBase.OnChangeUITexture(hostSpriteName, m_hostPic);

        m_fansNum.text = info.FansNum.ToString();     //粉丝

        m_followNum.text = info.FollowNum.ToString(); //关注

        m_loveNum.text = info.StarNum.ToString();   //情场获救

        m_hostName.text = info.Account.ToString();
        string addr = _OPLogicBase.GetPlayerAddr(info.Location);
        string ageStr = info.Age.ToString();
        // Shows the age, a localized unit, a slash and the place name resolved from Location.
        m_hostAddr.text = ageStr + LanguageManager.GetLanguage("1810") + "/" + addr;

        m_totallovenum.text = info.LoveNum.ToString();
        string signStr;

        GameObject male = _hostsex.transform.FindChild("hostmale").gameObject;
        GameObject female = _hostsex.transform.FindChild("hostfemale").gameObject;

        male.SetActive(false);
        female.SetActive(false);

        // Both marks are hidden first so only one is active: Sex 0 shows the male mark, and any
        // other value shows the female mark.
        if (info.Sex == 0)
        {
            male.SetActive(true);
        }
        else
        {
            female.SetActive(true);
        }

        // A null or empty signature is replaced by a localized default text.
        if (info.Sign == string.Empty || info.Sign == null)
        {
            signStr = LanguageManager.GetLanguage("189");
        }
        else
        {
            signStr = info.Sign;
        }
        m_hostWords.text = signStr;

        // The heart shows whether love uses remain: xihuan_1 for one or more, xihuan_2 for zero.
        if (info.LoveUseNum >= 1)
        {
            m_loveIcon.spriteName = "xihuan_1";
        }
        else
        {
            m_loveIcon.spriteName = "xihuan_2";
        }
        if (m_detailInfo.OLState == 0)
        {
            OffLine();
        }
        else
        {
            OnLine();
        }

        for (int j = 0; j < max_headNum; j++)
        {
            FansHeadItem item = m_lstFansHeadItem[j];
            item.m_obj.SetActive(false);
        }
        // Copies the cached love list and reverses it, so the last received lover takes slot 0;
        // [A, B, C] fills slots 0 to 2 with C, B, A. Each lover takes the slot at its index, so
        // the list must hold at most max_headNum entries.
        List<RetLoveList.LoveUser> lovers = new List<RetLoveList.LoveUser>();

        for (int i = 0; i < UINetData.Instance.LoveList.Data.Count; i++)
        {
            RetLoveList.LoveUser user = UINetData.Instance.LoveList.Data[i];

            lovers.Add(user);
        }

        lovers.Reverse();

        for (int i = 0; i < lovers.Count; i++)
        {
            RetLoveList.LoveUser user = lovers[i];
            FansHeadItem item = m_lstFansHeadItem[i];
            item.m_obj.SetActive(true);

            string iconName = _OPLogicBase.GetIconName(user);
            _OPLogicBase.OnChangeUITexture(iconName, item.m_fansPic);

            // The slot keeps the lover's ID; State 0 shows it offline, and any other value shows
            // it online.
            item.m_playerID = user.Id;
            if (user.State == 0)
            {
                item.OffLine();
            }
            else
            {
                item.OnLine();
            }
        }

    }
    public void OnSetLoverList(RetLoveList msg, RetErrorMsg err)
    {
        // Returns only when an error comes with no message. Otherwise the reply replaces the
        // shared love list, and OnShow displays and refreshes the page.
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.LoveList = msg;
        OnShow();
    }
    /// <summary>
    /// True when the local player's ID appears in the cached love list.
    /// </summary>
    private bool OnCheckBeLoved()
    {
        for (int i = 0; i < UINetData.Instance.LoveList.Data.Count; i++)
        {
            RetLoveList.LoveUser user = UINetData.Instance.LoveList.Data[i];
            if (user.Id == LocalDataManager.ID)
            {
                return true;
            }
        }
        return false;
    }

    public void OnSetSelfDetail(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        // Stores the reply for the later handlers and also publishes the ID to PersonalHomePage.
        m_detailInfo = msg;
        m_playerID = msg.Id;
        PersonalHomePage.m_playerID = m_playerID;


        // The chat button is hidden in both branches; the follow button is hidden only on one's
        // own page.
        m_btnAddFollow.SetActive(true);
        m_btnSingleChat.SetActive(false);

        // On one's own page, the reply is also cached as the local player's detail, the record
        // button shows and the listen button sits at x 217. On another player's page, recording is
        // hidden and the listen button moves to x 137.
        if (LocalDataManager.ID == m_playerID)
        {
            m_btnAddFollow.SetActive(false);
            m_btnSingleChat.SetActive(false);
            UINetData.Instance.SelfPlayerDetailInfo = msg;
            _btnHadSound.transform.localPosition = new Vector3(217,
                _btnHadSound.transform.localPosition.y, _btnHadSound.transform.localPosition.z);
            _btnSound.SetActive(true);
        }
        else
        {
            _btnSound.SetActive(false);
            _btnHadSound.transform.localPosition = new Vector3(137,
               _btnHadSound.transform.localPosition.y, _btnHadSound.transform.localPosition.z);
        }

        RefreshSoundTimer(m_detailInfo.AudienceTime);

        m_soundPlayTimes.text = LanguageManager.GetLanguage("1811") + " : " + m_detailInfo.AudienceNum.ToString();
        // Without an audio URL, both the play count and the listen button are hidden.
        if (m_detailInfo.AudienceUrl == null || m_detailInfo.AudienceUrl == string.Empty)
        {
            m_soundPlayTimes.gameObject.SetActive(false);
            _btnHadSound.SetActive(false);
        }
        else
        {
            m_soundPlayTimes.gameObject.SetActive(true);
            _btnHadSound.SetActive(true);
        }
        // Starts two request chains. The love-list reply leads to OnShow. The follow-list reply
        // leads to the viewed player's list and then to the follow sprite.
        NetworkUpdater.instance.RetGetLoveList(OnSetLoverList, m_playerID, 1, 6);
        NetworkUpdater.instance.HttpReqFollowList(OnGetMyFollowList);
    }

    public void OnGetMyFollowList(RetFollowList msg, RetErrorMsg err)
    {

        if (err != null && msg == null)
        {
            return;
        }
        m_myFollowList = msg;
        // The viewed player's list is requested only after the local list arrives, so
        // OnGetYouFollowList has both lists.
        NetworkUpdater.instance.HttpReqOtherFollowList(OnGetYouFollowList, m_detailInfo.Id);
    }

    public void OnGetYouFollowList(RetFollowList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        m_youFollowList = msg;

        // Maps the relation to one child sprite of the follow button: MeFollowYou gives Sprite4,
        // MeAndYou gives Sprite3, NotFollow gives Sprite2, and YoFollowMe or any other type gives
        // Sprite1.
        FollowType type = FollowMgr.Instance.GetFollowType(LocalDataManager.ID, m_detailInfo.Id, m_myFollowList, m_youFollowList);
        string spriteName = "Sprite1";

        if (type == FollowType.MeFollowYou)
        {
            spriteName = "Sprite4";
        }

        if (type == FollowType.MeAndYou)
        {
            spriteName = "Sprite3";
        }

        if (type == FollowType.NotFollow)
        {
            spriteName = "Sprite2";
        }

        if (type == FollowType.YoFollowMe)
        {
            spriteName = "Sprite1";
        }
        m_strSpriteName = spriteName;
        LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, spriteName);
    }

    public void OnChangeFollowClient(string name)
    {
        // Switches to the look the relation will have after the click. Sprite1 and Sprite3 swap:
        // following back a follower gives MeAndYou, and unfollowing returns to YoFollowMe. Sprite2
        // and Sprite4 swap: following with no relation gives MeFollowYou. An unknown name leaves
        // spriteName empty.
        string spriteName = string.Empty;
        if (name == "Sprite1")
        {
            spriteName = "Sprite3";
        }
        else if (name == "Sprite3")
        {
            spriteName = "Sprite1";
        }
        else if (name == "Sprite2")
        {
            spriteName = "Sprite4";
        }
        else if (name == "Sprite4")
        {
            spriteName = "Sprite2";
        }

        LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, spriteName);
    }

    public bool OnCheckFollow()
    {


        // Both follow lists must be loaded; FollowMgr decides from the relation whether a click
        // means cancel.
        FollowType type = FollowMgr.Instance.GetFollowType(LocalDataManager.ID, m_detailInfo.Id, m_myFollowList, m_youFollowList);
        return FollowMgr.Instance.OnCheckCancelFollow(type);

    }



    public void OnCheckPushAddLove(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        // The log reads the cached detail of the local player, while the test below uses the fresh
        // reply.
        Debuger.Log("UINetData.Instance.SelfPlayerDetailInfo.LoveUseNum:" + UINetData.Instance.SelfPlayerDetailInfo.LoveUseNum);

        // With no love uses left, a confirm box opens unless the player has opted out earlier; in
        // every other case the love is sent at once.
        if (msg.LoveUseNum <= 0)
        {
            if (LocalDataManager.IsLoveUseNumTip == 0)
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797", 1),
               OnPushAddLove, OnCancel, false, null, true, true);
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

    public void OnPushAddLove()
    {
        // If the box exists and its select flag is set, the opt-out is stored so later zero-use
        // loves skip the box.
        if (MessageBoxUIPanel.minstance != null && MessageBoxUIPanel.instance.bIsSelect)
        {
            LocalDataManager.IsLoveUseNumTip = 1;
        }
        // Sends the request and reloads the page right away; OnSetLoveNum updates the counts when
        // the reply comes.
        NetworkUpdater.instance.RetAddLove(OnSetLoveNum, m_playerID);
        PersonalHomePage.Instance.GotoHostLovePage(m_playerID);
    }
    public void OnCancel()
    {
    }

    /// <summary>
    /// Shows child UISprite_14 and hides UISprite_15; OffLine does the reverse.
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
