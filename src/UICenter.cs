/*
 * Manages NGUI screens from one scene object: full-screen panels and pop-up panels are loaded from
 * Resources or through ResManager (chosen by IsUseABRes), parented under the camera root, given a
 * controller component chosen by their enum value, cached in a dictionary, and switched so that at
 * most one of each kind is current. Switching away closes the previous screen and destroys it when
 * its type is listed for unloading, so the next request loads it again. The same instance also
 * runs a reference-counted waiting overlay and a config-driven notice download, and offers static
 * helpers for name, account, password and email checks and for heart-count display. UINetData is a
 * lazily created holder for server replies that sorts the blacklist when it is assigned and raises
 * a callback when the player's own details change. UIPageIndicator clones one dot per page and
 * highlights one of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// UI中心管理类，监听UI 的切换
/// </summary>
public class UICenter : MonoBehaviour
{
    #region 数据
    
    /// <summary>
    /// 是否使用AB包资源
    /// </summary> 
    public bool IsUseABRes = true;
    
    /// <summary>
    /// 上一次点击的时间
    /// </summary>
    private float lastEsccape;
    
    /// <summary>
    /// 退出游戏，还原到的游戏内页面
    /// </summary>
    public UIPanelType BeforeInGamePanel = UIPanelType.GameName;

    /// <summary>
    /// 存储所有Panel的容器
    /// </summary>
    public Dictionary<UIPanelType, BaseUIPanel> PanelDic = new Dictionary<UIPanelType, BaseUIPanel>();
    
    /// <summary>
    /// 退出游戏，还原到的弹出面板
    /// </summary>
    public UIPopPanelType BeforePopInGamePanel = UIPopPanelType.None;

    /// <summary>
    /// 存储所有PopPanel的容器
    /// </summary>
    public Dictionary<UIPopPanelType, BaseUIPopPanel> PopPanelDic = new Dictionary<UIPopPanelType, BaseUIPopPanel>();

    /// <summary>
    /// UI中心的静态实例
    /// </summary>
    public static UICenter instance { get; private set; }

    /// <summary>
    /// 相机
    /// </summary>
    public Camera SelfCamera;

    /// <summary>
    /// UI相机
    /// </summary>
    public UICamera SelfUICamera;

    /** 根节点 **/
    public Transform Root;

    /// <summary>
    /// 需要销毁的UI面板数组
    /// </summary>
    private List<UIPanelType> destroyUIAry = new List<UIPanelType>{

        UIPanelType.GameLogo,
        UIPanelType.BallStoryUIPanel,
        UIPanelType.PersonalCenter,
        UIPanelType.ShopUIPanel,
        UIPanelType.TicketPanel,
        UIPanelType.Relation,
    };

    /// <summary>
    /// 需要销毁的UI面板数组
    /// </summary>
    private List<UIPopPanelType> destoryPopUIAry = new List<UIPopPanelType>
    {
        UIPopPanelType.ShellPopUIPanel,
        UIPopPanelType.SettingPanel817,
        UIPopPanelType.ChangeHeadProp,
        UIPopPanelType.ChangeName,
        UIPopPanelType.ComposePop,
        UIPopPanelType.LevelUpPanel,
        UIPopPanelType.RewardPop,
        UIPopPanelType.ComposePop,
        UIPopPanelType.ShellPopUIPanel,
        UIPopPanelType.ShareCoinPopTip,
        UIPopPanelType.lt_zhuyebt,
    };
    /// <summary>
    /// NoticText is filled by CheckNotice from notice text 0 only when its MD5 differs from the
    /// stored one, and FirstNoticText from notice text 1 whenever it is non-empty; in both, literal
    /// "\n" sequences become real line breaks.
    /// </summary>
    public string NoticText = string.Empty;
    public string FirstNoticText = string.Empty;
    /// <summary>
    /// Read from GameConfig by NoticeInit; CheckNotice does nothing unless this is above zero.
    /// </summary>
    public int NoticeLevel;
    /// <summary>
    /// Both URLs are built by NoticeInit with a millisecond timestamp query, so each request URL
    /// differs; an empty NoticeUrl means no notice source is configured.
    /// </summary>
    public string NoticeUrl = string.Empty;
    public string NoticeVersionUrl = string.Empty;
    
    #endregion
    
    #region 初始化 与 外部函数
    
    /// <summary>
    /// The overlay is created on the first ShowHideWaiting(true) and afterwards only activated or
    /// deactivated, never destroyed here; showWaitingCount counts the show requests that are still
    /// outstanding.
    /// </summary>
    private GameObject WaitPanel;
    private int showWaitingCount;

    /// <summary>
    /// instance is set here in Awake, so other components can use UICenter.instance from their own
    /// Start; this expects the first child to carry a Camera that also has a UICamera component.
    /// </summary>
    void Awake()
    {
        instance = this;
        SelfCamera = transform.GetChild(0).GetComponent<Camera>();
        SelfUICamera = SelfCamera.GetComponent<UICamera>();
        // The clip range spans -1000 to 1000 around the camera, so panels whose z lies behind or
        // in front of the camera's own position are still drawn.
        SelfCamera.farClipPlane = 1000;
        SelfCamera.nearClipPlane = -1000;
        // Every panel, pop-up, waiting overlay and effect created here is parented to this
        // transform, so they all share the camera's space.
        Root = SelfCamera.transform;
        // Starting from None means the first ChangePanel or OpenPopPanel has no current screen to
        // close.
        CurUIPanel = UIPanelType.None;
        CurUIPopPanel = UIPopPanelType.None;
    }

    void Start()
    {
        Debuger.Log("UIRoot.list[0].activeHeight:" + UIRoot.list[0].activeHeight);
        // The version request coroutine runs on Driver.Instance, so it is not stopped together
        // with this component.
        Driver.Instance.StartCoroutine(VersionTool.Instance.H_RequestVersion());
        // NoticeInit only builds the URLs; the actual download starts later, when CheckNotice is
        // called.
        NoticeInit();
        ChangePanel(UIPanelType.GameLogo);
        LoadingUIManager.instance.Dispose();
    }

    void Update()
    {
        // Escape must be pressed twice within 2.5 seconds to quit. For example, a press at 10.0 s
        // shows the hint and stores 10.0; a press at 11.5 s (1.5 s later) quits, while a press at
        // 13.0 s (3.0 s later) shows the hint again and stores 13.0.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(Time.time - lastEsccape < 2.5f)
            {
                Debuger.Log("退出游戏...");
                Application.Quit();
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("282"));
                lastEsccape = Time.time;
            }
        }
    }
    #endregion

    #region UI相关

    /// <summary>
    /// 当前正在显示的面板ID
    /// </summary>
    public UIPanelType CurUIPanel { get; private set; }
    
    /// <summary>
    /// 切换面板
    /// </summary>
    /// <param name="next">下一个面板的类型</param>
    public void ChangePanel(UIPanelType next)
    {
        // A panel is instantiated only on its first request; after that the cached controller is
        // reused. Both loading paths use the enum name: "UIPrefab/<name>" under Resources, or the
        // bare name through ResManager.
        if (!PanelDic.ContainsKey(next))
        {
            GameObject go;

            if (!IsUseABRes)
            {
                Object obj = Resources.Load("UIPrefab/" + next);
                go = (GameObject)Instantiate(obj);
            }
            else
            {
                go = ResManager.GetGameObj(next.ToString());
            }

            // Resetting local position and scale after parenting makes the prefab sit at the
            // root's origin at its authored size.
            go.transform.parent = Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // AddPanelScript must run before DelayShowPanel, because DelayShowPanel reads
            // PanelDic[next] to call Open on it.
            AddPanelScript(go, next);
            DelayShowPanel(next);
        }
        else
        {
            // For a cached panel this only switches; DelayShowPanel returns at once if the panel
            // is already current.
            DelayShowPanel(next);
        }
    }

    /// <summary>
    /// 获得Panel控制脚本 面板
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="type"></param>
    /// <returns></returns>
    public T GetPanel<T>(UIPanelType type) where T : BaseUIPanel
    {
        // Returns null when the panel has not been loaded or was destroyed by UnloadUIPanel; the
        // cast throws InvalidCastException if T does not match the stored controller type.
        if (PanelDic.ContainsKey(type))
        {
            return (T) PanelDic[type];
        }

        return default(T);
    }

    #endregion

    #region 弹出面板相关
    
    /// <summary>
    /// 当前正在显示的面板ID
    /// </summary>
    public UIPopPanelType CurUIPopPanel { get; private set; }

    /// <summary>
    /// 开启弹出面板
    /// </summary>
    /// <param name="next">下一个面板的类型</param>
    /// <returns></returns>
    public void OpenPopPanel(UIPopPanelType next)
    {
        // None is never loaded, so OpenPopPanel(UIPopPanelType.None) goes straight to
        // DelayShowPanel, which closes the current pop-up and leaves none showing.
        if (!PopPanelDic.ContainsKey(next) && next != UIPopPanelType.None)
        {
            GameObject go;

            if (!IsUseABRes)
            {
                Object obj = Resources.Load("UIPrefab/" + next);
                go = (GameObject)Instantiate(obj);
            }
            else
            {
                go = ResManager.GetGameObj(next.ToString());
            }

            go.transform.parent = Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            AddPopPanelScript(go, next);
            // As with full-screen panels, the controller must be registered before DelayShowPanel
            // opens it.
            DelayShowPanel(next);
        }
        else
        {
            DelayShowPanel(next);
        }
    }

    /// <summary>
    /// 获得Panel控制脚本 弹出面板
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="type"></param>
    /// <returns></returns>
    public T GetPopPanel<T>(UIPopPanelType type) where T : BaseUIPopPanel
    {
        // Null when the pop-up was never opened or was destroyed after being switched away from.
        if (PopPanelDic.ContainsKey(type))
        {
            return (T)PopPanelDic[type];
        }

        return default(T);
    }
    #endregion
    #region 添加脚本

    /// <summary>
    /// 为面板添加脚本
    /// </summary>
    /// <param name="go"></param>
    /// <param name="next"></param>
    private void AddPanelScript(GameObject go, UIPanelType next)
    {
        // The enum value decides which controller component is added to the new instance.
        switch (next)
        {
            case UIPanelType.GameLogo:
                go.AddComponent<GameLogoUIPanel>();
                break;
            case UIPanelType.GameName:
                go.AddComponent<GameNameUIPanel>();
                break;
            case UIPanelType.PlayerInGame:
                go.AddComponent<PlayerInGameUIPanel>();
                break;
            case UIPanelType.PersonalCenter:
                go.AddComponent<PersonalCenterPanel>();
                break;
            case UIPanelType.Relation:
                go.AddComponent<RelationPanel>();
                break;
            case UIPanelType.Rank:
                go.AddComponent<RankPanel>();
                break;
            case UIPanelType.ReadyGame:
                go.AddComponent<ReadyUIPanel>();
                break;
            case UIPanelType.GameResult:
                go.AddComponent<GameResultUIPanel>();
                break;
            case UIPanelType.GameResultRank:
                go.AddComponent<GameResultRankPanel>();
                break;
            case UIPanelType.NewGuidePanel:
                go.AddComponent<NewGuidePanel>();
                break;
            case UIPanelType.ViewerInGame:
                go.AddComponent<ViewerInGameUIPanel>();
                break;
            case UIPanelType.ShopUIPanel:
                go.AddComponent<ShopUIPanel>();
                break;
            case UIPanelType.FlashDeath:
                go.AddComponent<FlashDeathUIPanel>();
                break;
            case UIPanelType.FlashOver:
                go.AddComponent <FlashOverUIPanel>();
                break;
            case UIPanelType.TicketPanel:
                go.AddComponent<TicketUIPanel>();
                break;
            case UIPanelType.BallStoryUIPanel:
                go.AddComponent<BallStoryUIPanel>();
                break;
            case UIPanelType.ChatUIPanel:
                break;
        }

        // The controller is found through its BaseUIPanel base class. Add throws if the key
        // already exists, which ChangePanel avoids by checking ContainsKey first. FilterUILable
        // runs once for each new instance, so a destroyed and reloaded panel passes through it
        // again.
        PanelDic.Add(next, go.GetComponent<BaseUIPanel>());
        LanguageManager.FilterUILable(go.transform);
    }
    private void AddPopPanelScript(GameObject go, UIPopPanelType next)
    {
        switch (next)
        {
            case UIPopPanelType.WatchAccout:
                go.AddComponent<WatchAccoutPopPanel>();
                break;
            case UIPopPanelType.ChangeName:
                go.AddComponent<ChangeNamePopPanel>();
                break;
            case UIPopPanelType.SettingPanel:
                go.AddComponent<SettingPopPanel>();
                break;
            case UIPopPanelType.SettingPanel817:
                go.AddComponent<SettingPopPanel817>();
                break;
            case UIPopPanelType.ShareUIPanel:
                go.AddComponent<ShareUIPopPanel>();
                break;
            case UIPopPanelType.InvidingPanel:
                go.AddComponent<InvidingPanel>();
                break;
            case UIPopPanelType.InvidedPanel:
                go.AddComponent<InvidedPanel>();
                break;
            case UIPopPanelType.BeInvidePanel:
                go.AddComponent<BeInvidePanel>();
                break;
            case UIPopPanelType.LevelUpPanel:
                go.AddComponent<LevelUpPanel>();
                break;
            case UIPopPanelType.ShareCoinPopTip:
                go.AddComponent<ShareCoinPopTip>();
                break;
            case UIPopPanelType.PopMenuNotice:
                go.AddComponent<UIPopMenuNotice>();
                break;
            case UIPopPanelType.FindPasswordPopPanel:
                go.AddComponent<FindPasswordPopPanel>();
                break;
            case UIPopPanelType.RecyclePopPanel:
                go.AddComponent<RecyclePopPanel>();
                break;
            case UIPopPanelType.FlashStart:
                go.AddComponent<FlashStartUIPopPanel>();
                break;
            case UIPopPanelType.ChangeHeadProp:
                go.AddComponent<ChangeHeadProp>();
                break;
            case UIPopPanelType.ComposePop:
                go.AddComponent<ComposePop>();
                break;
            case UIPopPanelType.RewardPop:
                go.AddComponent<RewardPop>();
                break;
            case UIPopPanelType.FriendPop:
                break;
            case UIPopPanelType.lt_zhuyebt:
                go.AddComponent<PersonalHomePage>();
                break;
            case UIPopPanelType.ShellPopUIPanel:
                go.AddComponent<ShellPopUIPanel>();
                break;
        }
        
        // Same registration as for full-screen panels, keyed by pop-up type and found through
        // BaseUIPopPanel.
        PopPanelDic.Add(next, go.GetComponent<BaseUIPopPanel>());
        LanguageManager.FilterUILable(go.transform);
    }
    #endregion

    #region 私有函数
    
    /// <summary>
    /// 延迟显示面板
    /// </summary>
    /// <param name="next"></param>
    private void DelayShowPanel(UIPanelType next)
    {
        // Requesting the current panel again does nothing, so it is not closed and reopened.
        if (CurUIPanel == next)
        {
            return;
        }

        //  隐藏当前面板
        if (CurUIPanel != UIPanelType.None)
        {
            // Close is called before a possible destroy, so panels listed for unloading still get
            // their Close. The order is: close the old panel, maybe unload it, open the new one,
            // then record it as current.
            PanelDic[CurUIPanel].Close();
            //卸载当前面板
            UnloadUIPanel(CurUIPanel);
        }

        //  显示指定的面板
        if (next != UIPanelType.None)
        {
            PanelDic[next].Open();
        }

        // ChangePanel(UIPanelType.None) closes the current panel and leaves CurUIPanel as None.
        CurUIPanel = next;
    }
    
    /// <summary>
    /// 延迟显示弹出面板
    /// </summary>
    /// <param name="next"></param>
    private void DelayShowPanel(UIPopPanelType next)
    {
        // Same switching order as for full-screen panels, but tracked separately in CurUIPopPanel,
        // so one panel and one pop-up can be current at the same time.
        if (CurUIPopPanel == next)
        {
            return;
        }

        //  隐藏当前面板
        if (CurUIPopPanel!=UIPopPanelType.None)
        {
            PopPanelDic[CurUIPopPanel].Close();
            //卸载当前面板
            UnloadUIPanel(CurUIPopPanel);
        }

        //  显示指定的面板
        if (next != UIPopPanelType.None)
        {
            PopPanelDic[next].Open();
        }

        CurUIPopPanel = next;
    }

    /// <summary>
    /// 卸载UI面板
    /// </summary>
    /// <param name="next"></param>
    private void UnloadUIPanel(UIPanelType next)
    {
        // Only the types in destroyUIAry are destroyed and removed from the cache, followed by
        // ResManager.Unload; all other types are only closed and stay loaded. For example, leaving
        // ShopUIPanel destroys it, and the next ChangePanel(ShopUIPanel) instantiates it and adds
        // its controller again.
        if (destroyUIAry.IndexOf(next) != -1)
        {
            Destroy(PanelDic[next].gameObject);
            PanelDic.Remove(next);

            ResManager.Unload();
        }
    }

    /// <summary>
    /// 卸载弹出面板
    /// </summary>
    /// <param name="next"></param>
    private void UnloadUIPanel(UIPopPanelType next)
    {
        // Only membership is tested, so a type listed twice behaves the same as a type listed
        // once.
        if (destoryPopUIAry.Contains(next))
        {
            Destroy(PopPanelDic[next].gameObject);
            PopPanelDic.Remove(next);

            ResManager.Unload();
        }
    }
    #endregion


    /// <summary>
    /// 开启/关闭等待窗体
    /// </summary>
    /// <param name="isshow"></param>
    public void ShowHideWaiting(bool isshow)
    {
        // Show and hide calls are counted. Two shows give a count of 2; the first hide leaves 1
        // and the overlay stays visible, and the second hide reaches 0 and hides it.
        // SetActive(true) runs on every show, whatever the count.
        Debuger.Log("ShowHideWaiting:" + isshow);
        if (isshow)
        {
            showWaitingCount++;

            if (WaitPanel == null)
            {
                WaitPanel = ResManager.GetGameObj(UIPopPanelType.WaitNet.ToString());
                WaitPanel.AddComponent<WaitNetPanel>();
                WaitPanel.transform.parent = Root;
                WaitPanel.transform.localPosition = Vector3.zero;
                WaitPanel.transform.localScale = Vector3.one;
                // When the overlay is first created, the count is forced to 1, discarding any
                // earlier unmatched hides.
                showWaitingCount = 1;
            }

            WaitPanel.SetActive(true);
        }
        else
        {
            showWaitingCount--;
            if ((showWaitingCount <= 0) && (WaitPanel != null))
            {
                WaitPanel.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// 清除等待窗口
    /// </summary>
    public void ClearWaiting()
    {
        // Forcing the count to 1 and then hiding brings it to 0, so the overlay hides no matter
        // how many requests are outstanding.
        showWaitingCount = 1;
        ShowHideWaiting(false);
    }

    /// <summary>
    /// 名称或昵称，长度验证
    /// </summary>
    /// <param name="Name"></param>
    public static bool CheckName(ref string Name)
    {
        // On success the caller's string is replaced with the trimmed text cut to 14 UTF-16 chars.
        // Returns false for null or empty input, for text that becomes empty after Trim, or for
        // text rejected by unsafeconfig.CheckTextSafe (which also shows a message). For example, "
        // abc\n" becomes "abc" and the method returns true.
        Debuger.Log("CheckName");
        if (string.IsNullOrEmpty(Name)) return false;
        
        Name = Trim(Name);
        
        if (!string.IsNullOrEmpty(Name))
        {
            if (!unsafeconfig.CheckTextSafe(Name))
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("181"));
                return false;
            }

            Name = Name.Substring(0, Mathf.Min(14, Name.Length));
            return true;
        }
        
        return false;
    }

    //去掉前后的空格，换行符等
    public static string Trim(string s)
    {
        // Only the listed characters are stripped from the ends: space, newline, hair space
        // U+200A, zero-width space U+200B and thin space U+2009. Inner newlines are then removed
        // everywhere, and finally markup tags are removed by TrimNameEscColor.
        s = s.Trim(new char[] { ' ', '\n','\u200a','\u200b','\u2009' });
        s = s.Replace("\n", string.Empty);
        s = TrimNameEscColor(s);

        return s;
    }

    /// <summary>
    /// 去掉字符
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string TrimAll(string s)
    {
        // CheckInputPlayerName uses this to test whether anything other than NGUI markup is left
        // in the text.
        return NGUIText.StripSymbols(s);
    }
    
    /// <summary>
    /// Scans for '[' and asks NGUIText.ParseSymbol whether a markup symbol starts there. The colors
    /// list is seeded with white, so a parsed color tag adds a second entry. The span from i to
    /// indexTemp is removed when the symbol added no color (for example "[b]" in "[b]Tom", which
    /// leaves "Tom") or added one with zero alpha. Tags that add a visible color are kept.
    /// </summary>
    public static string TrimNameEscColor(string text)
    {
        if (text != null)
        {
            int i = 0;
            int imax = text.Length;

            while (i < imax)
            {
                char ch = text[i];

                if (ch == '[')
                {
                    int sub = 0;
                    bool bold = false;
                    bool italic = false;
                    bool underline = false;
                    bool strike = false;
                    bool ignoreColor = false;

                    int indexTemp = i;
                    BetterList<Color> colors = new BetterList<Color>();
                    colors.Add(Color.white);
                    
                    if (NGUIText.ParseSymbol(text, ref indexTemp, colors, false, ref sub, ref bold, ref italic, ref underline, ref strike, ref ignoreColor))
                    {
                        if (colors.size<2||colors[1].a==0)
                        {
                            text = text.Remove(i,indexTemp-i);
                            imax = text.Length;
                            // i is not advanced after a removal, so a symbol that now starts at i
                            // is checked too.
                            continue;
                        }
                    }
                }
                ++i;
            }
        }
        return text;
    }

    /// <summary>
    /// 获取字符串图形字符的长度
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static int GetStringCharLength(string s)
    {
        // Chars above 255 count as 2 and all others as 1. For example, "ab中" gives 1 + 1 + 2 = 4.
        // The loop counts UTF-16 code units, so a surrogate pair counts as 4.
        if (string.IsNullOrEmpty(s)) return 0;

        int count = 0;

        foreach (var ch in s)
        {
            if (ch > 255) count += 2;
            else count++;
        }

        return count;
    }
    
    //简单的检查email格式
    public static bool CheckEmail(string email)
    {
        if (email.Contains("@"))
        {
            int aindex = email.IndexOf('@');

            if (aindex > 0 && email.Contains("."))
            {
                int index = email.IndexOf('.', aindex);

                if (index - aindex > 1)
                {
                    return true;
                }
            }

        }

        return false;
    }

    /// <summary>
    /// 检验账号
    /// </summary>
    /// <param name="acc"></param>
    /// <returns></returns>
    public static bool CheckAccount(string acc)
    {
        // Allows ASCII digits (48 to 57), A to Z (65 to 90), a to z (97 to 122), underscore (95),
        // and any code of 255 or more; codes 128 to 254 and other ASCII symbols are rejected. An
        // empty string returns true.
        int code = 0;
        foreach (var c in acc)
        {
            code = c;

            if (!(code > 47 && code < 58 || code > 64 && code < 91 || code > 96 && code < 123 || code == 95 || code >= 255))
            {

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 检验密码
    /// </summary>
    /// <param name="pass"></param>
    /// <returns></returns>
    public static bool CheckPassword(string pass)
    {
        // Allows only ASCII letters and digits; an empty string returns true.
        int code = 0;
        foreach (var c in pass)
        {
            code = c;

            if (!(code > 47 && code < 58 || code > 64 && code < 91 || code > 96 && code < 123))
            {

                return false;
            }
        }

        return true;
    }

    public IEnumerator LoadingNotice(bool force, Action ok = null)
    {
        string version = string.Empty;
        string xml = string.Empty;
        string error = null;

        WWW www;
        if (!force)
        {
            www = new WWW(NoticeVersionUrl);
            yield return www;
            if (www.error == null && !string.IsNullOrEmpty(www.text))
                version = www.text;
            // For example, with "3" stored, a reply of "3" reuses the cache, while a reply of "4",
            // or a failed version fetch that leaves version empty, downloads the XML again.
            if (version.Length == 0 || !version.Equals(PlayerPrefs.GetString("NoticeVersion", string.Empty)))
            {
                www = new WWW(NoticeUrl);
                yield return www;
                if (www.error == null && !string.IsNullOrEmpty(www.text))
                {
                    xml = www.text;
                    // The fetched XML is cached in Base64 under NoticeXml for reuse while the
                    // version stays unchanged. A failed download keeps the previous cache and
                    // version, so the next check fetches again.
                    PlayerPrefs.SetString("NoticeXml", SecretInfo.ToBase64(xml));
                    PlayerPrefs.SetString("NoticeVersion", version);
                }
            }
            else
                xml = SecretInfo.FromBase64(PlayerPrefs.GetString("NoticeXml", string.Empty));
        }
        else
        {
            www = new WWW(NoticeUrl);
            yield return www;
            error = www.error;
            xml = www.text;
        }
        if (error == null && !string.IsNullOrEmpty(xml))
        {
            Config.ConfigObj.NoticeConfig.Parse(xml);
            if (ok != null)
                ok();
        }
    }




    /// <summary>
    /// Resets NoticeLevel and NoticeUrl but keeps NoticeVersionUrl. int.Parse throws if the
    /// NoticeLevel config is not an integer. The query value is the count of local-time
    /// milliseconds since the fixed date parsed in the code.
    /// </summary>
    public void NoticeInit()
    {
        NoticeLevel = 0;
        NoticeUrl = string.Empty;
        if (Config.ConfigObj.GameConfig.Get("NoticeLevel") != null)
        {
            NoticeLevel = int.Parse(Config.ConfigObj.GameConfig.Get("NoticeLevel").Config);
            string now = DateTime.Now.Subtract(DateTime.Parse("1970-1-1")).TotalMilliseconds.ToString();
            if (Config.ConfigObj.GameConfig.Get("NoticeUrl_ANDROID") != null)
            {
                NoticeVersionUrl = Config.ConfigObj.GameConfig.Get("NoticeUrl_ANDROID").Config + "/Version.txt?" + now;
                // Only the Android key is read; if it is missing, NoticeUrl stays empty and
                // CheckNotice skips the download. The notice file name is the current language
                // name plus ".xml".
                NoticeUrl = Config.ConfigObj.GameConfig.Get("NoticeUrl_ANDROID").Config + "/" + LanguageManager.currLanguage + ".xml?" + now;
            }
        }
    }

    /// <summary>
    /// The callback resets both texts and curStep. Text 0 is used only when it is non-empty, this
    /// is not the first game and its MD5 differs from the stored NoticeMd5, which is then saved, so
    /// the same content is shown once. Non-empty text 1 is used every time, and its step overrides
    /// the step set for text 0. The pop-up opens only while GameName is the current panel.
    /// </summary>
    public void CheckNotice()
    {
        if (NoticeLevel > 0 && NoticeUrl.Length > 0)
        {
            StartCoroutine(LoadingNotice(false, delegate()
            {
                string md5 = null;
                NoticText = string.Empty;
                FirstNoticText = string.Empty;
                UIPopMenuNotice.curStep = 0;
                if (Config.ConfigObj.NoticeConfig.GetText(0) != null && Config.ConfigObj.NoticeConfig.GetText(0).Length > 0 && !LocalDataManager.IsFirstGame)
                {
                    md5 = SecretInfo.ToMd5(Config.ConfigObj.NoticeConfig.GetText(0));
                    if (!PlayerPrefs.GetString("NoticeMd5", string.Empty).Equals(md5))
                    {
                        NoticText = Config.ConfigObj.NoticeConfig.GetText(0);
                        NoticText = NoticText.Replace("\\n", "\n");
                        UIPopMenuNotice.curStep = UIPopMenuNotice.EnumNoticType.NoticeType_Update;
                        if (md5 != null)
                            PlayerPrefs.SetString("NoticeMd5", md5);
                    }
                }
                if (Config.ConfigObj.NoticeConfig.GetText(1) != null && Config.ConfigObj.NoticeConfig.GetText(1).Length > 0)
                {
                    FirstNoticText = Config.ConfigObj.NoticeConfig.GetText(1);
                    FirstNoticText = FirstNoticText.Replace("\\n", "\n");
                    UIPopMenuNotice.curStep = UIPopMenuNotice.EnumNoticType.NoticType_Always;
                }
                if (UIPopMenuNotice.curStep > UIPopMenuNotice.EnumNoticType.NoticeType_None && CurUIPanel == UIPanelType.GameName)
                {
                    OpenPopPanel(UIPopPanelType.PopMenuNotice);
                }
            }));
        }
    }


    /// <summary>
    /// Sets the layer on the root and its descendants; GetComponentsInChildren without
    /// includeInactive skips inactive children. A null go returns without doing anything.
    /// </summary>
    public static void ChangeLayer(GameObject go, int Layer)
    {
		if (go == null)
			return;
        Transform[] tsf = go.GetComponentsInChildren<Transform>();
        foreach (Transform t in tsf)
        {
            t.gameObject.layer = Layer;
        }
    }


    /// <summary>
    /// When the sprites can show the count, the first count sprites get the first sprite name, the
    /// rest get the second, and the label is hidden; with alpha set, the rest are dimmed to 0.1215.
    /// Otherwise only sprite 0 is shown, together with the label "x&lt;count&gt;". With 3 sprites,
    /// count 2 fills sprites 0 and 1, while count 5 shows sprite 0 and "x5".
    /// </summary>
    public static void RefreshHeartCount(List<UISprite> heartlist, UILabel countLable, int count, bool alpha = false, int lastcount = 0, GameObject addFx = null, GameObject minFx = null)
    {
        if (heartlist.Count >= count)
        {
            for (int i = 0; i < heartlist.Count; i++)
            {
                heartlist[i].enabled = true;
                heartlist[i].spriteName = (i < count) ? "xue_1" : "xue_2";
                if (alpha)
                    heartlist[i].alpha = (i < count) ? 1f : 0.1215f;
            }
            countLable.enabled = false;
        }
        else
        {
            heartlist[0].spriteName = "xue_1";
            heartlist[0].enabled = true;
            heartlist[0].alpha = 1f;
            for (int i = 1; i < heartlist.Count; i++)
            {
                heartlist[i].enabled = false;
            }
            countLable.enabled = true;
            countLable.text = "x" + count;
        }

        // Effects play only when lastcount is above 0 and both effect objects are given. act
        // scales the label to 1.7 over 0.2 s, then uses Loom to queue the scale back to 1 after
        // 0.3 s.
        if (lastcount > 0 && minFx != null && addFx != null)
        {
            Action act = delegate()
                    {
                        TweenScale.Begin(countLable.gameObject, 0.2f, Vector3.one * 1.7f);
                        Loom.QueueOnMainThread(() =>
                            TweenScale.Begin(countLable.gameObject, 0.2f, Vector3.one),
                            0.3f
                        );
                    };

            if (count < lastcount)
            {
                // With 3 sprites, lastcount 3 places minFx on sprite 2, and lastcount 4 clamps 3
                // to index 2, while lastcount 6 exceeds 3 + 1 and falls back to sprite 0.
                if (lastcount <= (heartlist.Count + 1))
                {
                    minFx.transform.position = heartlist[Mathf.Clamp(lastcount - 1, 0, heartlist.Count - 1)].transform.position;
                }
                else
                {
                    minFx.transform.position = heartlist[0].transform.position;
                }

                minFx.SetActive(true);
                // Hiding is scheduled on the UICenter singleton, so this static helper needs
                // instance to exist.
                instance.StartCoroutine(instance.delayHide(minFx, 0.5f));

                act();
            }
            else if (count > lastcount)
            {
                // The gained heart is at index count - 1; when count exceeds the sprites shown,
                // the effect is placed on sprite 0, the one kept next to the label.
                if (count <= heartlist.Count)
                {
                    addFx.transform.position = heartlist[count - 1].transform.position;
                }
                else
                {
                    addFx.transform.position = heartlist[0].transform.position;
                }
                addFx.SetActive(true);
                instance.StartCoroutine(instance.delayHide(addFx, 0.5f));

                act();
            }
            
        }
    }

    /// <summary>
    /// The null check covers an object destroyed during the wait, since Unity's null comparison is
    /// true for destroyed objects.
    /// </summary>
    private IEnumerator delayHide(GameObject go, float time = 0.5f)
    {
        yield return new WaitForSeconds(time);
        if (go != null)
            go.SetActive(false);
    }

    /// <summary>
    /// 检验是否输入昵称是否符合规范，长度，屏蔽词
    /// </summary>
    /// <param name="playername"></param>
    /// <returns></returns>
    public static bool CheckInputPlayerName(string playername)
    {
        // Unlike CheckName, the caller's string is not changed; the trimmed result, cut to 14
        // chars, is stored in LocalDataManager.PlayerName. Input whose only content is NGUI markup
        // is rejected with a message before the safety check runs.
        playername = UICenter.Trim(playername);
        //长度校验
        if (string.IsNullOrEmpty(UICenter.TrimAll(playername)))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"));
            return false;
        }
        if (!unsafeconfig.CheckTextSafe(playername))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("181"));
            return false;
        }
        playername = playername.Substring(0, Mathf.Min(14, playername.Length));

        LocalDataManager.PlayerName = playername;
        return true;
    }
    public static void ResetShader(GameObject parent)
    {
    }
    /// <summary>
    /// The clone is parented under starParent, reset (world rotation set to zero) and left inactive
    /// for the caller to enable; null is returned if ResManager gives nothing.
    /// </summary>
    public static GameObject LoadFxSatrPrefabs(Transform starParent)
    {
        string resName = "ShellEffect_Star";
        GameObject go = ResManager.GetGameObj(resName);
        if (go != null)
        {
            go.transform.parent = starParent;

            go.transform.localPosition = Vector3.zero;
            go.transform.eulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(false);
        }
        return go;
    }
}

