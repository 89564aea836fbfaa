/*
 * Shows a player's personal home page as a pop-up panel and switches it between sub-pages (main
 * profile, photos, game data, leave-messages) through four tab buttons. The static playerIDList
 * acts as a stack of the players viewed in turn, and m_playerID reads its top. Init builds the
 * sub-page objects once and wires the tab clicks. Each tab handler skips the work if its page is
 * already current, calls a Goto method that closes the other pages and requests data for the shown
 * player, then lights its tab. The panel also owns voice playback: PlayAudio starts a countdown
 * that Update runs down each frame until StopAudio ends it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersonalHomePage : BaseUIPopPanel
{
    /// <summary>
    /// Holds the first instance to run Awake; later instances never replace it.
    /// </summary>
    public static PersonalHomePage Instance
    {
        get { return m_instance; }
    }
    private static PersonalHomePage m_instance = null;

    public enum HomePageType
    {
        None,
        HostLoveMain,
        HostLoveList,
        GameDataMain,
        GameHonoral,
        GameMatchRecord,
        PhotoHomePage,
        LeaveWordPage,

    }


    public HomePageType m_HomePageType = HomePageType.None;
    OPLogicBase _oplogicBase;
    GameObject _objBtnMain = null;
    GameObject _objBtnPhoto = null;
    GameObject _objBtnGame = null;
    GameObject _objBtnLeaveWord = null;
    GameObject _objLight = null;
    GameObject _objMsgStar = null;
    GameObject _btnClear = null;
    public GameHomePage m_GameHomePage = null;
    public HonoralHomePage m_HonoralHomePage = null;
    public PhotoHomePage m_PhotoHomePage = null;
    public LeaveMessagePanel m_LevaeMessgaePanel = null;
    public PlayerMainHomePage m_PlayerMainHomePage = null;
    public MainGamePage m_MainGamePage = null;
    public LoverHomepage m_LoverHomepage = null;
    public OtherPlayerHomePage m_OtherPlayerHomePage = null;
    public GameObject m_btnReturn = null;
    public bool m_isSelf = true;
	/// <summary>
	/// The getter returns the top of playerIDList, or 0 when the list is empty. The setter moves an
	/// existing ID to the top instead of adding it twice: with [5, 8, 9], setting 8 gives [5, 9,
	/// 8].
	/// </summary>
	static public ulong m_playerID
    {
        get
        {
            if (playerIDList.Count > 0)
            {
                return playerIDList[playerIDList.Count - 1];
            }
            return 0;
        }
        set
        {
           
            if (playerIDList.Contains(value))
            {
                playerIDList.Remove(value);
            }
            playerIDList.Add(value);
        }
    }
    /// <summary>
    /// Static, so the viewing history is shared by every instance and outlives a close;
    /// OnReturnButton pops it.
    /// </summary>
    static public List<ulong> playerIDList = new List<ulong>();
    /// <summary>
    /// Guards Init, which runs from both Awake and every Update, so the setup below happens once.
    /// </summary>
    bool m_bInit = false;




    public override void Awake()
    {
        // Init runs before base.Awake, so the sub-pages and button references exist before the
        // base panel setup.
        Init();
        base.Awake();


        if (m_instance == null)
        {
            m_instance = this;
        }
    }
    public void Init()
    {
        if (!m_bInit)
        {
            m_bInit = true;
            // The button and page objects below are fetched by name through this object.
            _oplogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
            m_MainGamePage = new MainGamePage();
            m_MainGamePage.Init();
            m_GameHomePage = new GameHomePage();
            m_GameHomePage.Init();
            m_HonoralHomePage = new HonoralHomePage();
            m_HonoralHomePage.Init();
            // The photo and leave-message pages are components added to existing scene objects,
            // while the other sub-pages are plain objects created with new and their own Init.
            m_PhotoHomePage = _oplogicBase.GetGameObject("PhotoPage").AddComponent<PhotoHomePage>();
            m_LevaeMessgaePanel = _oplogicBase.GetGameObject("LeveMessagePage").AddComponent<LeaveMessagePanel>();
            m_PlayerMainHomePage = new PlayerMainHomePage();
            m_PlayerMainHomePage.Init();
            m_LoverHomepage = new LoverHomepage();
            m_LoverHomepage.Init();
            m_OtherPlayerHomePage = new OtherPlayerHomePage();
            m_OtherPlayerHomePage.Init();

            _objBtnMain = _oplogicBase.GetGameObject("leibiao1");
            _objBtnGame = _oplogicBase.GetGameObject("leibiao3");
            _objBtnPhoto = _oplogicBase.GetGameObject("leibiao2");
            _btnClear = _oplogicBase.GetGameObject("groundBK");
            _objMsgStar = _oplogicBase.GetGameObject("Star");

            m_btnReturn = _oplogicBase.GetGameObject("goreturn");
            _objBtnLeaveWord = _oplogicBase.GetGameObject("leibiao4");
            _objLight = _oplogicBase.GetGameObject("btnlight");

            UIEventListener.Get(_objBtnMain).onClick += OnStartMainPage;
            UIEventListener.Get(_objBtnGame).onClick += OnStartGame;
            UIEventListener.Get(_objBtnPhoto).onClick += OnStartPhoto;
            UIEventListener.Get(_objBtnLeaveWord).onClick += OnStartLeaveWords;
            UIEventListener.Get(m_btnReturn).onClick += OnReturnButton;




            // Marks the main page as shown for the first time; Close sets this again so each
            // reopening counts as a first show.
            m_PlayerMainHomePage.m_bFirstShow = true;
            OnSetButtonLight(_objBtnMain);
            // m_HomePageType is still None here, so OnStartMainPage does not skip its request.
            OnStartMainPage(_objBtnMain);
        }
    }


    public override void Open()
    {
        base.Open();
        // Before Init has run there are no sub-pages or buttons, so only an initialised panel
        // reloads the main page and asks for the relation stats.
        if (m_bInit)
        {
            this.OnStartMainPage(_objBtnMain);
            NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.PersonalHome, true);
        }
        // Hides whichever panel is current behind this pop-up; Close shows the same entry again,
        // so CurUIPanel should not change while this is open.
        UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(false);

    }
    public override void Start()
    {
        base.Start();
    }

    public override void Close()
    {
        UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(true);
        m_PlayerMainHomePage.m_bFirstShow = true;
        OnCloseAllEx();
        // Resetting to None lets the tab guards pass on the next Open.
        Instance.m_HomePageType = PersonalHomePage.HomePageType.None;
        base.Close();
    }

    public override void Update()
    {
        base.Update();

        // A no-op after the first call because of m_bInit.
        Init();

        // currPlayTime counts down in seconds, and the callback gets it truncated to whole
        // seconds: 2.7 is reported as 2. Once it is no longer positive, StopAudio ends the
        // playback and fires the stop callback.
        if(isPlayingAudio)
        {
            if(currPlayTime > 0)
            {
                currPlayTime -= Time.deltaTime;
                if(refreshSoundTimeFunc != null)
                {
                    refreshSoundTimeFunc((uint)currPlayTime);
                }
            }
            else
            {
                StopAudio();
            }
        }
    }




    public void OnClear(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        StopAudio();
    }

    /// <summary>
    /// Pops the player being viewed. If another player remains below it, the panel is reopened 0.1
    /// s later on the main thread and shows that player: [5, 8] becomes [5] and 5 is shown. With a
    /// single entry the list empties and the panel stays closed.
    /// </summary>
    public void OnReturnButton(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        StopAudio();

        if (playerIDList.Count > 0)
        {
            playerIDList.RemoveAt(playerIDList.Count - 1);
        }
        if (playerIDList.Count > 0)
        {
            Loom.QueueOnMainThread(() => {
                UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
            }, 0.1f);
        }
    }

    /// <summary>
    /// The guard stops a repeated click on the current tab from sending the same request again.
    /// </summary>
    public void OnStartMainPage(GameObject go)
    {
        if (m_HomePageType == HomePageType.HostLoveMain)
        {
            return;
        }
        GotoHostLovePage(m_playerID);
        OnSetButtonLight(go);

    }

    public void OnStartPhoto(GameObject go)
    {
        if (m_HomePageType == HomePageType.PhotoHomePage)
        {
            return;
        }


        GotoPhotoPage(m_playerID);

        OnSetButtonLight(go);


    }

    /// <summary>
    /// This tab shows the game-data page; GotoMainHomePage repeats the same page-type guard.
    /// </summary>
    public void OnStartGame(GameObject go)
    {
        if (m_HomePageType == HomePageType.GameDataMain)
        {
            return;
        }

        GotoMainHomePage();

        OnSetButtonLight(go);
    }

    public void OnStartLeaveWords(GameObject go)
    {
        if (m_HomePageType == HomePageType.LeaveWordPage)
        {
            return;
        }
        GotoLeaveMsgPage();

        OnSetButtonLight(go);

        // Runs after the page is shown, so the new-message star is judged and then cleared while
        // the player looks at the messages.
        SetStat();
    }


    /// <summary>
    /// Turns off the light1 child of all four tabs, then turns on the clicked one. Only the clicked
    /// object's child is null-checked; the four tab lookups assume it exists.
    /// </summary>
    public void OnSetButtonLight(GameObject obj)
    {

        _objBtnGame.transform.FindChild("light1").gameObject.SetActive(false);
        _objBtnPhoto.transform.FindChild("light1").gameObject.SetActive(false);
        _objBtnMain.transform.FindChild("light1").gameObject.SetActive(false);
        _objBtnLeaveWord.transform.FindChild("light1").gameObject.SetActive(false);

        Transform tr = obj.transform.FindChild("light1");
        if (tr != null)
        {
            tr.gameObject.SetActive(true);
        }
    }

    public void OnChangePage()
    { }
    /// <summary>
    /// Closes every sub-page with no exception and stops audio; Close uses it.
    /// </summary>
    public void OnCloseAllEx()
    {

        m_PlayerMainHomePage.OnClose();
        m_LoverHomepage.OnClose();
        m_GameHomePage.OnClose();
        m_HonoralHomePage.OnClose();
        m_MainGamePage.OnClose();
        m_PhotoHomePage.OnClose();
        m_LevaeMessgaePanel.OnClose();
        StopAudio();
    }
    /// <summary>
    /// Closes all sub-pages except the one matching type. The photo and leave-message pages are
    /// always closed, even for their own type, because their Goto methods reopen them right after.
    /// That is also what lets PhotoHomePage.OnShow, which skips an already active object, run
    /// again.
    /// </summary>
    public void OnCloseAll(HomePageType type)
    {
        if (type == HomePageType.HostLoveMain)
        {
            if (m_PlayerMainHomePage.m_gameObj.activeSelf)
            {
            }
        }
        else
        {
            m_PlayerMainHomePage.OnClose();
        }
        if (type != HomePageType.HostLoveList)
        {
            m_LoverHomepage.OnClose();
        }
        if (type != HomePageType.GameMatchRecord)
        {
            m_GameHomePage.OnClose();
        }
        if (type != HomePageType.GameHonoral)
        {
            m_HonoralHomePage.OnClose();
        }
        if (type != HomePageType.GameDataMain)
        {
            m_MainGamePage.OnClose();
        }
        m_PhotoHomePage.OnClose();
        m_LevaeMessgaePanel.OnClose();
        StopAudio();
    }


    /// <summary>
    /// Compares the top of the stack with the local player's ID; an empty stack gives 0, so
    /// m_isSelf is true only if the local ID is also 0.
    /// </summary>
    public void OnCheckSelfID()
    {
        if (m_playerID != LocalDataManager.ID)
        {
            m_isSelf = false;
        }
        else
        {
            m_isSelf = true;
        }
    }


    /// <summary>
    /// The ID is set before OnShow so the panel loads the right player's messages.
    /// </summary>
    public void GotoLeaveMsgPage()
    {
        OnCloseAll(HomePageType.LeaveWordPage);
        m_LevaeMessgaePanel.PlayerID = m_playerID;
        m_HomePageType = HomePageType.LeaveWordPage;
        m_LevaeMessgaePanel.OnShow();
        OnCheckSelfID();
    }

    /// <summary>
    /// Requests the match list: without an ID for the local player, with m_playerID for anyone
    /// else. The reply fills the game page through OnSetMatchList.
    /// </summary>
    public void GotoHomeGamePage()
    {
        if (m_HomePageType == HomePageType.GameMatchRecord)
        {
            return;
        }
        OnCheckSelfID();
        if (m_isSelf)
        {
            NetworkUpdater.instance.HttpReqMatchlist(m_GameHomePage.OnSetMatchList);
        }
        else
        {
            NetworkUpdater.instance.HttpReqMatchlist(m_GameHomePage.OnSetMatchList, m_playerID);
        }
    }

    /// <summary>
    /// Same self or other split as above, but for the detail info that fills the main game page.
    /// </summary>
    public void GotoMainHomePage()
    {
        if (m_HomePageType == HomePageType.GameDataMain)
        {
            return;
        }
        OnCheckSelfID();
        if (m_isSelf)
        {
            NetworkUpdater.instance.HttpReqDetailInfoSelf(m_MainGamePage.OnSetSelfHomePage);
        }
        else
        {
            NetworkUpdater.instance.HttpReqDetailInfo(m_MainGamePage.OnSetOtherHomePage, m_playerID);
        }
    }

    public void GotoHonoralPage()
    {
        if (m_HomePageType == HomePageType.GameHonoral)
        {
            return;
        }
        OnCheckSelfID();
        NetworkUpdater.instance.RetHonorList(m_HonoralHomePage.OnSetOtherHonor, m_playerID);
    }

    /// <summary>
    /// Requests only when the lover page has its object, and passes that page's current page and
    /// page-size values, so paging state stays with the lover page.
    /// </summary>
    public void GotoLoverlistPage()
    {
        OnCheckSelfID();
        if (m_LoverHomepage.m_gameObj != null)
        {
            NetworkUpdater.instance.RetGetLoveList(m_LoverHomepage.OnSetLoverList, m_playerID, m_LoverHomepage.m_nCurPage, m_LoverHomepage.m_nPushPage);
        }
    }

    /// <summary>
    /// Takes the ID as a parameter instead of reading m_playerID. It does nothing while the main
    /// page has no object, and both requests reply to the same OnSetSelfDetail.
    /// </summary>
    public void GotoHostLovePage(ulong id)
    {
        if (m_PlayerMainHomePage.m_gameObj != null)
        {
            if (id == LocalDataManager.ID)
            {
                NetworkUpdater.instance.HttpReqDetailInfoSelf(m_PlayerMainHomePage.OnSetSelfDetail);
            }
            else
            {
                NetworkUpdater.instance.HttpReqDetailInfo(m_PlayerMainHomePage.OnSetSelfDetail, id);
            }
        }
    }

    public void GotoOtherHomePage(ulong id)
    {
        NetworkUpdater.instance.HttpReqDetailInfo(m_OtherPlayerHomePage.OnSetOtherHomePage, id);
    }

    /// <summary>
    /// The photo page is closed first, then OnShow reactivates it and reloads the list for id.
    /// </summary>
    public void GotoPhotoPage(ulong id)
    {
        OnCloseAll(HomePageType.PhotoHomePage);
        m_PhotoHomePage.playerid = id;
        m_PhotoHomePage.OnShow();
    }

    /// <summary>
    /// Shows the star only if new messages were counted, then zeroes the counter so a later call
    /// hides it. With MsgAddNum 3 the star appears and the count becomes 0.
    /// </summary>
    public void SetStat()
    {
        if (UINetData.Instance.RelationStat != null)
        {
            Debug.Log(_objMsgStar + "------------------MsgAddNum------------------" + UINetData.Instance.RelationStat.MsgAddNum);
            _objMsgStar.SetActive(UINetData.Instance.RelationStat.MsgAddNum != 0);
            UINetData.Instance.RelationStat.MsgAddNum = 0;
        }
    }


    #region 音乐播放

    bool isPlayingAudio;
    float currPlayTime;
    System.Action<uint> refreshSoundTimeFunc;
    System.Action stopSoundFunc;
    /// <summary>
    /// Does nothing and shows a version notice if the version check fails. A request made while
    /// audio is already playing is dropped, and its callbacks are not stored. With totalTime 15,
    /// the countdown starts at 15 s and the refresh callback receives 14, 13, and so on.
    /// </summary>
    public void PlayAudio(string audioUrl, uint totalTime, System.Action startSoundFunc, System.Action<uint> refreshSoundTimeFunc, System.Action stopSoundFunc)
    {

        if(!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
            return;
        }
        


        if (!isPlayingAudio)
        {
            this.refreshSoundTimeFunc = refreshSoundTimeFunc;
            this.stopSoundFunc = stopSoundFunc;
            isPlayingAudio = true;
            currPlayTime = totalTime;
            NetworkUpdater.instance.PlayVoice(audioUrl);
            if (startSoundFunc != null)
            {
                startSoundFunc();
            }
        }
    }

    /// <summary>
    /// A no-op when nothing is playing; the stored callbacks are kept and reused only after a new
    /// PlayAudio replaces them.
    /// </summary>
    public void StopAudio()
    {
        if (isPlayingAudio)
        {
            isPlayingAudio = false;
            NetworkUpdater.instance.StopVoice();
            if (stopSoundFunc != null)
            {
                stopSoundFunc();
            }
        }
    }
    #endregion


}
