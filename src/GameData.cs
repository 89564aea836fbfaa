/*
 * Boots the game scene and holds shared gameplay constants and formulas. Awake does three things.
 * It picks the language, sets the static instance and loads resources. Its callback then parses
 * config and runs InitScript, which attaches the runtime components and fills the static LocalFont
 * and Back. The static helpers convert integer angles and coordinates to vectors. They also derive
 * speed, force and drag from a ball's radius, and getDrag, getInForce and getDeviceSpeed all build
 * on getSpeed and getForce.
 */
using UnityEngine;
using System;

public class GameData : MonoBehaviour
{
    public const string UIPath = "UIPrefab/";
    public const string IconMaterialPath = "IconMaterial/";
	public const int MapSize = 300;

	// 力常量
	public const float Power = 10000f;
    /// <summary>
    /// ToVec3 divides integer coordinates by this, so 100 units make one world unit.
    /// </summary>
    public const float SizeAcc = 100f;
	public const float StartScore = 10f;
    public const float SpitScore = 14f;

	// 玩家条件
	public const float ProtectDevideScore = 200f;
    /// <summary>
    /// Stays null until InitScript loads it, so readers such as TargetNameScale check it before
    /// use.
    /// </summary>
    public static Font LocalFont;
 

    public static MeshRenderer Back;
    public static GameData instance { get; private set; }
    void Awake()
    {
        // The language is chosen before anything loads, so every later GetLanguage call resolves
        // against it.
        LanguageManager.currLanguage = Application.systemLanguage;
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Application.targetFrameRate = 60;
        Debuger.EnableLog = false;
        instance = this;
     

        // If LoadRes throws, the catch parses config and runs InitScript directly, so the scripts
        // are still attached.
        try
        {
            ResManager.LoadRes(delegate()
            {
                // Config must be parsed first, because InitScript reads a game config entry right
                // away.
                Config.ConfigManager.Instance.Parse();
                InitScript();
            });
        }
        catch 
        {
            Config.ConfigManager.Instance.Parse();
            InitScript();
        }


    
        DrawData.New();//初始化表

    }
    
    void InitScript()
    {
        // The optional component is added only when the config entry exists and equals "1", and
        // only if Driver's object has none yet.
        if (Config.ConfigManager.Instance.GetGameConfig("Bugly") != null && Config.ConfigManager.Instance.GetGameConfig("Bugly").Config == "1")
        {
            if (Driver.Instance.gameObject.GetComponent<BuglyScripts>() == null)
            {
                this.gameObject.AddComponent<BuglyScripts>();
            }
        }
        //创建脚本
        this.gameObject.AddComponent<CameraFollow>();
        this.gameObject.AddComponent<NetworkUpdater>();
        this.gameObject.AddComponent<P2PWorkUpdate>();
        this.gameObject.AddComponent<GameLogTool>();

        this.gameObject.AddComponent<SoundManager>();
        this.gameObject.AddComponent<MicPhoneCenter>();
        this.gameObject.AddComponent<AppStore>();
        this.gameObject.AddComponent<DXLoad>();
        // Both scene objects are found by name, so they must exist when InitScript runs.
        GameObject.Find("UI Root").AddComponent<UICenter>();
        GameObject.Find("BallRoot").AddComponent<PlayerManager>();

        Back = GameObject.Find("Back").GetComponent<MeshRenderer>();

        LocalFont = Resources.Load<Font>("yuehei");

        //分享
        this.gameObject.AddComponent<ShareTool>();

        Debuger.Log("LanguageManager.currLanguage: " + LanguageManager.currLanguage);
        LocalDataManager.Init();

    }

    /// <summary>
    /// An empty value means not yet loaded; the getter fills it once and then returns the cached
    /// string.
    /// </summary>
    public static string _HttpLoginSecretKey = string.Empty;
    /// <summary>
    ///  加密的秘钥
    /// </summary>
    public static string HttpLoginSecretKey
    {
       
        // Looks up the "key" text asset through ResManager first and falls back to Resources. It
        // decodes each byte in place with the BitCryto instance after Reset, then reads the result
        // as UTF-8. If neither source has the asset, a fixed string is cached instead. A key that
        // decodes to an empty string is never cached, so the lookup repeats on every read.
        get
        {
            if (_HttpLoginSecretKey == string.Empty)
            {
                short[] psw = { 0, 0, 0, 0, 0, 0, 0, 0 };
                BitCryto btCryto = new BitCryto(psw);
                TextAsset pswTxt = ResManager.GetResouse<TextAsset>("key");
                if (pswTxt == null)
                {
                    pswTxt = Resources.Load<TextAsset>("key"); ;
                }
                if (pswTxt != null)
                {
                   
                    var bytes = pswTxt.bytes;

                    btCryto.Reset();
                    for (int i = 0, length = bytes.Length; i < length; i++)
                    {
                        bytes[i] = btCryto.Decode(bytes[i]);
                    }

                    _HttpLoginSecretKey = System.Text.Encoding.UTF8.GetString(bytes);
                }
                else
                {
                    _HttpLoginSecretKey = "YOUR_HTTP_LOGIN_SECRET_KEY";
                }
            }

            return _HttpLoginSecretKey;
        }
    }
 
