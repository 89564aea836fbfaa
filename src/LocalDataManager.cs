/*
 * Keeps player settings, account details and social counters in static fields backed by Unity
 * PlayerPrefs. Init must run first: it loads every cached field, and until then the getters return
 * the field defaults. Each cached setter writes its new value straight back to PlayerPrefs, while
 * properties such as IsTalkON, MyWeekRank and the one-shot flags read and write PlayerPrefs on
 * every access. Saved logins are kept under a single key as a URI-escaped string of
 * "id,account,password" entries joined by ':'.
 */
using UnityEngine;

public class LocalDataManager
{
    private const string IDKey = "ID";
    private const string PlayerNameKey = "PlayerName";
    private const string PlayerAccountKey = "PlayerAccount";
    private const string PlayerAccountListKey = "PlayerAccountList";
    private const string PasswordKey = "Password";
    private const string IsSoundONKey = "IsSoundON";
    private const string IsMusicONKey = "IsMusicON";
    private const string BallQualityKey = "BallQuality";
    private const string ServerName = "Server";
    private const string Attention = "Attention";
    private const string Fans = "Fans";
    private const string Enemy = "Enemy";
    private const string Praise = "Praise";
    private const string QRSharePic = "QRSharePic";
    private const string BTN_SCALE = "btnScale";
    private const string BTN_IS_RIGHT = "btnIsRight";
    public const string TalkKey = "TalkON";
    /// <summary>
    /// Cached copies filled by Init; a change written to PlayerPrefs by other code does not reach
    /// them.
    /// </summary>
    private static int attentionNum = 0;
    private static int fansNum = 0;
    private static int enemyNum = 0;
    private static int praiseNum = 0;
    private static string server = null;
    private static ulong id = 0;
    private static string playerName = null;
    private static string playerAccount = null;
    private static string playerpassword;
    private static bool isSoundON;
    private static bool isMusicON;
    private static int ballQuality = 0;
    private static float btnScale;
    private static bool btnIsRight = false;

    public static void Init()
    {
        // The ID is stored as text because PlayerPrefs has no 64-bit integer; ulong.Parse throws
        // if the stored text is not a number.
        id = ulong.Parse(PlayerPrefs.GetString(LocalDataManager.IDKey, "0"));
        playerAccount = PlayerPrefs.GetString(LocalDataManager.PlayerAccountKey);
        playerpassword = PlayerPrefs.GetString(LocalDataManager.PasswordKey);
        playerName = PlayerPrefs.GetString(LocalDataManager.PlayerNameKey);
        // Missing keys default to 1, so sound and music start on and ball quality starts at 1.
        isSoundON = PlayerPrefs.GetInt(LocalDataManager.IsSoundONKey, 1) > 0;
        isMusicON = PlayerPrefs.GetInt(LocalDataManager.IsMusicONKey, 1) > 0;
        ballQuality = PlayerPrefs.GetInt(LocalDataManager.BallQualityKey, 1);
        server = PlayerPrefs.GetString(ServerName);
        attentionNum = PlayerPrefs.GetInt(Attention);
        fansNum = PlayerPrefs.GetInt(Fans);
        enemyNum = PlayerPrefs.GetInt(Enemy);
        praiseNum = PlayerPrefs.GetInt(Praise);
        if (Application.platform != RuntimePlatform.Android)
        {
            // Antialiasing follows quality times four: quality 1 gives 4x, quality 2 gives 8x.
            QualitySettings.antiAliasing = LocalDataManager.BallQuality << 2;
        }
        // The generated name is only cached, not written, so IsFirstGame stays true until the
        // PlayerName setter saves a name.
        if (playerName.Length == 0)
            playerName = BaseGameNameUIPanel.GetName();

        btnScale = PlayerPrefs.GetFloat(LocalDataManager.BTN_SCALE,1);
        // A missing key defaults to 1, so the button starts on the right.
        btnIsRight = PlayerPrefs.GetInt(LocalDataManager.BTN_IS_RIGHT,1)>0?true:false;
    }

    /// <summary>
    /// 关注
    /// </summary>
    public static int AttentionNum
    {
        get { return attentionNum; }
        set
        {
            attentionNum = value;
            PlayerPrefs.SetInt(LocalDataManager.Attention, attentionNum);
        }
    }