/// <summary>
/// 网络数据中心，存储本地网络数据，防止服务器多次发送
/// 服务器返回的数据使用这里，不要使用UIData
/// </summary>
public class UINetData
{
    #region 数据

    //关系详情
    private usercmd.RetRelationStat _relationStat = null;

    //粉丝列表
    private usercmd.RetFansList _fanList = null;

    //黑名单列表
    private usercmd.RetBlackList _blackList = null;

    //其他玩家详情
    private usercmd.RetDetailInfo _otherPlayerDetailInfo = null;

    //世界关注列表
    private usercmd.RetFollowList _worldFollowList = null;

    //匹配玩家列表
    private usercmd.RetMatchList _matchList = null;

    //旁观者数量
    private usercmd.RetAddWatcher _addWatcher = null;

    private int _maxTop = 0;
    private int _maxEat = 0;
    private ulong _maxWight = 0;

    public int MaxTop { get { return _maxTop; } set { _maxTop = value; } }

    public int EndTop { get; set; }

    public int MaxEat { get { return _maxEat; } set { _maxEat = value; } }

    public ulong MaxWight { get { return _maxWight; } set { _maxWight = value; } }

    public usercmd.RetAddWatcher AddWatcher { get { return _addWatcher; } set { _addWatcher = value; } }

