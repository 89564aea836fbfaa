/*
 * Drives the game-data tab of a player's home page. Init finds the tab's labels, textures, level
 * widget and start tween, then InitButton wires the join, watch and tab buttons. OnSetSelfHomePage
 * or OnSetOtherHomePage stores the received detail info in UINetData and m_info, then calls
 * OnShow, which refreshes every field from m_info. Each then requests the honor list, and that
 * reply's callback fills the honor count label. Init has to run before OnShow or DoRefresh,
 * because they use the widgets Init finds.
 */
using UnityEngine;

public class MainGamePage//对个人主页中对局面板的封装
{
    /// <summary>
    /// If this is already set when Init runs, Init skips every label, texture, level and tween
    /// lookup and only wires the buttons again.
    /// </summary>
    public GameObject m_gameObj;
    /// <summary>
    /// Created again on each Init call, and used for every child lookup and for loading the avatar
    /// texture in DoRefresh.
    /// </summary>
    private OPLogicBase _OPLogicBase;
    #region 变量声明区
    protected UILabel m_colorBeanName;//豆豆的名字
    protected UILabel m_colorBeanValue;//豆豆的值

    protected UILabel m_levelNameLabel;//等级名字
    protected UILabel m_playerNameLabel;//玩家名字
    protected GameObject m_objLevel;//等级部分

    protected UILabel m_totalTurnsName;//总局数名字
    protected UILabel m_totalTurnValue;//总局数的值

    protected UILabel m_winTurnsName;//胜局名字
    protected UILabel m_winTurnValue;//胜局的值

    protected UILabel m_totalEatenName;//总吞噬名字
    protected UILabel m_totalEatenValue;//总吞噬的值

    protected UILabel m_maxWeightName;//角色重量名字
    protected UILabel m_maxWeightValue;//角色重量的值

    protected UILabel m_maxEatName;//最多吞噬名字
    protected UILabel m_maxEatValue;//最多吞噬的值
    private UILabel _tableNameGame;
    private UILabel _tableNameHonoral;
    private UILabel _tableNameRecord;
    private UITexture m_icon;//头像
    private UITexture m_IconBox;//头像框

    /// <summary>
    /// DoRefresh reads this, so it must be non-null first; the two OnSet…HomePage callbacks assign
    /// it from UINetData.
    /// </summary>
    public usercmd.RetDetailInfo m_info;
    public ulong m_playerID = 0;

    /// <summary>
    /// 标题按钮
    /// </summary>
    private GameObject _btnGameData;
    private GameObject _btnHonoral;    
    private GameObject _btnMatchList;

    private GameObject m_btnJoinGame;
    private GameObject m_btnWatchGame;

    private UILabel m_honoralNum;//荣誉值

    public UIPlayTween m_startTween;


    #endregion

    #region 初始化部分

    /// <summary>
    /// Added to the Level object during first setup; DoRefresh gives it the player's level and
    /// score.
    /// </summary>
    private LevelItem _levelItem;
    #endregion





    #region 初始化部分

    /// <summary>
    /// Runs at the end of every Init. onClick is assigned with "=", so calling Init again replaces
    /// the handlers rather than adding more.
    /// </summary>
    private void InitButton()
    {
        m_btnJoinGame = _OPLogicBase.GetGameObject("anniu2");
        m_btnWatchGame = _OPLogicBase.GetGameObject("anniu1");
        UIEventListener.Get(m_btnJoinGame).onClick = OnJoinGame;
        UIEventListener.Get(m_btnWatchGame).onClick = OnWatchGame;

        _btnGameData = _OPLogicBase.GetGameObject("xuanze_main");
        _btnHonoral = _OPLogicBase.GetGameObject("rongyu_main");
        _btnMatchList = _OPLogicBase.GetGameObject("jilu_main");
        UIEventListener.Get(_btnGameData).onClick = OnGameData;
        UIEventListener.Get(_btnHonoral).onClick = OnHonoral;
        UIEventListener.Get(_btnMatchList).onClick = OnMatch;

    }

    #endregion
    #region 按钮点击区

