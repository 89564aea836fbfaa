/*
 * Shows a pop-up with two modes, chosen by the static type field before the panel opens: following
 * another player by name, and logging in with an account and password. Open calls Set, which
 * arranges the widgets for the current mode. The Finish button sends either a follow request or a
 * login request, and OnFinish and OnLoginFinish close the panel only when the request succeeds.
 * Callers set the static fields type, InputNameString, ForceOpen and OnOtherLoginFinishOk before
 * opening, and ClosePanel resets them. FindPasswordPopPanel uses instance to read and fill the
 * input fields and to call Finish.
 */
using UnityEngine;
using System;
using usercmd;

public class ChangeNamePopPanel : BaseUIPopPanel {
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static ChangeNamePopPanel instance { get; private set; }
    public enum ChangeType
	{
		Non=0,
        AddAttention=3,  
		ChangeAccount=4,
	}
    private UILabel Name;//昵称Label
	private UILabel buttonName;//Button Label
	public UIInput inputName;
    public UIInput inputPassword;

    /// <summary>
    /// Set, Finish and OnFinish all branch on this value. Non matches no case, so Set leaves the
    /// layout as it was and Finish only trims the name.
    /// </summary>
    public static ChangeType type = ChangeType.Non;
	/// <summary>
	/// Used by the ChangeAccount layout to prefill the account field when it is not empty.
	/// </summary>
	public static string InputNameString = string.Empty;
    /// <summary>
    /// Used only when a login succeeds while the personal center panel is current. In every other
    /// case the login result goes to PlayerHandle.
    /// </summary>
    public static Action<RetLoginMsg,RetErrorMsg> OnOtherLoginFinishOk;
    public static bool ForceOpen = false;


	private string srcString=string.Empty;//输入框上的默认Label内容
	private string changeNamestr=string.Empty;
	private string TipPasswordstr = string.Empty;
	private string TipAttentionstr = string.Empty;