    public usercmd.RetMatchList MatchList { get { return _matchList; } set { _matchList = value; } }

    public usercmd.RetFollowList WorldFollowList { get { return _worldFollowList; } set { _worldFollowList = value; } }

    public usercmd.RetDetailInfo OtherPlayerDetailInfo { get { return _otherPlayerDetailInfo; } set { _otherPlayerDetailInfo = value; } }

    private usercmd.RetDetailInfo mSelfPlayerDetailInfo;
    /// <summary>
    /// Every assignment, including null or the same object, invokes OnSelfPlayerDetailInfoRefresh
    /// with the new value.
    /// </summary>
    public usercmd.RetDetailInfo SelfPlayerDetailInfo
    {
        get
        {
            return mSelfPlayerDetailInfo;
        }
        set
        {
            mSelfPlayerDetailInfo = value;
            if (OnSelfPlayerDetailInfoRefresh != null)
            {
                OnSelfPlayerDetailInfoRefresh(value);
            }
        }
    }
    public Action<usercmd.RetDetailInfo> OnSelfPlayerDetailInfoRefresh;

    #region 没用到的数据

    //检查关注列表
    private usercmd.RetCheckFollows _retCheckFollows;

    //排行榜
    private usercmd.RetEatNumRankList _eatNumList;
    private usercmd.RetFansNumRankList _fanNumList;
    private usercmd.RetStarsNumRankList _starNumList;