    /// <summary>
    /// Both join and watch use the static PersonalHomePage.m_playerID, not this class's m_playerID
    /// field.
    /// </summary>
    public void OnJoinGame(GameObject go)
    {
        NetworkUpdater.instance.LoginWithFriend(PersonalHomePage.m_playerID);
    }
    public void OnWatchGame(GameObject go)
    {
        NetworkUpdater.instance.LoginWatchFriend(PersonalHomePage.m_playerID);
    }
    /// <summary>
    /// The three tab buttons only ask PersonalHomePage to switch to another page; the pages
    /// themselves are not handled here.
    /// </summary>
    public void OnGameData(GameObject go)
    {
        PersonalHomePage.Instance.GotoMainHomePage();
    }

    public void OnHonoral(GameObject go)
    {
        PersonalHomePage.Instance.GotoHonoralPage();
    }

    public void OnMatch(GameObject go)
    {
        PersonalHomePage.Instance.GotoHomeGamePage();
    }

    #endregion

    #region 主逻辑干路
    /// <summary>
    /// The root is looked up by its instantiated name "lt_zhuyebt(Clone)", so that object must
    /// already exist in the scene.
    /// </summary>
    public void Init()
    {
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
        if (m_gameObj == null)
        {
            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyeyx1");
            // Every lookup below comes after this call, so each runs with this panel set as the
            // root.
            _OPLogicBase.SetPanelRoot(m_gameObj);

            _tableNameGame = _OPLogicBase.GetUILabel("UILabel_27");
            _tableNameHonoral = _OPLogicBase.GetUILabel("UILabel_30");
            _tableNameRecord = _OPLogicBase.GetUILabel("UILabel_32");

            m_colorBeanName = _OPLogicBase.GetUILabel("UILabel_11");
            m_colorBeanValue = _OPLogicBase.GetUILabel("DouNum");
            m_levelNameLabel = _OPLogicBase.GetUILabel("UILabel");
            m_playerNameLabel = _OPLogicBase.GetUILabel("Name");

            m_totalTurnsName = _OPLogicBase.GetUILabel("UILabel_12");
            m_totalTurnValue = _OPLogicBase.GetUILabel("GameTime");
            m_winTurnsName = _OPLogicBase.GetUILabel("UILabel_13");
            m_winTurnValue = _OPLogicBase.GetUILabel("WinNum");
            m_totalEatenName = _OPLogicBase.GetUILabel("UILabel_16");
            m_totalEatenValue = _OPLogicBase.GetUILabel("MaxEatNum");
            m_maxEatName = _OPLogicBase.GetUILabel("UILabel_14");
            m_maxEatValue = _OPLogicBase.GetUILabel("EatNum");
            m_maxWeightName = _OPLogicBase.GetUILabel("UILabel_15");
            m_maxWeightValue = _OPLogicBase.GetUILabel("MaxWight");
            m_objLevel = _OPLogicBase.GetGameObject("Level");
            // Because this sits inside the null check, a later Init with m_gameObj already set
            // does not add a second LevelItem.
            _levelItem = m_objLevel.AddComponent<LevelItem>();

            m_icon = _OPLogicBase.GetUITexture("Icon");
            m_IconBox = _OPLogicBase.GetUITexture("IconBox");


            m_honoralNum = _OPLogicBase.GetUILabel("honoralnum");


            m_startTween = m_gameObj.GetComponent<UIPlayTween>();
            // With resetOnPlay, the opening tween starts from its beginning every time OnShow
            // plays it.
            m_startTween.resetOnPlay = true;
        }
        InitButton();
    }