    /// <summary>
    /// 粉丝
    /// </summary>
    public static int FansNum
    {
        get { return fansNum; }
        set
        {
            fansNum = value;
            PlayerPrefs.SetInt(LocalDataManager.Fans, fansNum);
        }
    }

    /// <summary>
    /// 后宫
    /// </summary>
    public static int EnemyNum
    {
        get { return enemyNum; }
        set { enemyNum = value;
        PlayerPrefs.SetInt(LocalDataManager.Enemy, enemyNum);
        }
    }
    /// <summary>
    /// 点赞
    /// </summary>
    public static int PraiseNum
    {
        get { return praiseNum; }
        set { praiseNum = value;
        PlayerPrefs.SetInt(LocalDataManager.Praise, praiseNum);
        }
    }
    /// <summary>
    /// True until a player name key exists in PlayerPrefs, which only the PlayerName setter writes.
    /// </summary>
    public static bool IsFirstGame
    {
        get{return !PlayerPrefs.HasKey(PlayerNameKey);}
    }
    public static string Server
    {
        get { return LocalDataManager.server; }
        set
        {
            LocalDataManager.server = value;
            PlayerPrefs.SetString(ServerName, LocalDataManager.server);
        }
    }
    public static ulong ID
    {
        get { return LocalDataManager.id; }
        set
        {
            LocalDataManager.id = value;
            PlayerPrefs.SetString(LocalDataManager.IDKey, LocalDataManager.id.ToString());
        }
    }