    #endregion

    #endregion

    #region 外部函数

    /// <summary>
    /// The private constructor forces all access through Instance, which creates the object on
    /// first use.
    /// </summary>
    private UINetData() { }

    private static UINetData _netData = null;

    /// <summary>
    /// Only AddWatcher is reset; all other stored replies are kept.
    /// </summary>
    public void Clear()
    {
        AddWatcher = null;
    }

    #endregion

    #region 列表排序

    public static UINetData Instance
    {
        get
        {
            if (_netData == null)
                _netData = new UINetData();

            return _netData;
        }
    }

    private bool Compare(usercmd.RetFansList.FanUser one, usercmd.RetFansList.FanUser two)
    {
        return one.State > two.State;
    }

    private bool Compare(usercmd.RetBlackList.BlackUser one, usercmd.RetBlackList.BlackUser two)
    {
        return one.State > two.State;
    }

    #endregion

    #region 数据赋值与获取

    public usercmd.RetRelationStat RelationStat { get { return _relationStat; } set { _relationStat = value; } }

    public usercmd.RetFansList FanList { get { return _fanList; } set { _fanList = value; } }

    /// <summary>
    /// 黑名单，最高消灭玩家排序
    /// </summary>
    public usercmd.RetBlackList BlackList
    {
        get { return _blackList; }
        // Assigning sorts the received players list in place by BeEatNum, highest first (for
        // example 2, 7, 5 becomes 7, 5, 2). Changes made to the list after assignment are not
        // sorted again.
        set
        {
            _blackList = value;
            if (_blackList != null)
                _blackList.players.Sort((a, b) => b.BeEatNum.CompareTo(a.BeEatNum));
        }
    }

