/*
 * Runs the name-entry panel. Awake fills the version label and finds the input box and hint label,
 * either from fixed UIReference slots or from transform paths. It wraps the hint label in a
 * TextEffect that the panel's Update drives every frame. A typed name is trimmed, checked with
 * CheckTextSafe, cut to MaxNameLength and stored in LocalDataManager.PlayerName. StartGame then
 * takes one route: respawn on a matching live connection, the guide panel on a first game, or a
 * login chosen by room type. GetName builds random names from NameConfig entries.
 */
using Config.ConfigObj;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseGameNameUIPanel : BaseUIPanel
{
    public UIInput inputlabel; //输入文本框组件
    public UILabel inputErrorLabel;
    protected RoomType LoginType; //登陆类型
    private TextEffect texEffect;
    public UIReference r;

    // label 默认关闭的速度、
    private float labelCloseSpeed = 0.02f;

    // 用户输入框允许的最大字符长度
    private int MaxNameLength = 14;

    public override void Awake()
    {
        base.Awake();
        r = base.GetComponent<UIReference>();
        if (r != null)
        {
			string verLabel=string.Empty;
			Dictionary<string,string> verDic=new Dictionary<string, string>();
			verDic.Add("2.6.0","3.0.0");
			verDic.Add("2.8.0","3.0.0");
			verDic.Add("2.9.0","3.0.0");
			verDic.Add("3.0.0","3.0.0");
			// Only versions listed in verDic take this branch. The label is the mapped value, then
			// the local resource version, "*", and the version digits joined. For example, VERSION
			// "2.8.0" with local ver 5 gives "3.0.0(5*280)".
			if(Driver.VERSION != null 
				&& Driver.VERSION != string.Empty
				&& verDic.ContainsKey(Driver.VERSION))
			{
				string []verParts=Driver.VERSION.Split('.');
				string verDigits=string.Empty;
				foreach(string part in verParts)
				{
					verDigits=verDigits+part;
				}
				verLabel=verDic[Driver.VERSION]+string.Format("({0})",ResmgrNative.Instance.verLocal.ver.ToString()+"*"+verDigits);
			}
			// An empty, null or unlisted VERSION still has an empty verLabel here. For example,
			// "3.1.0" with local ver 5 shows "3.1.0(5*)".
			if(verLabel == string.Empty)
			{
				verLabel=(Driver.VERSION + string.Format("({0}*)",ResmgrNative.Instance.verLocal.ver));
            }
			r.ObjectList[0].GetComponent<UILabel>().text = verLabel;
        }
        // 得到 字符输入框、输入长度错误提示栏

        if (r != null && r.ObjectList.Count > 1)
        {
            inputlabel = r.ObjectList[2].GetComponent<UIInput>();
            inputlabel.defaultText = LanguageManager.GetLanguage("236");
            inputlabel.onSubmit.Add(new EventDelegate(OnInputOver));
            inputlabel.onReturnKey = UIInput.OnReturnKey.Submit;
            inputErrorLabel = r.ObjectList[3].GetComponent<UILabel>();
        }
        else
        {
            inputlabel = transform.Find("Box/InputName").GetComponent<UIInput>();
            inputlabel.defaultText = LanguageManager.GetLanguage("236");
            inputErrorLabel = transform.Find("Box/InputName/ErrorLabel").GetComponent<UILabel>();
        }
        // new 一个文本效果
        texEffect = new TextEffect(inputErrorLabel);

    }

    public override void Start()
    {
        base.Start();
        inputErrorLabel.text = string.Empty;
    }
    /// <summary>
    /// Picks one random entry from each '|'-separated key list, resolves both through
    /// LanguageManager and joins them. If the combined length is over 14, only the first part is
    /// returned; for example, 9 + 6 characters gives just the first part. A null config gives the
    /// fixed prefix plus a number from 0 to 999, since Random.Range with int bounds excludes the
    /// upper bound.
    /// </summary>
    static string GetConfigName(NameConfig nameConfig)
    {
        if (nameConfig == null)
        {
            return "PaoPao" + UnityEngine.Random.Range(0, 1000);
        }
        string[] name1 = nameConfig.NameKey1.Split('|');
        string[] name2 = nameConfig.NameKey2.Split('|');
        string name1Str = LanguageManager.GetLanguage(name1[UnityEngine.Random.Range(0, name1.Length)]);
        string name2Str = LanguageManager.GetLanguage(name2[UnityEngine.Random.Range(0, name2.Length)]);
        if ((name1Str.Length + name2Str.Length) > 14)
        {
            return name1Str;
        }
        return name1Str + name2Str;
    }

    /// <summary>
    /// Chooses a random NameConfig key; the exclusive int upper bound keeps the index inside the
    /// key list.
    /// </summary>
    public static string GetName()
    {
        Dictionary<string, NameConfig> nameConfig = NameConfig.Get();
        List<string> nameConfigKeys = new List<string>(nameConfig.Keys);
        string randomNameKey = nameConfigKeys[UnityEngine.Random.Range(0, nameConfigKeys.Count)];

        return GetConfigName(nameConfig[randomNameKey]);
    }

    /// <summary>
    /// Runs on submit. It saves the name only when something is left after TrimAll and the text
    /// passes CheckTextSafe. A failed check returns silently and leaves PlayerName unchanged.
    /// </summary>
    public void OnInputOver()
    {
        Debuger.Log("OnInputOver");
        inputlabel.value = UICenter.Trim(inputlabel.value);
        if (!string.IsNullOrEmpty(UICenter.TrimAll(inputlabel.value)))
        {
            if (!unsafeconfig.CheckTextSafe(inputlabel.value))
            {
                return;
            }
            // Keeps at most MaxNameLength characters, so a 20-character entry becomes its first
            // 14.
            inputlabel.value = inputlabel.value.Substring(0, Mathf.Min(MaxNameLength, inputlabel.value.Length));
            LocalDataManager.PlayerName = inputlabel.value;
        }

    }
    // 开始进入游戏
    public virtual void StartGame()
    {
        Debuger.Log("StartGame");
        // Read before the name is saved, so it reflects the state when the call began.
        bool isFirstGame = LocalDataManager.IsFirstGame;
        inputlabel.value = UICenter.Trim(inputlabel.value);
        if (!string.IsNullOrEmpty(UICenter.TrimAll(inputlabel.value)))
        {
            // Unlike OnInputOver, a failed text check here tells the player with a popup.
            if (!unsafeconfig.CheckTextSafe(inputlabel.value))
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("181"),PopMessageUIItem.PopType.Success);
                return;
            }
            inputlabel.value = inputlabel.value.Substring(0, Mathf.Min(MaxNameLength, inputlabel.value.Length));
            LocalDataManager.PlayerName = inputlabel.value;

            // 已经链接Team服务器，不需要再次链接
            if (NetManager.instance.isConnected && LoginType == PlayerManager.instance.curRoomType)
            {
                NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
                return;
            }

            // 第一次进游戏，必须新手引导
            if (isFirstGame)
            {
                NewGuidePanel.loginName = LocalDataManager.PlayerName;
                UICenter.instance.ChangePanel(UIPanelType.NewGuidePanel);
                return;
            }

            // 不是第一次进游戏，则进入重生
            switch (LoginType)
            {
                case RoomType.Free:
                    NetworkUpdater.instance.Login(LocalDataManager.PlayerName);
                    break;
                case RoomType.Team:
                    if (!NetManager.instanceTeam.isConnectedLoginOK)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("733"),PopMessageUIItem.PopType.Success);
                        return;
                    }
                    NetworkUpdater.instance.ReqStartTeamGame();
                    break;
            }
        }
        else
        {
            // Empty or whitespace-only input stops here without saving anything.
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"),PopMessageUIItem.PopType.Success);
        }
    }
    /// <summary>
    /// The random name is placed straight into the box; it is checked and truncated only when
    /// submitted or when StartGame runs.
    /// </summary>
    public void ChangeName()
    {
        inputlabel.value = GetName();
    }

    /// <summary>
    /// 文本框的效果
    /// </summary>
    public override void Update()
    {
        texEffect.Update();
    }

}

