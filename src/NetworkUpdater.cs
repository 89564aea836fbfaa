using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityNetwork;

using System.IO;
using System.Text;
using System.Net;

public class NetworkUpdater : MonoBehaviour
{

    /// <summary>
    /// Frame time in seconds that LostCheck has built up since its last wall-clock comparison; it
    /// is reset to 0 each time it passes 1.
    /// </summary>
    public static float curLostCheckTime = 0f;
    /// <summary>
    /// When false, LostCheck returns at once and cutTime stops moving, so after re-enabling, the
    /// first comparison measures the whole disabled span; two minutes off would then trigger
    /// OnLostConnect.
    /// </summary>
    public static bool ShowLostCheck = true;
    /// <summary>
    /// Set in Awake; the static message handlers reach instance state such as curModel, DoInviteOK
    /// and coroutines through it.
    /// </summary>
    public static NetworkUpdater instance { get; private set; }
    /// <summary>
    /// Stored by ReqDoInvite and run once, then cleared, by OnRetDoInvite, but only when the
    /// reply's RetCode is 0; a failed reply leaves it in place until the next ReqDoInvite
    /// overwrites it.
    /// </summary>
    public Action DoInviteOK;
    /// <summary>
    /// Stored by ReqChangeName and run once, then cleared, by OnRetChangeName on RetCode 0.
    /// </summary>
    public static Action ChangeNameOK;
    /// <summary>
    /// Moment the team server opens. It starts at class load, so isTeamSeverOpen is true until
    /// OnCheckTeamSeverOpenTime moves it forward by the server's OpenTime seconds.
    /// </summary>
    static System.DateTime OpenTime = DateTime.Now;
    /// <summary>
    /// One-shot callback kept by CheckTeamSeverOpenTime and cleared after OnCheckTeamSeverOpenTime
    /// runs it.
    /// </summary>
    static Action OnTeamSeverTime = null;
    /// <summary>
    /// Time.time up to which IFNeedReLoginTeamRoom is true; team login sets it to the login time
    /// plus the server's RemTime.
    /// </summary>
    public static float LeftLastRoomTime = 0f;
    /// <summary>
    /// Time.time of the last accepted HttpReqLogo call; another call within 1.7 s of it is dropped.
    /// Because it starts at 0, calls in the first 1.7 s of game time are dropped too.
    /// </summary>
    float HttpReqLogoTime = 0f;
    /// <summary>
    /// Room socket host and port; OnLoginOK overwrites both from the login reply's Address before
    /// connecting.
    /// </summary>
    public string ServerIP = "127.0.0.1";
    public int ServerPort = 8080;
    /// <summary>
    /// Key from the login reply's Key field, later sent by MsgLogin to the room socket.
    /// </summary>
    public string LoginKey = string.Empty;
    public string PlayerName = string.Empty;
    public string Account = string.Empty;
    public string Password = string.Empty;
    /// <summary>
    /// Account and password last sent by HttpReqLogo (the password possibly MD5-hashed there);
    /// ErrCodeTips case 5 prefills the account into the change-account panel.
    /// </summary>
    public static string LogoAccount = string.Empty;
    public static string LogoPassword = string.Empty;
    private string curPlayerName;
    /// <summary>
    /// Login mode of the current attempt: Login uses 0, LoginWithFriend 1, LoginWatchFriend 2,
    /// LoginFlash 5, and OnRetStartGame sets 4. OnMsgLoginResult reads it to pick the room type and
    /// to decide whether to store the returned ID.
    /// </summary>
    private int curModel;
    /// <summary>
    /// Device id captured by RequestLogin; it goes into both the dev field and the sign, so both
    /// must use the same value.
    /// </summary>
    private string curDev;
    /// <summary>
    /// Random tag of the newest login request; HttpRequestLogining closes and ignores any response
    /// whose own key no longer matches it.
    /// </summary>
    private int curLoginKey;
    /// <summary>
    /// Full URL of the last login request, resent by the connection-failure action in OnLoginOK.
    /// </summary>
    private string curLoginUrl = string.Empty;
    /// <summary>
    /// Wall-clock time of the last LostCheck comparison; Awake seeds it.
    /// </summary>
    public static System.DateTime cutTime;
    /// <summary>
    /// Base address for the login, msg, authcode and passwd endpoints; RefreshSeverUrl can replace
    /// it.
    /// </summary>
    public static string LoginServer = Driver.SERVER_URL;
    /// <summary>
    /// Replaces the login, download and upload bases from one config entry, so the URL properties
    /// below pick up the new values on their next read.
    /// </summary>
    public static void RefreshSeverUrl(string key)
    {
        LoginServer = Config.ConfigObj.ServerConfig.Get()[key].login;
        mDownloadURL = Config.ConfigObj.ServerConfig.Get()[key].download;
        mUploadURL = Config.ConfigObj.ServerConfig.Get()[key].upload;
    }


    /// <summary>
    /// Endpoint URLs are rebuilt on every read from LoginServer; for a base B they read B/login,
    /// B/msg, B/authcode and B/passwd.
    /// </summary>
    public static string LoginURL { get { return LoginServer + "/login"; } }
    public static string HttpMsgURL { get { return LoginServer + "/msg"; } }
    public static string HttpAuthcodeURL { get { return LoginServer + "/authcode"; } }
    public static string HttpPasswdURL { get { return LoginServer + "/passwd"; } }
    /// <summary>
    /// Appends /echo to whatever base it is given.
    /// </summary>
    public static string GetCheckDelayURL(string url)
    {
        return url + "/echo";
    }

    /// <summary>
    /// Empty until RefreshSeverUrl runs, so before that UploadTextureURL reads just
    /// "/upload?type=gallery".
    /// </summary>
    static string mUploadURL = string.Empty;
    public static string UploadTextureURL { get { return mUploadURL + "/upload?type=gallery"; } }
    public static string UploadAudioURL { get { return mUploadURL + "/upload?type=audience"; } }
    /// <summary>
    /// Also empty until RefreshSeverUrl runs; DownloadURL returns it unchanged.
    /// </summary>
    static string mDownloadURL = string.Empty;
    public static string DownloadURL { get { return mDownloadURL; } }

    static readonly string DefaultUserAgent = "Mozilla/5.0 (iPhone; CPU iPhone OS 5_0 like Mac OS X) AppleWebKit/534.46 (KHTML, like Gecko) Version/5.1 Mobile/9A5313e Safari/7534.48.3";

    /// <summary>
    /// Time.time of the last login retry; starting at -100 lets the very first retry pass the 1.1 s
    /// spacing check.
    /// </summary>
    float lastRequestTime = -100f;
    /// <summary>
    /// Retries left for the current login request. Each watchdog check decrements it, and only a
    /// 200 response resets it to 3.
    /// </summary>
    private int CheckCount = 3;
    /// <summary>
    /// Publishes the instance and seeds cutTime before any Update, so the first LostCheck measures
    /// from here; Loom is initialized before Start registers anything.
    /// </summary>
    void Awake()
    {
        instance = this;
        cutTime = DateTime.Now;
        Loom.Initialize();
    }
    /// <summary>
    /// Loads the saved name and password, then registers the handlers for both sockets.
    /// </summary>
    void Start()
    {
        PlayerName = LocalDataManager.PlayerName;
        Password = LocalDataManager.PlayerPassword;
        
        NetManagerInit();
        NetManagerTeamInit();
    }
    /// <summary>
    /// Ties the waiting overlay to the HTTP load-start and load-over hooks of the main NetManager.
    /// </summary>
    public void OnLoginGameOk()
    {
        NetManager.instance.OnHttpMsgLoadStart = () =>
        {
            UICenter.instance.ShowHideWaiting(true);
        };
        NetManager.instance.OnHttpMsgLoadOver = () =>
        {
            UICenter.instance.ShowHideWaiting(false);
        };
    }
    /// <summary>
    /// Coroutine that connects a NetManager and runs LoginAC once connected, then acts as a
    /// watchdog: if the connection has not reached logged-in state after a further wait, it retries
    /// itself or calls FailAC.
    /// </summary>
    IEnumerator CheckConnectedNet(NetManager net, string ip, int port, Action LoginAC, Action FailAC = null, int times = 5, bool showWaiting = true)
    {
        Debuger.Log("CheckConnectedNet:" + Time.realtimeSinceStartup);
        // Starts from a disconnected state; the end-of-frame yield separates the disconnect from
        // the new Connect call.
        net.Disconnect(true);
        yield return new WaitForEndOfFrame();
        if (net.Connect(ip, port))
        {
            if (showWaiting)
            {
                UICenter.instance.ShowHideWaiting(true);
            }
            // Polls for about 4 s of frame time. On the first connected frame it waits one more
            // frame, runs LoginAC and hides the overlay. If Connect returns false, this loop is
            // skipped but the check below still runs.
            float time = 4f;
            while (time > 0)
            {
                yield return new WaitForEndOfFrame();
                if (net.isConnected)
                {
                    Debuger.Log("Connect Server OK");
                    yield return new WaitForEndOfFrame();
                    LoginAC();
                    if (showWaiting)
                    {
                        UICenter.instance.ShowHideWaiting(false);
                    }
                    UICenter.instance.ClearWaiting();
                    break;
                }
                time -= Time.deltaTime;
            }
        }
        // Whether or not the socket connected, waits another 4 s of scaled time and then judges
        // success only by isConnectedLoginOK. With the default times of 5 and no FailAC, this
        // allows five attempts: each failure decrements times, and the attempt started with 1
        // reaches 0 and stops.
        yield return new WaitForSeconds(4f);
        if (!net.isConnectedLoginOK)
        {
            times--;
            if (times > 0)
            {
                // StopAllCoroutines also ends every other coroutine on this component, such as
                // login retries; the new attempt is started after it. When FailAC is set, it runs
                // instead of a retry, and only while times is still above 0 after the decrement.
                StopAllCoroutines();
                if (FailAC == null)
                {
                    StartCoroutine(CheckConnectedNet(net, ip, port, LoginAC, null, times, showWaiting));
                }
                else {
                    FailAC();
                }
            }
        }
    }

    /// <summary>
    /// The public login entry points differ only in the model code, friend id and ticket count they
    /// pass to RequestLogin.
    /// </summary>
    public void Login(string playername)
    {
        Debuger.Log("-------------------LoginRoom");
        RequestLogin(playername, 0, 0);
    }
    public void LoginWithFriend(ulong oid)
    {
        Debuger.Log("---------------LoginWithFriendRoom");
        RequestLogin(LocalDataManager.PlayerName, 1, oid);
    }
    public void LoginWatchFriend(ulong oid)
    {
        Debuger.Log("---------------------LoginWatchFriendRoom");
        RequestLogin(LocalDataManager.PlayerName, 2, oid);
    }
    public void LoginFlash(int tickets)
    {
        RequestLogin(LocalDataManager.PlayerName, 5, 0, tickets);
    }