    public usercmd.RetCheckFollows CheckFollows { get { return _retCheckFollows; } set { _retCheckFollows = value; } }

    public usercmd.RetEatNumRankList EatNumList { get { return _eatNumList; } set { _eatNumList = value; } }

    public usercmd.RetFansNumRankList FanNumList { get { return _fanNumList; } set { _fanNumList = value; } }

    public usercmd.RetStarsNumRankList StarNumList { get { return _starNumList; } set { _starNumList = value; } }

    public usercmd.RetGLevelRankList LevelRankList { get; set; }

    public usercmd.RetHonorList Honor { get; set; }

    public usercmd.RetHonorList OtherHonor { get; set; }

    public usercmd.RetGiftList Gift { get; set; }

    public usercmd.RetGiftList OtherGift { get; set; }

    public int TicketCount { get; set; }

    public int BBtCount { get; set; }

    public usercmd.RetEndQRoom FlashResult { get; set; }

    public usercmd.RetLoveList LoveList { get; set; }

    #endregion

}
/// <summary>
/// Shows one dot per page by cloning the Prototype child under the Root child and enabling the "fg"
/// sprite of the selected dot.
/// </summary>
public class UIPageIndicator : MonoBehaviour
{
    public Transform m_transRoot;

    public Transform m_transPrototype;