/// <summary>
/// Fades a UILabel. SetLabel shows text at full alpha and starts the fade. Each Update then lowers
/// alpha by labelCloseSpeed until it reaches zero and clears the text; at 0.02 per call, that takes
/// about 50 calls from alpha 1.
/// </summary>
public class TextEffect
{
    public TextEffect(UILabel text)
    {
        this.text = text;
    }

    UILabel text;

    // label 默认关闭的速度
    private float labelCloseSpeed = 0.02f;

    /// <summary>
    /// 设置文本
    /// </summary>
    /// <param name="contxt"></param>
    public void SetLabel(string contxt)
    {
        // A null label or empty text is ignored, leaving any running fade as it is.
        if (text != null && !string.IsNullOrEmpty(contxt))
        {
            text.color = new Color(text.color.r,text.color.g,text.color.b,1);
            text.text = contxt;
            isClose = true;
        }
    }

    // 是否要关闭
    bool isClose = false;

 
    public void Update()
    {
        if (isClose)
        {
            text.color -= new Color(0, 0, 0, labelCloseSpeed);
            // Once alpha reaches zero, the text is cleared and the fade stops until the next
            // SetLabel.
            if (text.color.a <= 0)
            {
                text.text = string.Empty;
                isClose = false;
            }
        }
    }
}