    public static string PlayerName
    {
        get { return LocalDataManager.playerName; }
        set
        {
            // Null or empty names are ignored and the old name is kept; this is the only setter
            // that calls PlayerPrefs.Save to flush right away.
            if (!string.IsNullOrEmpty(value))
            {
                LocalDataManager.playerName = value;
                PlayerPrefs.SetString(LocalDataManager.PlayerNameKey, LocalDataManager.playerName);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// 登陆账号
    /// </summary>
    public static string PlayerAccount
    {
        get { return LocalDataManager.playerAccount; }
        set
        {
            LocalDataManager.playerAccount = value;
            PlayerPrefs.SetString(LocalDataManager.PlayerAccountKey, LocalDataManager.playerAccount);
        }
    }

    public static string[] GetAccountList()
    {
        // Returns raw "id,account,password" entries; an empty or missing list yields an empty
        // array rather than one empty entry.
        string account = System.Uri.UnescapeDataString(PlayerPrefs.GetString(PlayerAccountListKey, string.Empty));
        if (account.Length == 0) return new string[0];
        return account.Split(':');
    }

    /// <summary>
    /// 添加账号 : ID,账号,密码
    /// </summary>
    /// <param name="id"></param>
    /// <param name="account"></param>
    /// <param name="pass"></param>
    public static void AddAccount(string id, string account, string pass)
    {
        // An empty account leaves the list untouched.
        if (!string.IsNullOrEmpty(account))
        {
            string acc = accountBuild(id, account, pass);
            string ids = id + ',';
            string accs = System.Uri.UnescapeDataString(PlayerPrefs.GetString(PlayerAccountListKey, string.Empty));
            // Prefixing ':' lets the first entry match too: with stored "7,a,p:12,b,q", id "2"
            // looks for ":2," and is appended, while id "12" finds ":12," and is replaced.
            if (!(':' + accs).Contains(':' + ids))
            {
                if (accs.Length > 0)
                {
                    PlayerPrefs.SetString(PlayerAccountListKey, System.Uri.EscapeDataString(accs + ':' + acc));
                }
                else
                {
                    PlayerPrefs.SetString(PlayerAccountListKey, System.Uri.EscapeDataString(acc));
                }
            }
            else
            {
            // An existing entry for the id is overwritten in place, so list order is kept.
            string[] accountsArray =accs.Split(':');
                    for (int i = 0; i < accountsArray.Length; i++)
                    {
                        if(accountsArray[i].StartsWith(ids))
                        {
                            accountsArray[i] = acc;
                            PlayerPrefs.SetString(PlayerAccountListKey, System.Uri.EscapeDataString(string.Join(":", accountsArray)));
                            break;
                        }
                    }
            }
        }
    }

    private static string accountBuild(string id, string account, string pass)
    {
        return id + ',' + account + ',' + pass;
    }

    public static string PlayerPassword
    {
        get { return playerpassword; }
        set
        {
            playerpassword = value;
            PlayerPrefs.SetString(LocalDataManager.PasswordKey, LocalDataManager.playerpassword);
        }
    }

    /// <summary>
    /// 音效
    /// </summary>
    public static bool IsSoundON
    {
        get { return isSoundON; }
        set
        {
            isSoundON = value;
            PlayerPrefs.SetInt(LocalDataManager.IsSoundONKey, isSoundON ? 1 : 0);
        }
    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    public static bool IsMusicON
    {
        get { return isMusicON; }
        set
        {
            isMusicON = value;
            PlayerPrefs.SetInt(LocalDataManager.IsMusicONKey, isMusicON ? 1 : 0);
        }
    }
    
    /// <summary>
    /// 对讲开关
    /// </summary>
    public static bool IsTalkON
    {
        get {
            // Stored 1 means on and 0 off; 2, also the value when nothing is stored, means on only
            // when the network is reached over LAN, such as Wi-Fi.
            return PlayerPrefs.GetInt(TalkKey, 2) == 1 ||
                (PlayerPrefs.GetInt(TalkKey, 2) == 2 && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
        }
        set 
        {
            Debuger.Log("Set IsTalkON: " + value);
            // The setter writes only 0 or 1; automatic mode comes back only through SetTalk(2).
            PlayerPrefs.SetInt(TalkKey, value ? 1 : 0);
        }
    }

    public static void SetTalk(int key)
    {
        // Out-of-range input is pulled into 0..2: 5 becomes 2 and -1 becomes 0.
        key = Mathf.Clamp(key, 0, 2);
        Debuger.Log("SetTalk:"+key);
        PlayerPrefs.SetInt(TalkKey, key);
    }

    /// <summary>
    /// 球的质量
    /// </summary>
    public static int BallQuality
    {
        get { return ballQuality; }
        set
        {
            ballQuality = value;
            if (Application.platform != RuntimePlatform.Android)
            {
                // Antialiasing is applied at once, except on Android, where it is left unchanged.
                QualitySettings.antiAliasing = value << 2;
            }
            PlayerPrefs.SetInt(LocalDataManager.BallQualityKey, ballQuality);
        }
    }

    /// <summary>
    /// 用于显示按爱情值排名，周末的时间戳
    /// </summary>
    public static int MyWeekRank
    {
        get
        {
            return PlayerPrefs.GetInt("MyWeekRank", 0);
        }
        set
        {
            PlayerPrefs.SetInt("MyWeekRank", value);
        }
    }

    public static bool IsOnIosComment
    {
        get
        {
            // True on the first read for each Driver.VERSION and false after, since that read
            // writes the marker key.
            if (PlayerPrefs.HasKey("IosComment" + Driver.VERSION))
            {

                return false;
            }
            PlayerPrefs.SetString("IosComment" + Driver.VERSION, "true");
            return true;
        }
    }

    //最后一次提示分享二维码的在第几张图
    public static int QRSharePicNum
    {
        // Defaults to picture 1 when never set.
        get { return PlayerPrefs.GetInt(QRSharePic, 1); }
        set
        {
            PlayerPrefs.SetInt(QRSharePic, value);
        }
    }

    public static float BtnScale
    {
        get { return btnScale; }
        set {
            btnScale = value;
            PlayerPrefs.SetFloat(LocalDataManager.BTN_SCALE, btnScale); }
    }

    public static bool BtnIsRight
    {
        get { return btnIsRight; }
        set { btnIsRight = value;
        PlayerPrefs.SetInt(LocalDataManager.BTN_IS_RIGHT, value?1:0); }
    }

    public static bool FlashHowShow
    {
        get 
        {
            // True only on the very first read ever; every read marks it as shown.
            bool b = PlayerPrefs.GetInt("FlashHowShow", 0) == 0;
            PlayerPrefs.SetInt("FlashHowShow",1);
            return b;
        }
    }

    public static int IsEmulator//是否是模拟器，0为未测试，1是手机,2是模拟器
    {
        get 
        {
            return PlayerPrefs.GetInt("isEmulator", 0);
        }
        set
        {
            PlayerPrefs.SetInt("isEmulator",value);
        }
    }

    //今天发过信件么0为没发过，1为已在界面提示过要减少发送次数
    public static int IsLoveUseNumTip
    {
        get
        {
            return PlayerPrefs.GetInt("IsLoveUseNumTip", 0);
        }
        set
        {
            PlayerPrefs.SetInt("IsLoveUseNumTip", value);
        }
    }
}