    public UISprite m_currentFG;

    /// <summary>
    /// Both children are looked up by name, so the prefab must contain children named "Root" and
    /// "Prototype", and each cloned dot needs an "fg" child.
    /// </summary>
    void Awake()
    {
        m_transRoot = transform.Find("Root");
        m_transPrototype = transform.Find("Prototype");
    }

    /// <summary>
    /// 页面个数，当前页面
    /// </summary>
    /// <param name="page_count"></param>
    /// <param name="page_index"></param>
    public void Initialize(int page_count, int page_index)
    {
        // Unity's Destroy only takes effect at the end of the frame, so the old dots are also
        // detached from the root at once and a Set call in the same frame sees only the new dots.
        for (int i = 0; i < m_transRoot.childCount; i++)
        {
            Destroy(m_transRoot.GetChild(i).gameObject);
        }
        m_transRoot.DetachChildren();

        // Dots are spaced 30 units apart and centered on the root. For 3 pages the start is -30,
        // so the dots sit at -30, 0 and 30; for 4 pages they sit at -45, -15, 15 and 45.
        Vector3 pos = new Vector3(-(page_count - 1) * 30 * 0.5f, 0, 0);
        for (int i = 0; i < page_count; i++)
        {
            GameObject go = Instantiate(m_transPrototype.gameObject) as GameObject;
            Transform dot = go.transform;
            dot.parent = m_transRoot;
            dot.localPosition = pos + Vector3.right * i * 30f;
            dot.localRotation = Quaternion.identity;
            dot.localScale = Vector3.one;
            dot.gameObject.SetActive(true);
            // Every new dot starts unhighlighted; the Set call below enables exactly one.
            dot.FindChild("fg").GetComponent<UISprite>().enabled = false;
        }
        Set(page_index);
    }

    /// <summary>
    /// Returns when there are no dots. Otherwise it turns off the previous highlight and clamps the
    /// index to the existing dots; for example, index 7 with 3 dots highlights dot 2, and -1
    /// highlights dot 0.
    /// </summary>
    public void Set(int page_index)
    {
        int count = m_transRoot.childCount;
        if (count <= 0) return;

        if (m_currentFG!=null)
        {
            m_currentFG.enabled = false;
        }

        page_index = Mathf.Clamp(page_index, 0, count - 1);
        Transform child = m_transRoot.GetChild(page_index);
        UISprite fg = child.FindChild("fg").GetComponent<UISprite>();
        fg.enabled = true;

        m_currentFG = fg;
    }
}