    /// <summary>
    /// Builds the signed login URL and starts the keyed HTTP request, whose reply goes to
    /// OnLoginOK.
    /// </summary>
    void RequestLogin(string playername, int model, ulong oid, int tickets = 0)
    {
        // With no stored account, it first gets one through HttpReqLogo and re-enters itself from
        // the callback once err is null. If HttpReqLogo drops the call under its 1.7 s throttle,
        // the callback never runs and no login is sent.
        if (LocalDataManager.PlayerAccount == string.Empty)
        {
            Action<usercmd.RetLoginMsg, usercmd.RetErrorMsg> OnDataOK = (login, err) =>
            {
                PlayerHandle.Instance.OnRecordIDAndAccount(login, err);
                if (err == null)
                {
                    RequestLogin(playername, model, oid, tickets);
                }
            };
            instance.HttpReqLogo(OnDataOK);
            return;
        }
        curPlayerName = playername;
        Debuger.Log(":::::::::PlayerName:::::::::" + curPlayerName);
        curModel = model;
        curDev = GetDeviceInfo();
        Debuger.Log("------------------url------------------" + LoginURL);
        // Text fields are URI-escaped before being added; model and oid are added as numbers.
        MForm mForm = new MForm(LoginURL);
        mForm.AddField("a", Uri.EscapeDataString(LocalDataManager.PlayerAccount));
        mForm.AddField("p", Uri.EscapeDataString(LocalDataManager.PlayerPassword));
        mForm.AddField("u", Uri.EscapeDataString(curPlayerName));
        mForm.AddField("ver", Driver.VERSION);
        Debuger.Log("dev:" + curDev);
        mForm.AddField("dev", Uri.EscapeDataString(curDev));
        mForm.AddField("device", Uri.EscapeDataString(platform.platformString));
        mForm.AddField("model", curModel);
        mForm.AddField("oid", oid);
        // Only the ticket mode (5) carries a ticket count.
        if (model == 5)
        {
            mForm.AddField("ticket", tickets);
        }
        // The sign is an MD5 over account, version, device id, escaped platform string and a key
        // from GameData, in that order. The escaped platform string is the same value sent in the
        // device field.
        string sign = SecretInfo.ToMd5(LocalDataManager.PlayerAccount + Driver.VERSION + curDev + Uri.EscapeDataString(platform.platformString) + GameData.HttpLoginSecretKey);
        mForm.AddField("sign", sign);
        // Cancels retries and watchdogs left from an earlier attempt, then tags this one with a
        // fresh random key from 0 to 99998.
        StopAllCoroutines();
        curLoginKey = UnityEngine.Random.Range(0, 99999);
        HttpRequestLogining(mForm.ToUString(), OnLoginOK, curLoginKey);
    }
    /// <summary>
    /// Synchronous GET with its own new cookie container; a null or empty url throws
    /// ArgumentNullException. GetResponse blocks the calling thread and throws WebException on
    /// network failure or error status, so HttpRequestLogining calls it inside Loom.RunAsync.
    /// </summary>
    public static System.Net.HttpWebResponse CreateGetHttpResponse(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            throw new System.ArgumentNullException("url");
        }
        HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
        req.CookieContainer = new CookieContainer();
        return req.GetResponse() as HttpWebResponse;
    }
    /// <summary>
    /// Watchdog started with each login request. After 1.2 s, unless a reply has stopped it, it
    /// retries under a new key while CheckCount allows and at least 1.1 s has passed since the last
    /// retry. With CheckCount at 3, retries happen at 3, 2 and 1; the check at 0 fails and leaves
    /// it at -1.
    /// </summary>
    IEnumerator CheckHttpRequestLogining(string url, Action<string> onOk, int key = 0)
    {
        yield return new WaitForSeconds(1.2f);
        if (CheckCount-- > 0 && Time.time - lastRequestTime > 1.1f)
        {
            lastRequestTime = Time.time;
            Debuger.Log("重连中..." + CheckCount);
            // The new key makes any late reply to the previous request be closed unused.
            curLoginKey = UnityEngine.Random.Range(0, 99999);
            HttpRequestLogining(url, onOk, curLoginKey);
        }
    }

    /// <summary>
    /// Runs one login request on a background task and delivers the body to onOk on the main
    /// thread; key is the curLoginKey value at the time of the call.
    /// </summary>
    void HttpRequestLogining(string url, Action<string> onOk, int key = 0)
    {
        // Logs only the part before '?', so the query with account fields stays out of the log.
        Debuger.Log(url.Split('?')[0]);
        curLoginUrl = url;
        UICenter.instance.ShowHideWaiting(true);
        // The watchdog starts before the blocking fetch, so it can retry even if this request
        // never returns.
        StartCoroutine(CheckHttpRequestLogining(url, onOk));
        // Only the blocking request runs on the Loom task; all UI and coroutine work is queued
        // back through Loom.QueueOnMainThread.
        Loom.RunAsync(() =>
        {
            HttpWebResponse resp;
            try
            {
                resp = CreateGetHttpResponse(url);
            }
            catch (WebException e)
            {
                // An error status comes with the exception; without a response the server was not
                // reached, and only this try's waiting overlay is taken down.
                resp = e.Response as HttpWebResponse;
                if (resp == null)
                {
                    Loom.QueueOnMainThread(() => UICenter.instance.ShowHideWaiting(false));
                    return;
                }
            }
            // A reply carrying an older key belongs to a superseded attempt; it is closed without
            // touching the overlay, CheckCount or onOk.
            if (curLoginKey != key)
            {
                resp.Close();
                return;
            }

            // On the main thread it hides the overlay and stops the watchdog. A 200 response
            // resets CheckCount and hands the UTF-8 body to onOk; any other status only shows the
            // status code in a popup.
            Loom.QueueOnMainThread(() =>
            {
                UICenter.instance.ShowHideWaiting(false);
                StopAllCoroutines();
                Debuger.Log("HttpRequestLogining:" + resp.StatusCode);
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    CheckCount = 3;
                    Stream stream = resp.GetResponseStream();
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    if (onOk != null)
                    {
                        onOk(reader.ReadToEnd());
                    }
                }
                else
                {
                    PopMessageUIItem.Show("StatusCode：" + resp.StatusCode.ToString(), PopMessageUIItem.PopType.Success, false);
                }
                resp.Close();
            });
        });
    }

    /// <summary>
    /// Reads the login reply JSON, and its Err value selects the path; a null text returns without
    /// action.
    /// </summary>
    void OnLoginOK(string text)
    {
        if (text == null)
        {
            return;
        }



        Debuger.Log("------Http-----");
        var json = LitJson.JsonMapper.ToObject(text);
        // Err is read via ToString and int.Parse, so the reply must carry a numeric Err field.
        int err = int.Parse(json["Err"].ToString());

        switch (err)
        {
            case 0:
                {
                    // Success: the name becomes the confirmed player name, and Address and Key
                    // come from the reply.
                    PlayerName = curPlayerName;
                    ServerIP = json["Address"].ToString();
                    LoginKey = json["Key"].ToString();
                    Debuger.Log("LoginKey received");
                    // Address must be host:port: "name:9000" gives ServerIP "name" and ServerPort
                    // 9000. Without a colon, the method returns before connecting and leaves
                    // ServerIP holding the raw address.
                    if (ServerIP.Contains(":"))
                    {
                        ServerPort = int.Parse(ServerIP.Split(':')[1]);
                        ServerIP = ServerIP.Split(':')[0];
                    }
                    else
                    {
                        return;
                    }
                    // Only a friend-room login (model 1) reports the join to PlayerManager here.
                    switch (curModel)
                    {
                        case 1:
                            PlayerManager.instance.JoinFriendGameOK();
                            break;
                        default:
                            break;
                    }
                    // The friend list is fetched only when an HTTP cookie exists and the login is
                    // not a ticket login.
                    if (UnityNetwork.HttpClient.HaveCookie && curModel != 5)
                    {
                        PlayerManager.instance.HttpGetFriendList();
                    }
                    Debuger.Log(string.Format("RoomIP: {0}:{1}", ServerIP, ServerPort));

                    OnLoginSendMessage(curDev);
                    OnRegisterSendMessage(curDev);

                    // Connects the room socket and sends MsgLogin with the returned key. If the
                    // watchdog finds no logged-in state, the failure action resends the stored
                    // login URL under a new key, so the whole HTTP login repeats and lands here
                    // again.
                    StartCoroutine(CheckConnectedNet(NetManager.instance, ServerIP, ServerPort, () =>
                    {
                        MsgLogin(PlayerName, LoginKey, PlayerManager.IsNew);

                    }, () =>
                    {
                        curLoginKey = UnityEngine.Random.Range(0, 99999);
                        HttpRequestLogining(curLoginUrl, OnLoginOK, curLoginKey);
                    }));
                    break;
                }

            // Err 26 with a RoomId asks to rejoin that team room through the team socket; without
            // RoomId nothing happens. Because it is handled here, code 26 from this path never
            // reaches ErrCodeTips.
            case 26://重连信息
                {
                    if (text.Contains("RoomId"))
                    {
                        uint rid = uint.Parse(json["RoomId"].ToString());
                        ReqJoinTeamGame(rid);
                    }
                    break;
                }
            // Any other code is shown through ErrCodeTips.
            default:
                ErrCodeTips(uint.Parse(json["Err"].ToString()));
                break;
        }
    }

    /// <summary>
    /// Maps a server error code to a popup using LanguageManager text keys. Each call first clears
    /// waiting overlays, even for code 0, which does nothing else. msg supplies Params for the
    /// codes whose text takes a number; callers that pass only the code get the fallback text or 0.
    /// </summary>
    public static void ErrCodeTips(uint err, usercmd.RetErrorMsg msg = null)
    {
        UICenter.instance.ClearWaiting();
        switch (err)
        {
            case 0:
                break;
            case 1:
                Debuger.Log("名字非法");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success, false);
                break;
            case 2:
                Debuger.Log("版本号错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("247"), PopMessageUIItem.PopType.Success, false);
                break;
            case 3:
                Debuger.Log("未找到房间");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("248"), PopMessageUIItem.PopType.Success, false);
                break;
            case 4:
                Debuger.Log("数据库错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("249"), PopMessageUIItem.PopType.Success, false);
                break;
            case 5:
                Debuger.Log("密码错误");
                // Wrong password: a positive Params picks the text that includes that number,
                // otherwise the plain text is used.
                if (msg != null && msg.Params > 0)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1676", msg.Params), PopMessageUIItem.PopType.Success, false);
                }
                else
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("271"), PopMessageUIItem.PopType.Success, false);
                }
                // Unless the change-name panel is already showing, opens it in change-account
                // mode, forced and prefilled with LogoAccount from the last HttpReqLogo.
                if (UICenter.instance.CurUIPopPanel != UIPopPanelType.ChangeName)
                {
                    ChangeNamePopPanel.ForceOpen = true;
                    ChangeNamePopPanel.InputNameString = LogoAccount;
                    ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
                }
                break;
            case 6:
                Debuger.Log("参数错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("250"), PopMessageUIItem.PopType.Success, false);
                break;
            case 7:
                Debuger.Log("session错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("251"), PopMessageUIItem.PopType.Success, false);
                // Besides the popup, starts a fresh HttpReqLogo whose result goes to
                // OnRecordIDAndAccount; the 1.7 s throttle can drop it.
                instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
                break;
            case 8:
                Debuger.Log("解码错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("252"), PopMessageUIItem.PopType.Success, false);
                break;
            case 9:
                Debuger.Log("未知指令");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("267"), PopMessageUIItem.PopType.Success, false);
                break;
            case 10:
                Debuger.Log("账号名已存在");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("258"), PopMessageUIItem.PopType.Success, false);
                break;
            case 11:
                Debuger.Log("账号不存在");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("253"), PopMessageUIItem.PopType.Success, false);
                break;
            case 12:
                Debuger.Log("玩家离线");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("254"), PopMessageUIItem.PopType.Success, false);
                break;
            case 13:
                Debuger.Log("目标房间已满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("268"), PopMessageUIItem.PopType.Success, false);
                // Only while the ready-game panel is showing does this code also stop this
                // component's coroutines, drop the room socket and return to the name panel.
                if (UICenter.instance.CurUIPanel == UIPanelType.ReadyGame)
                {
                    instance.StopAllCoroutines();
                    NetManager.instance.Disconnect();
                    UICenter.instance.ChangePanel(UIPanelType.GameName);
                }
                break;
            case 14:
                Debuger.Log("玩家不在游戏");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("269"), PopMessageUIItem.PopType.Success, false);
                break;
            case 15:
                Debuger.Log("关注人数满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("270"), PopMessageUIItem.PopType.Success, false);
                break;
            case 16:
                Debuger.Log("不能关注自己");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("272"), PopMessageUIItem.PopType.Success, false);
                break;
            case 17:
                Debuger.Log("验证失败");
                // Codes 17 and 18 share text 241, the same text the default case prints.
                PopMessageUIItem.Show(LanguageManager.GetLanguage("241"), PopMessageUIItem.PopType.Success, false);
                break;
            case 18:
                Debuger.Log("操作太快");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("241"), PopMessageUIItem.PopType.Success, false);
                break;
            case 19:
                Debuger.Log("邮箱已绑定");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("290"), PopMessageUIItem.PopType.Success, false);
                break;
            case 20:
                Debuger.Log("邮箱不合法");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("289"), PopMessageUIItem.PopType.Success, false);
                break;
            case 21:
                Debuger.Log("其它地方登录");
                // Code 21 shows no popup here; OnLoginOther handles it.
                OnLoginOther();
                break;
            case 22:
                Debuger.Log("彩豆不足");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("702"), PopMessageUIItem.PopType.Success, false);
                break;
            case 23:
                Debuger.Log("麦上有人");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("703"), PopMessageUIItem.PopType.Success, false);
                break;
            case 24:
                Debuger.Log("语音服务器出错");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("705"), PopMessageUIItem.PopType.Success, false);
                break;
            case 25:
                Debuger.Log("未找到组队服务器");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("716"), PopMessageUIItem.PopType.Success, false);
                break;
            case 26:
                Debuger.Log("组队模式暂不能加入");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("721"), PopMessageUIItem.PopType.Success, false);
                break;
            case 27:
                Debuger.Log("已在组队游戏中");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("722"), PopMessageUIItem.PopType.Success, false);
                break;
            case 28:
                Debuger.Log("队伍已满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("723"), PopMessageUIItem.PopType.Success, false);
                break;
            case 29:
                Debuger.Log("组队邀请失效");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("724"), PopMessageUIItem.PopType.Success, false);
                break;
            case 30:
                Debuger.Log("只有队长才能点开始游戏");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("725"), PopMessageUIItem.PopType.Success, false);
                break;
            case 31:
                Debuger.Log("不在组队状态");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1615"), PopMessageUIItem.PopType.Success, false);
                break;
            case 32:
                Debuger.Log("未找到目标房间");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1616"), PopMessageUIItem.PopType.Success, false);
                break;
            case 33:
                Debuger.Log("未找到目标队伍");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1617"), PopMessageUIItem.PopType.Success, false);
                break;
            case 34:
                Debuger.Log("未购买物品");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1618"), PopMessageUIItem.PopType.Success, false);
                break;
            case 35:
                Debuger.Log("验证码错误");
                if (msg != null && msg.Params > 0)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1677", msg.Params), PopMessageUIItem.PopType.Success, false);
                }
                else
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success, false);
                }
                break;
            case 36:
                Debuger.Log("短信服务器出错");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1620"), PopMessageUIItem.PopType.Success, false);
                break;
            case 37:
                Debuger.Log("未绑定手机");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1627"), PopMessageUIItem.PopType.Success, false);
                break;
            case 38:
                Debuger.Log("手机号错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1628"), PopMessageUIItem.PopType.Success, false);
                break;
            case 39:
                Debuger.Log("已经别人加过了");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1629"), PopMessageUIItem.PopType.Success, false);
                break;
            case 40:
                Debuger.Log("游戏次数不够");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1630"), PopMessageUIItem.PopType.Success, false);
                break;
            case 41:
                Debuger.Log("手机号已被绑定");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1631"), PopMessageUIItem.PopType.Success, false);
                break;
            case 42:
                Debuger.Log("不能找回自己");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1632"), PopMessageUIItem.PopType.Success, false);
                break;
            case 43:
                Debuger.Log("今日短信次数已用完");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1673"), PopMessageUIItem.PopType.Success, false);
                break;
            case 44:
                Debuger.Log("错误已超过最大限制");
                // Params is cast to int and formatted as a time by QQMath.GetDefualtTime; without
                // msg it formats 0.
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1674", QQMath.GetDefualtTime(msg != null ? (int)msg.Params : 0)), PopMessageUIItem.PopType.Success, false);
                break;
            case 45:
                Debuger.Log("配件不足");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1702"), PopMessageUIItem.PopType.Success, false);
                break;
            case 46:
                Debuger.Log("闪电战房间不能观战");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1703"), PopMessageUIItem.PopType.Success, false);
                break;
            case 47:
                Debuger.Log("门票不足");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1700"), PopMessageUIItem.PopType.Success, false);
                break;
            case 48:
                Debuger.Log("生命数不足");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1704"), PopMessageUIItem.PopType.Success, false);
                break;
            case 49:
                Debuger.Log("棒棒糖不足");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("769"), PopMessageUIItem.PopType.Success, false);
                break;
            case 50:
                Debuger.Log("购买次数已用完");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1717"), PopMessageUIItem.PopType.Success, false);
                break;
            case 51:
                Debuger.Log("材料不足");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1736"), PopMessageUIItem.PopType.Success, false);
                break;
            case 52:
                Debuger.Log("闪电战房间不能加入");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1738"), PopMessageUIItem.PopType.Success, false);
                break;
            case 53:
                Debuger.Log("账号被封");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1740"), PopMessageUIItem.PopType.Success, false);
                break;
            case 54:
                Debuger.Log("等级不够");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1837"), PopMessageUIItem.PopType.Success, false);
                break;
            case 55:
                Debuger.Log("闪电战暂不能加入");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1747"), PopMessageUIItem.PopType.Success, false);
                break;
            case 56:
                Debuger.Log("今日使用次数已用完");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1765"), PopMessageUIItem.PopType.Success, false);
                break;
            case 57:
                Debuger.Log("文件太大");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1780"), PopMessageUIItem.PopType.Success, false);
                break;
            case 58:
                Debuger.Log("文件上传失败");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1781"), PopMessageUIItem.PopType.Success, false);
                break;
            case 59:
                Debuger.Log("已经点赞");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1782"), PopMessageUIItem.PopType.Success, false);
                break;
            case 60:
                Debuger.Log("没有点赞");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1783"), PopMessageUIItem.PopType.Success, false);
                break;
            case 61:
                Debuger.Log("语音已经听过");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1784"), PopMessageUIItem.PopType.Success, false);
                break;
            case 62:
                Debuger.Log("照片太多");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1785"), PopMessageUIItem.PopType.Success, false);
                break;
            case 63:
                Debuger.Log("留言间隔太短");
                // Params goes straight into the text, or 0 without msg.
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1786", msg != null ? msg.Params : 0), PopMessageUIItem.PopType.Success, false);
                break;
            case 64:
                Debuger.Log("不能给自己点赞");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1787"), PopMessageUIItem.PopType.Success, false);
                break;
            case 65:
                Debuger.Log("不能喜欢自己");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1788"), PopMessageUIItem.PopType.Success, false);
                break;
            case 67:
                Debuger.Log("喜欢扣彩豆成功");
                // This text always receives the fixed value 1.
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1842", 1), PopMessageUIItem.PopType.Success, false);
                break;
            // Code 79995 shows no popup; OnBigErr resets the game and logs in again.
            case 79995:
                OnBigErr();
                break;
            // Codes without a case, such as 66, show text 241 followed by the code in brackets,
            // "(66)".
            default:
                Debuger.Log("未知错误" + "(" + err + ")");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("241") + "(" + err + ")", PopMessageUIItem.PopType.Success, false);
                break;
        }
    }

    /// <summary>
    /// Pumps the main and team connections each frame, then checks for a stalled loop and sends any
    /// heartbeats that are due.
    /// </summary>
    void Update()
    {
        NetManager.instance.Update();
        NetManager.instanceTeam.Update();
        LostCheck();
        SendHeartPack();
    }
    /// <summary>
    /// Detects a stalled loop by counting frame time. Each time more than 1 s has built up, it
    /// compares the wall-clock time since the previous comparison. A gap over 60 s, such as after
    /// the app sat suspended for two minutes, calls OnLostConnect.
    /// </summary>
    void LostCheck()
    {
        if (!ShowLostCheck) return;
        if (curLostCheckTime > 1)
        {
            if ((System.DateTime.Now - cutTime).TotalSeconds > 60)
            {
                OnLostConnect();
            }
            // cutTime and the counter reset after every comparison, whether or not it triggered.
            cutTime = System.DateTime.Now;
            curLostCheckTime = 0;
        }
        // The counter grows after the check, so a comparison happens on the first frame after the
        // total passes 1 s.
        curLostCheckTime += Time.deltaTime;
    }
    /// <summary>
    /// Each connection sends its own heartbeat only once its login is confirmed and realtime has
    /// reached that NetManager's SendHeartTime: the room socket sends ClientHeartBeat, the team
    /// socket ReqHeartBeat.
    /// </summary>
    void SendHeartPack()
    {
        if (NetManager.instance.isConnectedLoginOK && Time.realtimeSinceStartup >= NetManager.instance.SendHeartTime)
        {
            SendClientHeartBeat();
        }

        if (NetManager.instanceTeam.isConnectedLoginOK && Time.realtimeSinceStartup >= NetManager.instanceTeam.SendHeartTime)
        {
            SendReqHeartBeat();
        }
    }
    /// <summary>
    /// Wires the main NetManager: close handling, HTTP error routing and one typed handler per room
    /// message type.
    /// </summary>
    public void NetManagerInit()
    {
        //RegHandle
        NetManager.instance.listenClose(OnLostConnect);
        // RetErrorMsg is registered as the HTTP error type. The error callback ignores any other
        // type and passes both code and message, so the Params-based texts in ErrCodeTips work on
        // this path.
        NetManager.instance.RegHttpErrorType(new usercmd.RetErrorMsg().GetType());
        NetManager.instance.OnHttpMsgErrCallBack = (err) =>
        {
            if (err.GetType() != new usercmd.RetErrorMsg().GetType())
            {
                return;
            }
            usercmd.RetErrorMsg msg = (usercmd.RetErrorMsg)err;
            ErrCodeTips(msg.RetCode, msg);
        };
        // On an HTTP connection error, a new HttpReqLogo starts only when no cookie is held.
        NetManager.instance.OnHttpMsgConnectErrCallBack = (err) =>
        {
            Debuger.Log("Err: " + err);
            if (!UnityNetwork.HttpClient.HaveCookie)
            {
                instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
            }
        };
        // Each RegHandle binds a MsgType id to a handler taking the matching message class; these
        // handlers serve the room socket.
        MessageData MD = NetManager.instance.getMessageData;
        MD.RegHandle<usercmd.MsgLoginResult>((int)usercmd.MsgType.Login, OnMsgLoginResult);
        MD.RegHandle<usercmd.MsgTop>((int)usercmd.MsgType.Top, OnMsgTop);
        MD.RegHandle<usercmd.RetTeamRankList>((int)usercmd.MsgType.TeamRankList, OnMsgTeamTop);
        MD.RegHandle<usercmd.MsgAddPlayer>((int)usercmd.MsgType.AddPlayer, OnMsgAddPlayer);
        MD.RegHandle<usercmd.MsgRemovePlayer>((int)usercmd.MsgType.RemovePlayer, OnMsgRemovePlayer);

        MD.RegHandle<usercmd.MsgScene>((int)usercmd.MsgType.Scene, OnMsgScene);

        MD.RegHandle<usercmd.BallMove>((int)usercmd.MsgType.Move, OnMsgMove);
        MD.RegHandle<usercmd.MsgRelife>((int)usercmd.MsgType.ReLife, OnMsgRelife);
        MD.RegHandle<usercmd.MsgDeath>((int)usercmd.MsgType.Death, OnMsgDeath);
        MD.RegHandle<usercmd.MsgEndRoom>((int)usercmd.MsgType.EndRoom, OnMsgEndRoom);
        MD.RegHandle<usercmd.MsgRename>((int)usercmd.MsgType.Rename, OnMsgRename);
        MD.RegHandle<usercmd.RetSystemMsg>((int)usercmd.MsgType.SystemMsg, OnMsgSystemMsg);
        MD.RegHandle<usercmd.MsgBreak>((int)usercmd.MsgType.Break, OnMsgBreak);
        MD.RegHandle<usercmd.MsgFeed>((int)usercmd.MsgType.Feed, OnMsgFeed);
        MD.RegHandle<usercmd.RetAddWatcher>((int)usercmd.MsgType.BeWatched, OnAddWatched);
        MD.RegHandle<usercmd.RetErrorMsg>((int)usercmd.MsgType.ErrorMsg, OnErrorMsg);
        MD.RegHandle<usercmd.ClientHeartBeat>((int)usercmd.MsgType.HeartBeat, OnMsgClientHeartBeat);
        MD.RegHandle<usercmd.RetVoiceInfo>((int)usercmd.MsgType.VoiceInfo, OnRetVoiceInfo);
        MD.RegHandle<usercmd.RetToSpeak>((int)usercmd.MsgType.ToSpeak, OnToSpeak);
        MD.RegHandle<usercmd.RetSpeakUser>((int)usercmd.MsgType.SpeakUser, OnRetSpeakUser);
        MD.RegHandle<usercmd.RetTeamMemPos>((int)usercmd.MsgType.TeamMemPos, OnRetTeamMemPos);
        MD.RegHandle<usercmd.RetQuickRankList>((int)usercmd.MsgType.QuickRankList, OnRetQuickRankList);
        MD.RegHandle<usercmd.RetQuickDeath>((int)usercmd.MsgType.QuickDeath, OnRetQuickDeath);
        MD.RegHandle<usercmd.RetEndQRoom>((int)usercmd.MsgType.EndQRoom, OnRetEndQRoom);
        MD.RegHandle<usercmd.RetPlayerState>((int)usercmd.MsgType.PlayerState, OnRetPlayerState);
    }

    /// <summary>
    /// Passes only RetCode, so the codes that read msg.Params get their fallback text here.
    /// </summary>
    public static void OnErrorMsg(usercmd.RetErrorMsg msg)
    {
        if (msg == null)
        {
            return;
        }
        ErrCodeTips(msg.RetCode);
    }
    //MsgLogin
    public void MsgLogin(string name, string key, bool isNew)
    {
        // Readies PlayerManager for a new game before sending the key to the room socket, then
        // reinitializes P2PWorkUpdate.
        Debuger.Log("MsgLogin");
        usercmd.MsgLogin msgLogin = new usercmd.MsgLogin();
        msgLogin.key = key;
        msgLogin.name = name;
        PlayerManager.instance.ReadyGame();
        PlayerManager.instance.GameStart();
        NetManager.instance.Send((int)usercmd.MsgType.Login, msgLogin);
        P2PWorkUpdate.instance.Init();
    }

    //MsgLoginResult
    public static void OnMsgLoginResult(usercmd.MsgLoginResult result)
    {
        // Only a result with ok set is applied; a failed result changes nothing and leaves the
        // CheckConnectedNet watchdog running.
        Debuger.Log("----------------------------MsgLoginResult---------------------------");
        if (result.ok)
        {
            PlayerManager.instance.StartTime = Time.time;
            PlayerManager.instance.netFrame = result.frame;
            // Server time arrives in milliseconds and is stored in seconds; 2500 becomes 2.5.
            PlayerManager.instance.netTime = result.time / 1000f;
            PlayerManager.instance.syncTime = System.DateTime.Now;
            PlayerManager.instance.SelfPlayerID = result.id;
            // GameStartTime is set only once per session, since HttpReqLogo resets it to MinValue.
            if (PlayerManager.instance.GameStartTime == DateTime.MinValue)
            {
                PlayerManager.instance.GameStartTime = System.DateTime.Now;
            }
            // Only models 0 and 1 store the returned id as the player's own ID; watch (2), team
            // (4) and ticket (5) logins leave it unchanged.
            if (instance.curModel < 2)
            {
                LocalDataManager.ID = result.id;
            }
            PlayerManager.instance.TeamID = result.tname;
            // Models 0 to 2 start as Free, become Team when tname is positive, and then Flash when
            // LifeNum is positive, so Flash wins when both are set. Models 3 and 4 are Team, 5 is
            // Flash, and any other model keeps the previous room type.
            switch (instance.curModel)
            {
                case 0:
                case 1:
                case 2:
                    PlayerManager.instance.curRoomType = RoomType.Free;
                    if (result.tname > 0)
                    {
                        PlayerManager.instance.curRoomType = RoomType.Team;
                    }
                    if (result.LifeNum > 0)
                    {
                        PlayerManager.instance.curRoomType = RoomType.Flash;
                    }
                    break;
                case 3:
                case 4:
                    PlayerManager.instance.curRoomType = RoomType.Team;
                    break;
                case 5:
                    PlayerManager.instance.curRoomType = RoomType.Flash;
                    break;
                default:
                    break;
            }



            // The background texture follows the chosen room type.
            switch (PlayerManager.instance.curRoomType)
            {
                case RoomType.Free:
                    GameData.Back.material.mainTexture = ResManager.GetResouse<Texture2D>("Back01");
                    break;
                case RoomType.Team:
                    GameData.Back.material.mainTexture = ResManager.GetResouse<Texture2D>("Back02");
                    break;
                case RoomType.Flash:
                    GameData.Back.material.mainTexture = ResManager.GetResouse<Texture2D>("Back03");
                    break;
                default:
                    break;
            }
            PlayerManager.instance.selfplayerid = (int)result.id;
            // The own player is built from the result's fields and added before the other players
            // and the pre-placed balls.
            usercmd.MsgPlayer msgPlayer = new usercmd.MsgPlayer();
            msgPlayer.id = result.id;
            msgPlayer.name = result.name;
            msgPlayer.local = result.Local;
            msgPlayer.tname = result.tname;
            msgPlayer.Effects = result.Effects;
            msgPlayer.Skins = result.Skins;
            msgPlayer.LifeNum = result.LifeNum;//设置生命数
            msgPlayer.Objects.AddRange(result.Objects.ToArray());

            PlayerManager.instance.AddPlayer(msgPlayer);
            foreach (usercmd.MsgPlayer p in result.others)
            {
                PlayerManager.instance.AddPlayer(p);
            }
            foreach (usercmd.MsgBall ball in result.balls)
            {
                PlayerManager.instance.AddPreBall(ball);
            }
            // Marks the login done, then stops this component's coroutines, which ends the
            // CheckConnectedNet watchdog so it does not retry a working connection.
            PlayerManager.instance.ReadyGameOK();
            NetManager.instance.LoginOk = true;
            instance.StopAllCoroutines();
        }
    }
    //MsgTop
    public static void OnMsgTop(usercmd.MsgTop top)
    {
        // Room, team and quick rank lists all go to UpdateTopPlayers overloads.
        PlayerManager.instance.UpdateTopPlayers(top);
    }
    public static void OnMsgTeamTop(usercmd.RetTeamRankList top)
    {
        PlayerManager.instance.UpdateTopPlayers(top);
    }
    //MsgAddPlayer
    public static void OnMsgAddPlayer(usercmd.MsgAddPlayer player)
    {
        PlayerManager.instance.AddPlayer(player.player);
    }
    //MsgRemovePlayer
    public static void OnMsgRemovePlayer(usercmd.MsgRemovePlayer player)
    {
        PlayerManager.instance.RemovePlayer(player.id);
    }
    //MsgScene
    public static void OnMsgScene(usercmd.MsgScene scene)
    {
        PlayerManager.instance.UpdateScene(scene);
    }
    public static void OnRetTeamMemPos(usercmd.RetTeamMemPos pos)
    {
        PlayerManager.instance.UpdateTeamMember(pos);
    }
    //BallMove
    public static void OnMsgMove(usercmd.BallMove move)
    {
        PlayerManager.instance.MoveBall(move);
    }
    public static void OnMsgSystemMsg(usercmd.RetSystemMsg  sysMsg)
    {
        PlayerManager.instance.UpdateSystemMsg(sysMsg);
    }
    //MsgMove
    public void MsgMove(Vector3 dir)
    {
        // Power is the direction's length times 100, truncated: a length of 0.756 sends 75. The
        // direction itself becomes a way value through GameData.Vec3ToWay.
        usercmd.MsgMove msgMove = new usercmd.MsgMove();
        msgMove.power = (int)(dir.magnitude * 100);
        msgMove.way = GameData.Vec3ToWay(dir);
        NetManager.instance.Send((int)usercmd.MsgType.Move, msgMove);
    }

    public void MsgDetailInfo(usercmd.RetDetailInfo detailInfo)
    {
        NetManager.instance.Send((int)usercmd.MsgType.DetailInfo, detailInfo);
    }

    public void MsgBreak(usercmd.MsgBreak brek)
    {
        NetManager.instance.Send((int)usercmd.MsgType.Break, brek);
    }

    public static void OnMsgBreak(usercmd.MsgBreak brek)
    {
        // BeBreak 0 plays the self-split sound; any other value plays the sound for another
        // player's split.
        if (brek.BeBreak == 0)
        {
            SoundManager.instance.PlayEvent(SoundType.SelfSpilt);
        }
        else
        {
            SoundManager.instance.PlayEvent(SoundType.OtherSpilt);
        }
        PlayerManager.instance.OnMsgBreak();
    }
    public void MsgFeed(usercmd.MsgFeed feed)
    {
        NetManager.instance.Send((int)usercmd.MsgType.Feed, feed);
    }

    public static void OnMsgFeed(usercmd.MsgFeed feed)
    {
        SoundManager.instance.PlayEvent(SoundType.Pop);
        PlayerManager.instance.OnMsgFeed();
    }

    //MsgRelife
    public void MsgRelife(string playerName)
    {
        Debuger.Log("MsgRelife");
        usercmd.MsgRelife msg = new usercmd.MsgRelife();
        msg.name = playerName;
        NetManager.instance.Send((int)usercmd.MsgType.ReLife, msg);
    }
    public void SendClientHeartBeat()
    {
        NetManager.instance.Send((int)usercmd.MsgType.HeartBeat, new usercmd.ClientHeartBeat());
    }
    public static void OnMsgClientHeartBeat(usercmd.ClientHeartBeat beat)
    {
    }
    public static void OnMsgRelife(usercmd.MsgRelife msg)
    {
        Debuger.Log("OnMsgRelife");
        PlayerManager.instance.Relife(msg);
    }
    public static void OnMsgRename(usercmd.MsgRename msg)
    {
        PlayerManager.instance.Rename(msg);
    }

    public static void OnMsgDeath(usercmd.MsgDeath msg)
    {
        PlayerManager.instance.Death(msg);
    }
    public static void OnMsgEndRoom(usercmd.MsgEndRoom msg)
    {
        PlayerManager.instance.EndRoom(msg);
    }

    static void OnAddWatched(usercmd.RetAddWatcher msg)
    {
        PlayerManager.instance.AddWatcher(msg);
    }

    static void OnRetVoiceInfo(usercmd.RetVoiceInfo info)
    {
        if (!MicPhoneCenter.isOpenMic) return;
        Debuger.Log("OnRetVoiceInfo:" + info.Address);
        MicPhoneCenter.instance.SetIP(info.Address);
        MicPhoneCenter.instance.Init();
        PlayerManager.instance.RoomID = info.RoomId;
        if (LocalDataManager.IsTalkON)
        {
            MicPhoneCenter.instance.RegisterMic();
        }
    }
    /// <summary>
    /// Single pending callback for ToSpeak; a new request overwrites one still waiting.
    /// </summary>
    static Action<int> OnOk = null;
    public void ToSpeak(System.Action<int> onok)
    {
        Debuger.Log("ToSpeak");
        OnOk = onok;
        NetManager.instance.Send((int)usercmd.MsgType.ToSpeak, new usercmd.ReqToSpeak());
    }

    /// <summary>
    /// Ignored unless the microphone is open and the local player is the real self; on RetCode 0 it
    /// starts recording for the granted time and runs the stored callback once with Money.
    /// </summary>
    static void OnToSpeak(usercmd.RetToSpeak speak)
    {
        if (!MicPhoneCenter.isOpenMic) return;
        if (PlayerManager.instance.isRealSelf)
        {
            Debuger.Log("OnToSpeak:" + speak.RetCode);
            if (speak.RetCode == 0)
            {
                MicPhoneCenter.instance.StartRecordMic(speak.Time);
                if (OnOk != null)
                {
                    OnOk((int)speak.Money);
                    OnOk = null;
                }
            }
        }
    }
    /// <summary>
    /// Records who is talking and shows the mic marker. Playback and its end time, now plus NeedTm,
    /// apply only when the speaker is not the local player.
    /// </summary>
    static void OnRetSpeakUser(usercmd.RetSpeakUser user)
    {
        if (!MicPhoneCenter.isOpenMic) return;
        Debuger.Log("OnRetSpeakUser:" + user.Name);
        MicPhoneCenter.instance.TalkingPlayerID = user.Id;
        MicPhoneCenter.instance.TalkingPlayerName = user.Name;

        PlayerManager.instance.ShowBallMic(true, user.Id, user.NeedTm);
        if (user.Id != LocalDataManager.ID)
        {
            MicPhoneCenter.instance.OverTime = Time.time + user.NeedTm;
            MicPhoneCenter.instance.StartPlayMic(user.TotalTm, user.NeedTm);
        }

    }

    static void OnRetQuickRankList(usercmd.RetQuickRankList list)
    {
        PlayerManager.instance.UpdateTopPlayers(list);
    }

    static void OnRetQuickDeath(usercmd.RetQuickDeath death)
    {
        Debuger.Log("OnRetQuickDeath");
        PlayerManager.instance.QuickDeath(death);
    }

    public void ReqEndQRoom()
    {
        Debuger.Log("ReqEndQRoom");
        NetManager.instance.Send((int)usercmd.MsgType.EndQRoom, new usercmd.ReqEndQRoom());
    }
    static void OnRetEndQRoom(usercmd.RetEndQRoom endqroom)
    {
        Debuger.Log("OnRetEndQRoom");
        PlayerManager.instance.EndQRoom(endqroom);
    }

    static void OnRetPlayerState(usercmd.RetPlayerState playerState)
    {
        Debuger.Log("OnRetEndQRoom");
        PlayerManager.instance.UpdatePlayerState(playerState);
    }
    #region 组队对战

    /// <summary>
    /// Wires the team NetManager: a lost connection reconnects through ConnectTeamSever, and each
    /// TeamCmd id gets its handler.
    /// </summary>
    public void NetManagerTeamInit()
    {
        //RegHandle
        NetManager.instanceTeam.HaertTimeScale = 3;
        NetManager.instanceTeam.listenClose(OnLostTeamConnect);
        MessageData MD = NetManager.instanceTeam.getMessageData;
        MD.RegHandle<usercmd.RetTeamLogin>((int)usercmd.TeamCmd.Login, OnLoginTeamSever);
        MD.RegHandle<usercmd.RetOnlineFriendList>((int)usercmd.TeamCmd.FriendList, OnRetOnlineFriendList);
        MD.RegHandle<usercmd.RetTeamInvite>((int)usercmd.TeamCmd.TeamInvite, OnRetTeamInvite);
        MD.RegHandle<usercmd.RetDoInvite>((int)usercmd.TeamCmd.DoInvite, OnRetDoInvite);
        MD.RegHandle<usercmd.RetTeamInviteList>((int)usercmd.TeamCmd.InviteList, OnRetTeamInviteList);
        MD.RegHandle<usercmd.RetStartGame>((int)usercmd.TeamCmd.StartGame, OnRetStartGame);
        MD.RegHandle<usercmd.RetDissolveTeam>((int)usercmd.TeamCmd.DissTeam, OnRetDissolveTeam);
        MD.RegHandle<usercmd.RetChangeName>((int)usercmd.TeamCmd.ChangeName, OnRetChangeName);
        MD.RegHandle<usercmd.RetErrorCmd>((int)usercmd.TeamCmd.ErrorCmd, OnRetErrorCmd);
        MD.RegHandle<usercmd.RetSendNotice>((int)usercmd.TeamCmd.SendNotice, OnRetSendNotice);
        MD.RegHandle<usercmd.RetTxtPrivChat>((int)usercmd.TeamCmd.TxtPrivChat, OnTxtPrivChat);
    }

    static void OnTxtPrivChat(usercmd.RetTxtPrivChat msg)
    {
    }

    /// <summary>
    /// True once the current time reaches OpenTime; with OpenTime still at class load it is true.
    /// </summary>
    public static bool isTeamSeverOpen
    {
        get
        {
            return DateTime.Now - OpenTime >= TimeSpan.Zero;
        }
    }
    /// <summary>
    /// Seconds until opening: an OpenTime of 120 s from now returns about 120 and counts down,
    /// going negative once open.
    /// </summary>
    public static int GetSeverOpenTime()
    {
        return (int)(OpenTime - DateTime.Now).TotalSeconds;
    }
    /// <summary>
    /// Sets the loading flag for the check request and keeps onok as a one-shot callback for the
    /// reply.
    /// </summary>
    public void CheckTeamSeverOpenTime(bool needloading = false,Action onok = null)
    {
        Debuger.Log("CheckTeamSeverOpenTime");
        NetManager.instance.NeedLoading = needloading;
        ReqCheckTeam(OnCheckTeamSeverOpenTime);
        OnTeamSeverTime = onok;
    }
    /// <summary>
    /// A reply without error moves OpenTime to now plus the returned seconds, then runs and clears
    /// the stored callback.
    /// </summary>
    public void OnCheckTeamSeverOpenTime(usercmd.ReqCheckTeam time, usercmd.RetErrorMsg msg)
    {
        if (msg == null && time != null)
        {
            Debuger.Log("OnCheckTeamSeverOpenTime");
            OpenTime = DateTime.Now.AddSeconds(time.OpenTime);
            if (OnTeamSeverTime != null)
            {
                OnTeamSeverTime();
                OnTeamSeverTime = null;
            }
        }
    }

    /// <summary>
    /// Drops any team connection, then asks HTTP for the team address; the reply goes to
    /// OnConnectTeamSever.
    /// </summary>
    public void ConnectTeamSever()
    {
        NetManager.instanceTeam.Disconnect();
        NetManager.instance.NeedLoading = false;
        HttpRetTeamAddr(OnConnectTeamSever);
    }

    public void OnConnectTeamSever(usercmd.RetTeamAddr data, usercmd.RetErrorMsg msg)
    {
        if (msg == null && data != null)
        {
            Debuger.Log("TeamSever: " + data.Address);
            // Address must be host:port, split at the colon: "name:7000" connects to "name" on
            // port 7000.
            string[] address = data.Address.Split(':');

            // Connects with no failure action, five attempts and no waiting overlay, then logs in
            // with the returned key.
            StopAllCoroutines();
            StartCoroutine(CheckConnectedNet(NetManager.instanceTeam, address[0], int.Parse(address[1]), () =>
            {
                LoginTeamSever(LocalDataManager.PlayerName, data.Key);
            },null,5,false));
        }
    }

    //登录Team服务器
    public void LoginTeamSever(string playername, string key)
    {
        Debuger.Log("LoginTeamSever");
        usercmd.ReqTeamLogin msg = new usercmd.ReqTeamLogin();
        msg.Name = playername;
        msg.Key = key;
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.Login, msg);
    }

    /// <summary>
    /// 是否需要重连战队服务器
    /// </summary>
    public static bool IFNeedReLoginTeamRoom
    {
        // Login at Time.time 50 with RemTime 30 makes this true until 80.
        get { return Time.time - LeftLastRoomTime <= 0; }
    }
    public static void OnLoginTeamSever(usercmd.RetTeamLogin ok)
    {
        Debuger.Log("登录Team成功");
        // Marks the team login done, which lets SendHeartPack start team heartbeats.
        NetManager.instanceTeam.LoginOk = true;

        LeftLastRoomTime = Time.time + ok.RemTime;
    }

    public void ReqOnlineFriendList()
    {
        Debuger.Log("ReqOnlineFriendList");
        UICenter.instance.ShowHideWaiting(true);
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.FriendList, new usercmd.ReqOnlineFriendList());
    }

    /// <summary>
    /// Hides the overlay shown by ReqOnlineFriendList; the list is applied only while the inviting
    /// panel exists.
    /// </summary>
    public static void OnRetOnlineFriendList(usercmd.RetOnlineFriendList list)
    {
        UICenter.instance.ShowHideWaiting(false);
        Debuger.Log("OnRetOnlineFriendList");
        if (InvidingButton.SelfPanel != null)
        {
            InvidingButton.SelfPanel.RefreshPanel(list.Players);
        }
    }

    public void ReqTeamInvite(List<ulong> ids)
    {
        usercmd.ReqTeamInvite msg = new usercmd.ReqTeamInvite();
        msg.Ids.AddRange(ids.ToArray());
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.TeamInvite, msg);
    }

    public static void OnRetTeamInvite(usercmd.RetTeamInvite inv)
    {
        Debuger.Log("OnRetTeamInvite");
        InvideBoxPanel.instance.Open(inv);
    }

    /// <summary>
    /// Options defaults to 1; the callback waits for a RetCode 0 reply.
    /// </summary>
    public void ReqDoInvite(ulong leaderid, Action okAction, uint yes = 1)
    {
        DoInviteOK = okAction;
        usercmd.ReqDoInvite msg = new usercmd.ReqDoInvite();
        msg.LeaderId = leaderid;
        msg.Options = yes;
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.DoInvite, msg);
    }

    public static void OnRetDoInvite(usercmd.RetDoInvite ok)
    {
        Debuger.Log("OnRetDoInvite:" + ok.RetCode);
        if (ok.RetCode == 0 && instance.DoInviteOK != null)
        {
            instance.DoInviteOK();
            instance.DoInviteOK = null;
        }
    }

    public void ReqTeamInviteList()
    {
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.InviteList, new usercmd.ReqTeamInviteList());
    }

    /// <summary>
    /// The invite list refreshes whichever of the two invite panels is open; with neither open it
    /// is dropped.
    /// </summary>
    public static void OnRetTeamInviteList(usercmd.RetTeamInviteList list)
    {
        Debuger.Log("OnRetTeamInviteList");
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.InvidedPanel)
        {
            InvidedButton.SelfPanel.RefreshPanel(list.Players);
        }
        else if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel)
        {
            BeInvideButton.SelfPanel.RefreshPanel(list.Players);
        }
    }

    /// <summary>
    /// Shows the waiting overlay with a 3 s cap before asking the team server to start.
    /// </summary>
    public void ReqStartTeamGame()
    {
        UICenter.instance.ShowHideWaiting(true);
        WaitNetPanel.maxTime = 3f;
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.StartGame, new usercmd.ReqStartGame());
    }

    public void ReqJoinTeamGame(uint uid)
    {
        UICenter.instance.ShowHideWaiting(true);
        WaitNetPanel.maxTime = 3f;
        usercmd.ReqJoinTeamGame msg = new usercmd.ReqJoinTeamGame();
        msg.RoomId = uid;
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.JoinTeam, msg);
    }

    /// <summary>
    /// Sets model 4 so OnMsgLoginResult picks the team room type, then connects the room socket to
    /// the given host:port and logs in with the returned key; with no failure action, the watchdog
    /// retries itself.
    /// </summary>
    public static void OnRetStartGame(usercmd.RetStartGame msg)
    {
        instance.curModel = 4;
        UICenter.instance.ShowHideWaiting(false);
        Debuger.Log("TeamRoomIP: " + msg.Address);
        PlayerManager.instance.HttpGetFriendList();
        string[] address = msg.Address.Split(':');

        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.CheckConnectedNet(NetManager.instance, address[0], int.Parse(address[1]), () =>
        {
            instance.MsgLogin(LocalDataManager.PlayerName, msg.Key, PlayerManager.IsNew);
        }));
    }

    public void ReqDissolveTeam()
    {
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.DissTeam, new usercmd.RetDissolveTeam());
    }

    public static void OnRetDissolveTeam(usercmd.RetDissolveTeam team)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void ReqTxtPrivChat(ulong toID ,string msg)
    {
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.TxtPrivChat, new usercmd.ReqTxtPrivChat() { ToId = toID, Msg = msg });
    }

    public void ReqChangeName(string newname, Action OK)
    {
        usercmd.ReqChangeName msg = new usercmd.ReqChangeName();
        msg.Name = newname;
        ChangeNameOK = OK;
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.ChangeName, msg);
    }

    /// <summary>
    /// Only RetCode 0 runs the stored callback; other codes leave it set.
    /// </summary>
    public static void OnRetChangeName(usercmd.RetChangeName cn)
    {
        if (cn.RetCode == 0)
        {
            Debuger.Log("改名成功");
            if (ChangeNameOK != null)
            {
                ChangeNameOK();
                ChangeNameOK = null;
            }
        }
    }

    public static void OnRetErrorCmd(usercmd.RetErrorCmd err)
    {
        ErrCodeTips(err.RetCode);
    }

    public void SendReqHeartBeat()
    {
        NetManager.instanceTeam.Send((int)usercmd.TeamCmd.HeartBeat, new usercmd.ReqHeartBeat());
    }
    #endregion

    public static void OnRetSendNotice(usercmd.RetSendNotice notice)
    {
        if (notice != null)
        {
            SeverNoticeMessage.instance.Open(notice);
        }
    }

    /// <summary>
    /// Full reset after losing the room connection: clears cached ids, drops both sockets, returns
    /// the UI to the name panel, ends the game, stops coroutines and starts a fresh HttpReqLogo.
    /// </summary>
    public static void OnLostConnect()
    {
        PersonalHomePage.playerIDList.Clear();
        NetManager.instance.Disconnect();
        NetManager.instanceTeam.Disconnect();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
        SoundManager.instance.PlayBack(SoundType.None);
        SoundManager.instance.PlayEvent(SoundType.End, true);
        PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
        PopMessageUIItem.Show(LanguageManager.GetLanguage("186"), PopMessageUIItem.PopType.Success, false);
        instance.StopAllCoroutines();
        instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
        P2PWorkUpdate.instance.Init();
        MicPhoneCenter.instance.DegisterMic();
    }

    /// <summary>
    /// Reconnecting the team socket starts again from the HTTP address lookup.
    /// </summary>
    public static void OnLostTeamConnect()
    {
        instance.ConnectTeamSever();
    }

    /// <summary>
    /// Like OnLostConnect, but leaves the sockets, the popup and the microphone as they are before
    /// logging in again.
    /// </summary>
    public static void OnBigErr()
    {
        PersonalHomePage.playerIDList.Clear();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
        SoundManager.instance.PlayBack(SoundType.None);
        SoundManager.instance.PlayEvent(SoundType.End, true);
        PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
        instance.StopAllCoroutines();
        instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
        P2PWorkUpdate.instance.Init();

    }

    /// <summary>
    /// Ends the game and drops only the room socket, then shows a message box; unlike the other
    /// resets, it starts no new login.
    /// </summary>
    public static void OnLoginOther()
    {
        PersonalHomePage.playerIDList.Clear();
        UICenter.instance.ChangePanel(UIPanelType.GameName);
        SoundManager.instance.PlayBack(SoundType.None);
        SoundManager.instance.PlayEvent(SoundType.End, true);
        PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
        NetManager.instance.Disconnect();
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("701"), null, null, false);
    }

    #region    
    /// <summary>
    /// Releases both connections when this component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        NetManager.instance.Destory();
        NetManager.instanceTeam.Destory();
    }
    #endregion
    #region NativeUI

    //获取GPS是否开启关闭
    public void GetGPS()
    {
        // Native calls go through the current Android activity from UnityPlayer, each by method
        // name.
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jo.GetStatic<AndroidJavaObject>("currentActivity");
        ja.Call("GetGPS");
    }

    //获得通讯录
    public string GetPhoneConacts()
    {
        string allconacts = string.Empty;

        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jo.GetStatic<AndroidJavaObject>("currentActivity");
        allconacts = ja.Call<string>("GetPhoneConacts");
        return allconacts;
    }
    /// <summary>
    /// Returns an empty id when the version check fails or the native call returns null, so callers
    /// always get a string.
    /// </summary>
    string GetClientID()
    {
        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            return string.Empty;
        }
        
        string clientId = string.Empty;

        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jo.GetStatic<AndroidJavaObject>("currentActivity");
        clientId = ja.Call<string>("GetClientId");
        if (clientId == null)
        {
            clientId = string.Empty;
        }
        return clientId;
    }

    //设置小图标右上角的数量
    public void SetNoticeIconNumber(int number)
    {
    }

    //获得唯一设备号
    public string GetDeviceInfo()
    {
        // Falls back to Unity's device identifier when the analytics call returns null.
        string UniqueID = Umeng.Analytics.GetDeviceInfo();

        if (UniqueID == null)
        {
            UniqueID = SystemInfo.deviceUniqueIdentifier;
        }

        Debuger.Log("GetDeviceInfo: " + UniqueID);

        return UniqueID;
    }

    //开始录制
    public void StartRecording(string path, int time)
    {
        Debuger.Log("录制地址: " + path + "时间: " + time);
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jo.GetStatic<AndroidJavaObject>("currentActivity");
        ja.Call("StartRecording", time, path);
    }

    //关闭录制
    public void StopRecording()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jo.GetStatic<AndroidJavaObject>("currentActivity");
        ja.Call("StopRecording");
    }

    //播放录音
    public void PlayVoice(string path)
    {
        Debuger.Log("播放地址: " + path);
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jo.GetStatic<AndroidJavaObject>("currentActivity");
        ja.Call("PlayVoice", path);
    }

    //关闭录音
    public void StopVoice()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jo.GetStatic<AndroidJavaObject>("currentActivity");
        ja.Call("StopVoice");
    }

    //是否在模拟器
    public bool GetIsEmulator()
    {
        // Reads each file that exists as lowercased text; any mention of "intel" or "amd" counts
        // as an emulator, and no match or no files gives false.
        string[] files = new string[] { "/system/bin/cat", "/proc/cpuinfo" };
        foreach (var path in files)
        {
            if (File.Exists(path))
            {
                string values = File.ReadAllText(path, Encoding.UTF8);
                values = values.ToLower();
                if (values.Contains("intel")
                    || values.Contains("amd"))
                {
                    Debuger.Log("信息: " + values);
                    return true;
                }
            }
        }
        return false;
    }

    //用于Java调用
    public void SetGPS(string msg)
    {
        // Called from Java with a status text, which is shown as a popup.
        PopMessageUIItem.Show(msg, PopMessageUIItem.PopType.Success, false);
        Debuger.Log("GPS信息:" + msg);
    }

    //录制结束
    public void RecordOver(string strParma)
    {

        //录制的文件名与时间
        string[] arrParma = strParma.Split(new char[] { '|' });
        // Expects "path|seconds", such as "clip|12", giving path "clip" and time 12; the second
        // part must parse as an int.
        string path = arrParma[0];
        int time = int.Parse(arrParma[1]);
        // The result is dropped when no record panel instance exists.
        if (RecordPopUIPanel.Instant != null)
        {

            RecordPopUIPanel.Instant.RecordComplete(path, time);
        }

    }
    #region   友盟统计
    void OnLoginSendMessage(string userID)
    {
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
    }

    void OnRegisterSendMessage(string userID)
    {
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
    }
    #endregion
    public void OnIosComment()
    {
    }
    #endregion

    public void SetAudioRoute(bool isopen)
    {
        Loom.RunAsync(() =>
        {
        });
    }



    public void HttpReqChangeIcon(Action<usercmd.RetErrorMsg> callBack, int icon, string photoid = "")
    {
        // Each wrapper passes one CMD to NetManager.httpRequest with alternating key and value
        // arguments, keys written as chars or strings as shown; the callback receives either the
        // typed reply or a RetErrorMsg.
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(
            HttpMsgURL,
            usercmd.CMD.CMD_SETHEAD,
            callBack,
            'u', LocalDataManager.ID,
            'i', icon,
            "p", photoid
            );
    }
    public void HttpReqSetUserSign(Action<usercmd.RetErrorMsg> callBack, string sign)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(
            HttpMsgURL,
            usercmd.CMD.CMD_SETUSERSIGIN,
            callBack,
            's', sign
            );
    }
    public void HttpReqDetailInfoSelf(Action<usercmd.RetDetailInfo, usercmd.RetErrorMsg> callBack)
    {
        // Same request as HttpReqDetailInfo, using the own ID.
        HttpReqDetailInfo(callBack, LocalDataManager.ID);
    }
    public void HttpReqDetailInfo(Action<usercmd.RetDetailInfo, usercmd.RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_GETUSERINFO,
            callBack,
            'u', Id
            );
    }

    public void HttpReqFollowList(Action<usercmd.RetFollowList, usercmd.RetErrorMsg> callBack)
    {
        // Own follow list; HttpReqOtherFollowList sends the same command for another id.
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FOLLOWLIST,
            callBack,
            'u', LocalDataManager.ID
            );
    }
    public void HttpReqOtherFollowList(Action<usercmd.RetFollowList, usercmd.RetErrorMsg> callBack, ulong id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FOLLOWLIST,
            callBack,
            'u', id
            );
    }
    public void HttpReqFansList(Action<usercmd.RetFansList, usercmd.RetErrorMsg> callBack, int min = 0, int max = 6)
    {
        // Range goes as one "min,max" string; the defaults send "0,6".
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FANSLIST,
            callBack,
            'u', LocalDataManager.ID,
            'p', string.Format("{0},{1}", min, max)
            );
    }

    public void HttpReRelationStat(Action<usercmd.RetRelationStat, usercmd.RetErrorMsg> callBack, bool loading = true)
    {
        // Sets NeedLoading before the request; it stays set for later requests until changed.
        NetManager.instance.NeedLoading = loading;
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_RELATION_STAT,
            callBack,
            'u', LocalDataManager.ID
            );
    }

    public void HttpReqBackList(Action<usercmd.RetBlackList, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_BLACKLIST,
            callBack,
            'u', LocalDataManager.ID
            );
    }

    public void HttpReqMatchlist(Action<usercmd.RetMatchList, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_MATCHLIST,
            callBack,
            'u', LocalDataManager.ID
            );
    }

    /// <summary>
    /// Overload of HttpReqMatchlist for another player's id.
    /// </summary>
    public void HttpReqMatchlist(Action<usercmd.RetMatchList, usercmd.RetErrorMsg> callBack, ulong id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_MATCHLIST,
            callBack,
            'u', id
            );
    }

    /// <summary>
    /// HTTP account login. When the call is accepted, it resets the session and sends account,
    /// hashed password, version, device, sign, client id and an emulator flag.
    /// </summary>
    public void HttpReqLogo(Action<usercmd.RetLoginMsg, usercmd.RetErrorMsg> callBack, string account = null, string password = null, int newaccount = 0)
    {
        // Calls within 1.7 s of the last accepted one return without sending anything, and their
        // callback never runs.
        if (Time.time - HttpReqLogoTime < 1.7f)
        {
            return;
        }
        HttpReqLogoTime = Time.time;
        // Before the request, it drops the room socket, restarts game state, clears GameStartTime
        // so the next login result sets it again, stops coroutines and clears waiting overlays.
        NetManager.instance.Disconnect();
        PlayerManager.instance.GameStart();
        PlayerManager.instance.GameStartTime = DateTime.MinValue;
        StopAllCoroutines();
        UICenter.instance.ClearWaiting();
        // If either argument is null, both are replaced: by the stored account and password when
        // both the stored account and the account list are non-empty, otherwise by empty strings.
        if (account == null || password == null)
        {

            if (
                LocalDataManager.PlayerAccount.Length > 0 && LocalDataManager.GetAccountList().Length > 0
                )
            {
                account = LocalDataManager.PlayerAccount;
                password = LocalDataManager.PlayerPassword;
            }
            else
            {
                account = string.Empty;
                password = string.Empty;
            }
        }
        // A non-empty password whose length is not 32 is MD5-hashed; a 32-character value is sent
        // as given, and an empty one stays empty.
        if (password.Length != 32 && password.Length > 0)
        {
            password = SecretInfo.ToMd5(password);
        }
        // 1 + account is string concatenation, so the signed text begins with "1" followed by the
        // account, then version, device id, escaped platform and the GameData key.
        string sign = SecretInfo.ToMd5((1 + account + Driver.VERSION + GetDeviceInfo() + Uri.EscapeDataString(platform.platformString) + GameData.HttpLoginSecretKey));
        string clientID = GetClientID();

        //如果是模拟器则m =1
        bool isEmulator = GetIsEmulator();
        // The m field is "1" when GetIsEmulator finds an emulator, otherwise "0".
        string m = "0";
        if (isEmulator)
        {
            m = "1";
        }
        // Kept for ErrCodeTips case 5, which prefills the account.
        LogoAccount = account;
        LogoPassword = password;
        Debuger.Log("NetManager.instance.httpRequest: " + clientID + "isEmulator:" + isEmulator + "HttpMsgURL: " + HttpMsgURL);
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_LOGIN,
            callBack,
            'a', account,
            'p', password,
            "ver", Driver.VERSION,
            "dev", GetDeviceInfo(),
            "device", Uri.EscapeDataString(platform.platformString),
            "r", newaccount,
            "sign", sign,
            "clientid", clientID,
            "m",m
            );
    }

    public void HttpFillInfo(Action<usercmd.RetErrorMsg> callBack, int sex, int isshow)
    {

        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_USER,
            callBack,
            's', sex, "pos", isshow
            );
    }

    public void HttpSetAccount(Action<usercmd.RetErrorMsg> callBack, params object[] args)
    {
        // args are forwarded as one object array, so the caller supplies the key and value pairs.
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_SET_ACCOUNT,
            callBack,
            args
            );
    }

    public void HttpSetPassWord(Action<usercmd.RetErrorMsg> callBack, string password)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_SET_PASSWD,
            callBack,
            'p',password
            );
    }

    public void HttpAddStar(Action<usercmd.RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ADDSTAR,
            callBack,
            'u', Id
            );
    }
    public void HttpAddFollow(Action<usercmd.RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FOLLOW,
            callBack,
            'u', Id
            );
    }
    public void HttpAddFollow(Action<usercmd.RetErrorMsg> callBack, string usrName)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FOLLOW,
            callBack,
            'a', usrName
            );
    }
    public void HttpUnFollow(Action<usercmd.RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_UNFOLLOW,
            callBack,
            'u', Id
            );
    }
    public void HttpRetFriendsList(Action<usercmd.RetFriendIdList, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FRIENDSLIST,
            callBack
            );
    }
    public void HttpCheckFollows(Action<usercmd.RetCheckFollows, usercmd.RetErrorMsg> callBack, string follows)
    {
        // With an empty or null list, no request is made and the callback never runs.
        if (!string.IsNullOrEmpty(follows))
            NetManager.instance.httpRequest(
                HttpMsgURL,
                usercmd.CMD.CMD_CHECK_FOLLOWS,
                callBack,
                'f', follows
                );
    }

    public void HttpEatNumRankList(Action<usercmd.RetEatNumRankList, usercmd.RetErrorMsg> callBack, int day)
    {
        // The four rank-list requests differ only in command; each sends the day value under "t".
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_EAT_NUM_RANK_LIST,
            callBack,
            't', day
            );
    }
    public void HttpStarsNumRankList(Action<usercmd.RetStarsNumRankList, usercmd.RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_STARS_NUM_RANK_LIST,
            callBack,
            't', day
            );
    }
    public void HttpRetFansNumRankList(Action<usercmd.RetFansNumRankList, usercmd.RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FANS_NUM_RANK_LIST,
            callBack,
            't', day
            );
    }
    public void RetLoveNumRankList(Action<usercmd.RetLoveNumRankList, usercmd.RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_LOVE_NUM_RANK_LIST,
            callBack,
            't', day
            );
    }
    public void HttpRetTeamAddr(Action<usercmd.RetTeamAddr, usercmd.RetErrorMsg> callBack)
    {
        // Its reply feeds ConnectTeamSever.
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_TEAM_ADDR,
            callBack
            );
    }
    public void ReqCheckTeam(Action<usercmd.ReqCheckTeam, usercmd.RetErrorMsg> callBack)
    {
        // Its reply feeds OnCheckTeamSeverOpenTime when called from CheckTeamSeverOpenTime.
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_CHECK_TEAM,
            callBack
            );
    }

    public void ExcEffects(Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_EXCHANGE_EFFECT,
            callBack,
            "id", id
            );
    }
    public void UseEffects(Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_USE_EFFECT,
            callBack,
            "id", id
            );
    }
    public void ExcSkins(Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_EXCHANGE_SKIN,
            callBack,
            "id", id
            );
    }
    public void UseSkins(Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_USE_SKIN,
            callBack,
            "id", id
            );
    }
    public void GetAuthCode(Action<usercmd.RetErrorMsg> callBack, string phone)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_AUTH_CODE,
            callBack,
            "tel", phone
            );
    }
    public void BindTel(Action<usercmd.RetErrorMsg> callBack, string a, string p, string phone, string code)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_BIND_PHONE,
            callBack,
            "a", a,"p", p,
            "tel", phone,
            "code", code
            );
    }
    public void FindEMoney(Action<usercmd.RetErrorMsg> callBack, string account, string phone)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FIND_EMONEY,
            callBack,
            "a", account,
            "tel", phone
            );
    }
    public void RetGLevelRankList(Action<usercmd.RetGLevelRankList, usercmd.RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_GLEVEL_RANKLIST,
            callBack,
            "t", day
            );
    }
    public void GetAuthCodeForPassword(Action<usercmd.RetErrorMsg> callBack, string account, string phone)
    {
        // Goes to the authcode endpoint with command 0 instead of the msg endpoint.
        NetManager.instance.httpRequest(
            HttpAuthcodeURL,
            0,
            callBack,
            "a", account,
            "tel",phone
            );
    }
    public void ToChangeNewPassword(Action<usercmd.RetErrorMsg> callBack, string account, string phone,string code,string password)
    {
        // Goes to the passwd endpoint with command 0; the new password is MD5-hashed here, so
        // callers pass it in plain form.
        NetManager.instance.httpRequest(
            HttpPasswdURL,
            0,
            callBack,
            "a", account,
            "tel" ,phone,
            "code",code,
            "p",SecretInfo.ToMd5(password)
            );
    }

    public void RetHonorList(Action<usercmd.RetHonorList, usercmd.RetErrorMsg> callBack, ulong playerid)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_HONOR_LIST,
            callBack,
            "u", playerid
            );
    }


    public void RetBuyWidget(Action<usercmd.RetErrorMsg> callBack, int item_id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_BUY,
            callBack,
            "id", item_id
            );
    }
    public void RetUseWidget(Action<usercmd.RetErrorMsg> callBack, int item_id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_USE_WIDGET,
            callBack,
            "id", item_id
            );
    }
    public void RetUnloadWidget(Action<usercmd.RetErrorMsg> callBack, int item_id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_UNLOAD_WIDGET,
            callBack,
            "id", item_id
            );
    }
    public void RetPresentWidget(Action<usercmd.RetErrorMsg> callBack, ulong player_id, int item_id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_PRESENT_WIDGET,
            callBack,
            "u", player_id,
            "id", item_id
            );
    }
    public void RetRecycleWidget(Action<usercmd.RetErrorMsg> callBack, string items_id)
    {
        // Several items go as one string under "ids".
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_RECYCLE_WIDGET,
            callBack,
            "ids", items_id
            );
    }
    public void RetActiveWidget(Action<usercmd.RetErrorMsg> callBack, int item_id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ACTIVE_WIDGET,
            callBack,
            "id", item_id
        );
    }
    //imail

    public void RetViewMail(Action<usercmd.RetErrorMsg> callBack, uint email_id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_VIEW_MAIL,
            callBack,
            "mid", email_id
            );
    }
    public void RequestShopItemsInfo(Action<usercmd.RetWidgetShop, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_GET_ITEMS,
            callBack
            );
    }
    public void RequestGiftsInfo(Action<usercmd.RetGiftList, usercmd.RetErrorMsg> callBack, ulong player_id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_GIFT_LIST,
            callBack,
            "u", player_id
            );
    }
    public void RequestEmailssInfo(Action<usercmd.ReqMailList, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_MAIL_LIST,
            callBack
            );
    }

    public void RetQuickTicket(Action<usercmd.RetQuickTicket, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_QUICKTICKET,
            callBack
            );
    }
    public void RetTicketList(Action<usercmd.RetTicketList, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_TICKET_LIST,
            callBack
            );
    }

    public void BuyTicket(Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_BUY_TICKET,
            callBack,
            "id", id
            );
    }
    public void RetSetIconBox(Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ICONBOX_SET,
            callBack,
            "id", id
            );
    }
    public void RetComposeImage(Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ICONBOX_COMPOSE,
            callBack,
            "id", id
            );
    }
    public void RetOpenBox(Action<usercmd.RetOpenBox, usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ICONBOX_OPEN,
            callBack,
            "id", id
            );
    }

    public void RetRecentContacts(Action<usercmd.RetRecentContacts, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_RECENTCONTACTS,
            callBack
            );
    }
    public void RetFriendList(Action<usercmd.RetFriendList, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_FRIENDLIST,
            callBack
            );
    }
    public void RetAddLove(Action<usercmd.RetErrorMsg> callBack, ulong t)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ADD_LOVE,
            callBack,
            "t", t
            );
    }
    public void RetGetLoveList(Action<usercmd.RetLoveList, usercmd.RetErrorMsg> callback, ulong t, int p, int r)
    {
        // Target, page and range values go as "t", "p" and "r".
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_LOVE_LIST,
            callback,
            "t", t,
            "p", p,
            "r", r
            );
    }
    public void ReqAddContact(Action<usercmd.RetErrorMsg> callBack, ulong id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ADD_CONTACT,
            callBack,
            "id", id
            );
    }
    public void ReqDeleteContact(Action<usercmd.RetErrorMsg> callBack, ulong id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_DELETE_CONTACT,
            callBack,
            "id", id
            );
    }
    //leavemessage
    public void RetLeaveMessage(Action<usercmd.RetErrorMsg> callBack, ulong id, string content)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ADD_MESSAGE,
            callBack,
            "u", id,
            "t", content
            );
    }
    public void RetReplayMessage(Action<usercmd.RetErrorMsg> callBack, string mid, string content)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_REPLY_MESSAGE,
            callBack,
            "mid", mid,
            "t", content
            );
    }
    public void RetDeleteMessage(Action<usercmd.RetErrorMsg> callBack, string mid)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_DEL_MESSAGE,
            callBack,
            "mid", mid
            );
    }
    public void RetAddMesStar(Action<usercmd.RetErrorMsg> callBack, string mid)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ADD_MESSAGE_STAR,
            callBack,
            "mid", mid
            );
    }
    public void RetDelMsgStar(Action<usercmd.RetErrorMsg> callBack, string mid)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_DEL_MESSAGE_STAR,
            callBack,
            "mid", mid
            );
    }
    public void RetRecentMessage(Action<usercmd.RetRecentMessages, usercmd.RetErrorMsg> callback, ulong id, string mid)
    {
        // Recent and new message requests both send the player id and a message id under "mid".
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_RECENT_MESSAGE,
            callback,
            "u", id,
            "mid", mid
            );
    }

    public void GetNewMessages(Action<usercmd.RetNewMessages, usercmd.RetErrorMsg> callback, ulong id, string mid)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_NEW_MESSAGE,
            callback,
            "u", id,
            "mid", mid
            );
    }
    public void GetTopMessages(Action<usercmd.RetGetTopMessages, usercmd.RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_TOP_MESSAGE,
            callback,
            "u", id
            );
    }
    public void RetDelMessage(Action<usercmd.RetDelMessages, usercmd.RetErrorMsg> callback, ulong id, string mids)
    {
        // Several message ids go as one string under "mids".
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_DEL_MESSAGE_MUTUAL,
            callback,
            "u", id,
            "mids", mids
            );
    }
    public void RetPhotoList(Action<usercmd.RetPhotoList, usercmd.RetErrorMsg> callback, ulong id)
    {
        // Photo requests key the player or photo id as "t".
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_PHOTO_LIST,
            callback,
            "t", id
            );
    }
    public void DelPhoto(Action<usercmd.RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_DEL_PHOTO,
            callback,
            "t", id
            );
    }
    public void ShowPhoto(Action<usercmd.RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_SET_SHOW,
            callback,
            "t", id
            );
    }
    public void PraisePhoto(Action<usercmd.RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_PHOTO_PRAISE,
            callback,
            "t", id
            );
    }
    public void DelPraisePhoto(Action<usercmd.RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_PHOTO_PRAISE_CANCEL,
            callback,
            "t", id
            );
    }
    public void AddAudience(Action<usercmd.RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_ADD_AUDIENCE,
            callback,
            "t", id
            );
    }
    public void SetEmulator(Action<usercmd.RetErrorMsg> callback)
    {
        // Sends the command with no extra fields.
        NetManager.instance.httpRequest(
            HttpMsgURL,
            usercmd.CMD.CMD_SET_EMULATE,
            callback
            );
    }
}