	/// <summary>
	/// Turns whole degrees into a unit vector on the XY plane with y negated: 0 gives (1,0,0) and
	/// 90 gives (0,-1,0).
	/// </summary>
	public static Vector3 WayToVec3(int way)
	{
		Vector3 vec3 = Vector3.zero;
		vec3.x = Mathf.Cos(way * Mathf.Deg2Rad);
		vec3.y = -Mathf.Sin(way * Mathf.Deg2Rad);
		return vec3;
	}

	/// <summary>
	/// Inverse of WayToVec3: z is dropped and the unsigned angle from +x is truncated to an int.
	/// Vectors with positive y map into 180–360, so (0,-1) gives 90 and (0,1) gives 270.
	/// </summary>
	public static int Vec3ToWay(Vector3 dir)
	{
		dir.z = 0;
		if (dir.y > 0)
		{
			return 360 - (int)Vector3.Angle(Vector3.right, dir);
		}
		else
			return (int)Vector3.Angle(Vector3.right, dir);
	}

    /// <summary>
    /// Scales integer coordinates by SizeAcc: (250, -30) becomes (2.5, -0.3, 0).
    /// </summary>
    public static Vector3 ToVec3(int x, int y)
    {
        Vector3 vec3 = Vector3.zero;
        vec3.x = x / SizeAcc;
        vec3.y = y / SizeAcc;
        return vec3;
    }

    /// <summary>
    /// 在范围内
    /// </summary>
    /// <param name="value"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static bool InRange(float value, float min, float max)
    {
        // Both bounds are exclusive: InRange(5, 5, 10) is false.
        if (value > min && value < max)
        {
            return true;
        }
        else
            return false;
    }

	// 计算吞噬融合时间
	public static float GetBlendTime(float randius)
	{
        // Returns an absolute time, not a duration: radius 2 at Time.time 30 gives 58.
        return (Time.time + randius * 14);
	}

	public static float getSpeed(float radius)
	{
		// Speed falls as radius grows and is capped at 5. Radius 0 gives 9.7, capped to 5; radius
		// 2 gives 3.7; radius 8 gives 1.7. For non-negative radius it stays above 0.7.
		return Mathf.Min(5f, 9f / (radius + 1f) + 0.7f);
	}
	
	public static float getForce(float speed)
	{
		float power = Power;
		// A zero or negative speed skips the division and gets the full Power. Otherwise the force
		// is Power over speed, capped at Power: speed 5 gives 2000, and speed 0.5 gives 20000,
		// clamped to 10000.
		if (speed > 0)
		{
			power = Mathf.Clamp(GameData.Power / speed, 0f, power);
		}
		return power;
	}
	
	public static float getDrag(float radius)
	{
		// For non-negative radius, drag runs from 2000 up to 10000: radius 0 gives 2000, and
		// radius 2 gives about 2703.
		return getForce(getSpeed(radius));
	}
	
	/// <summary>
	/// 计算两个小圆相交部分引起的力的阻碍
	/// </summary>
	/// <param name="radius1"></param>
	/// <param name="radius2"></param>
	/// <returns></returns>
	public static float getInForce(float radius1, float radius2)
	{
		// drag1 always holds the larger ball's drag and drag2 the smaller's, so argument order
		// does not change the result.
		float drag1 = 0, drag2 = 0;
		if (radius1 < radius2)
		{
			drag1 = getDrag(radius2);
			drag2 = getDrag(radius1);
		}
		else
		{
			drag1 = getDrag(radius1);
			drag2 = getDrag(radius2);
		}
		float ratio = 1.2f;
		// With radii 0 and 2, drag1 is about 2703 and drag2 is 2000. The first term is 400 and the
		// second is 0.2·2703·2000/(2000+1.2·2703), about 206, so 206 is returned.
		return Mathf.Min(0.2f * drag2, (ratio - 1) * drag1 * drag2 / (drag2 + ratio * drag1));
	}
	
	/// <summary>
	/// 计算两个大圆相交部分引起的力
	/// </summary>
	/// <param name="length"></param>
	/// <returns></returns>
	public static float getOutForce(float length)
	{
		// Linear in overlap length: 0.3 gives 1500.
		return length * GameData.Power * 0.5f;
	}

	/// <summary>
	/// 转向速度
	/// </summary>
	/// <param name="radius"></param>
	/// <returns></returns>
	public static float getDeviceSpeed(float radius)
	{
        // Four times getSpeed, so at most 20; radius 2 gives 14.8.
        return 4 * getSpeed(radius);
	}

  
    public static UnityEngine.Color32 ComposeItemColor
    {
        get
        {
            return new Color32(129, 206, 120, 255);
        }
    }
    public static UnityEngine.Color32 ComposeBtnColor
    {
        get
        {
            return new Color32(44, 186, 27, 255);
        }
    }
}