    private Transform CheckTF;
    public GameObject VisitorGO;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ChangeName;
        // Assigned before AddScript attaches the ChangeNumButton components.
        ChangeNumButton.SelfPanel = this;
        AddScript();
        instance = this;
    }
    public void AddScript()
    {
        // Every widget that Set and Finish use is looked up here by child path, so AddScript has
        // to run before Open.
        Name = Get<UILabel>(Get("InputName/Label"));
        inputName = Get<UIInput>(Get("InputName"));
        inputPassword = Get<UIInput>(Get("InputPassword"));
        buttonName = Get<UILabel>(Get("Check/Label"));
        srcString = inputName.value;//默认

        CheckTF = Get("Check");


        Add<ChangeNumButton>(Get("Check")).Button = ChangeNumButton.ButtonType.Finish;
        Add<ChangeNumButton>(Get("Collider")).Button = ChangeNumButton.ButtonType.Close;
        // VisitorGO is assigned only when this child exists in the prefab.
        if (Get("InputPassword/VisitorLabel") != null)
        {
            VisitorGO = Get("InputPassword/VisitorLabel").gameObject;
            Add<ChangeNumButton>(Get("InputPassword/VisitorLabel")).Button = ChangeNumButton.ButtonType.Visitor;
            Add<ChangeNumButton>(Get("InputPassword/FindPasswordLabel")).Button = ChangeNumButton.ButtonType.FindPassword;
            // The NGUI [u]…[-] markup underlines the text so the label reads as a link.
            Get<UILabel>(Get("InputPassword/VisitorLabel")).text = string.Format("[u]{0}[-]", LanguageManager.GetLanguage("1651"));
            Get<UILabel>(Get("InputPassword/FindPasswordLabel")).text = string.Format("[u]{0}[-]", LanguageManager.GetLanguage("1650"));
        }

		changeNamestr = LanguageManager.GetLanguage("260");
		TipPasswordstr = LanguageManager.GetLanguage("261");
		TipAttentionstr = LanguageManager.GetLanguage("262");
    }

    public override void Open()
    {
        base.Open();
        Set();
    }

    /// <summary>
    /// 设置
    /// </summary>
    public void Set()
    {
        // Handlers are cleared on every Set so that they do not pile up or carry over from earlier
        // openings.
        inputName.onChange.Clear();
        switch (type)
        {
            case ChangeType.AddAttention:
                // The password field is hidden, the name field moves up, the button moves down,
                // and the name field is emptied so the hint text shows.
                CheckTF.localPosition = new Vector3(0, -58.95001f);
                inputName.transform.localPosition = new Vector3(0, 59.75f);
                inputPassword.gameObject.SetActive(false);
                Name.text =LanguageManager.GetLanguage("274");//昵称
                inputName.inputType = UIInput.InputType.Standard;
                inputName.validation = UIInput.Validation.None;
				inputName.value=string.Empty;
                inputName.label.text = TipAttentionstr;
				buttonName.text=LanguageManager.GetLanguage("211");
                break;
            case ChangeType.ChangeAccount:
                CheckTF.localPosition = new Vector3(0, -75.4f);
                inputName.transform.localPosition = new Vector3(0, 122f);
                inputPassword.gameObject.SetActive(true);
                Name.text =LanguageManager.GetLanguage("204");//昵称
                inputName.inputType = UIInput.InputType.Standard;
                inputName.validation = UIInput.Validation.None;
                // The account is prefilled from InputNameString when it has text; otherwise the
                // hint shows. The password is cleared in both cases.
                if (InputNameString.Length > 0)
                    inputName.value = InputNameString;
                else
                {
					inputName.value = string.Empty ;
                    inputName.label.text = TipAttentionstr;
                }
                inputPassword.value = string.Empty;
				buttonName.text=LanguageManager.GetLanguage("106");

                // The visitor link is hidden when the login is opened from the personal center.
                VisitorGO.SetActive(UICenter.instance.CurUIPanel != UIPanelType.PersonalCenter);
                break;
        }

    }

    public void ClosePanel()
    {
        // Resetting the statics means the next opener starts from Non unless it sets type again.
        type = ChangeType.Non;
        InputNameString = string.Empty;
        ForceOpen = false;
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void Finish()
    {
        // An empty field is ignored without any message.
        if (string.IsNullOrEmpty(inputName.value))
        {
            return;
        }

        // Trimming happens before the comparison with the hint text, so a name padded with spaces
        // still matches.
        inputName.value = UICenter.Trim(inputName.value);
        switch (type)
        {
            case ChangeType.AddAttention:
				// Text equal to the hint string is treated as if nothing was typed.
				if(!inputName.value.Equals(TipAttentionstr))
				{
                NetworkUpdater.instance.HttpAddFollow(OnFinish, inputName.value);
				}
                break;
            case ChangeType.ChangeAccount:
				if(!inputName.value.Equals(TipAttentionstr) )
				{
                inputPassword.value = UICenter.Trim(inputPassword.value);
                // Trimming can reduce a name of only spaces to empty, and this check catches that
                // case.
                if (string.IsNullOrEmpty(inputName.value))
                {
                    PopMessageUIItem.Show(TipAttentionstr, PopMessageUIItem.PopType.Success, false);
                }
                else if (string.IsNullOrEmpty(inputPassword.value))
                {
                    PopMessageUIItem.Show(TipPasswordstr, PopMessageUIItem.PopType.Success, false);
                }
                else
                {
                    // The last argument is 0 here and 1 in Visitor, which sends empty credentials.
                    NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, inputName.value, inputPassword.value, 0);
                }
				}
                break;

        }
    }

    /// <summary>
    /// Only a success code closes the panel. On any other code the panel stays open with its input
    /// kept.
    /// </summary>
    private void OnFinish(RetErrorMsg msg)
    {

        if ((ResultCode)msg.RetCode == ResultCode.ErrorCodeOkay)
        {
            switch (type)
            {
                case ChangeType.AddAttention:
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("240"), PopMessageUIItem.PopType.Success, false);
                    // After a successful follow, the relation state is requested again.
                    NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationRetrunAddAttention,true);
                    break;
            }
            ClosePanel();
        }
    }

    private void OnLoginFinish(RetLoginMsg login, RetErrorMsg msg)
    {
        // A login counts as successful only when there is no error message and a login message is
        // present.
        if (msg == null && login != null)
        {

            if (UICenter.instance.CurUIPanel == UIPanelType.PersonalCenter && OnOtherLoginFinishOk != null)
                OnOtherLoginFinishOk(login, msg);
            else
                PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);

            ClosePanel();
        }

    }

    public void Visitor()
    {
        NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, string.Empty,string.Empty, 1);
    }
    /// <summary>
    /// FindPasswordPopPanel copies inputName into its own account field when it opens.
    /// </summary>
    public void FindPassword()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.FindPasswordPopPanel);
    }
}