    /// <summary>
    /// Join and watch start hidden and are shown only when the viewed player's ID differs from the
    /// local ID, so they never appear on your own page.
    /// </summary>
    public void DoRefresh()
    {
        m_btnJoinGame.SetActive(false);
        m_btnWatchGame.SetActive(false);
        if (LocalDataManager.ID != PersonalHomePage.m_playerID)
        {
            m_btnJoinGame.SetActive(true);
            m_btnWatchGame.SetActive(true);
        }
        // KillNum fills the total-eaten label, EatNum the max-eat label and FirstNum the win
        // count.
        m_colorBeanValue.text = m_info.Money.ToString();
        m_totalEatenValue.text = m_info.KillNum.ToString();
        m_maxWeightValue.text = QQMath.GetWight(m_info.MaxWeight);
        m_totalTurnValue.text = m_info.PlayNum.ToString();
        m_maxEatValue.text = m_info.EatNum.ToString();
        m_winTurnValue.text = m_info.FirstNum.ToString();

        var info=m_info;
        // Chooses the avatar in order: NewIcon, then PassIcon, then the numeric Icon as text. For
        // example, NewIcon "" and PassIcon null with Icon 5 gives "5".
        var icon = info.NewIcon;
        if (string.IsNullOrEmpty(icon))
        {
            icon = info.PassIcon;
        }
        if (string.IsNullOrEmpty(icon))
        {
            icon = info.Icon.ToString();
        }
        _OPLogicBase.OnChangeUITexture(icon, m_icon);

        // The frame texture is loaded by the path that HonorConfig maps to the IconBox ID, which
        // is cast to int first.
        m_IconBox.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.HonorConfig.GetCircleIconByID((int)m_info.IconBox));


        _levelItem.SetInfo((int)m_info.Level, (int)m_info.Scores);
    }
    /// <summary>
    /// If the panel was already active, the start tween is not replayed; the fields are still
    /// refreshed and the current page type is recorded.
    /// </summary>
    public void OnShow()
    {
        PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.GameDataMain);
        bool isOn = m_gameObj.activeSelf;
        m_gameObj.SetActive(true);
        if (!isOn)
            m_startTween.Play(true);
        DoRefresh();
        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.GameDataMain;
    }

    public void OnClose()
    {
        m_gameObj.SetActive(false);
    }
    /// <summary>
    /// Returns early only when an error came back with no message. In every other case, msg is
    /// stored and shown.
    /// </summary>
    public void OnSetOtherHomePage(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.OtherPlayerDetailInfo = msg;
        m_info = UINetData.Instance.OtherPlayerDetailInfo;
        OnShow();

        // The honor request is sent after the panel is shown, and its reply goes to
        // OnSetOtherHonor.
        NetworkUpdater.instance.RetHonorList(OnSetOtherHonor, m_info.Id);
    }
    public void OnSetSelfHomePage(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.SelfPlayerDetailInfo = msg;
        m_info = UINetData.Instance.SelfPlayerDetailInfo;
        OnShow();
        NetworkUpdater.instance.RetHonorList(OnSetHonor, m_info.Id);
    }

   /// <summary>
   /// A null or empty honor list shows text 1634 by itself; otherwise the count is appended, so 3
   /// honors gives "&lt;1634&gt;(3)".
   /// </summary>
   public void OnSetOtherHonor(usercmd.RetHonorList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.OtherHonor = msg;
        if (UINetData.Instance.OtherHonor.Honors == null)
        {
            m_honoralNum.text = LanguageManager.GetLanguage("1634");
        }
        else
        {
            if (UINetData.Instance.OtherHonor.Honors.Count == 0)
            {
                m_honoralNum.text = LanguageManager.GetLanguage("1634");
            }
            else
            {
                m_honoralNum.text = LanguageManager.GetLanguage("1634")
                                    + "(" + UINetData.Instance.OtherHonor.Honors.Count.ToString() + ")";
            }
        }
        
    }
    /// <summary>
    /// Only a null list shows the bare text. An empty list still gets a count, so it shows
    /// "&lt;1634&gt;(0)".
    /// </summary>
    public void OnSetHonor(usercmd.RetHonorList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.Honor = msg;
        if (UINetData.Instance.Honor.Honors == null)
        {
            m_honoralNum.text = LanguageManager.GetLanguage("1634");
            return;
        }
        m_honoralNum.text = LanguageManager.GetLanguage("1634")
                            + "(" + UINetData.Instance.Honor.Honors.Count.ToString() + ")";
    }

}
    #endregion
