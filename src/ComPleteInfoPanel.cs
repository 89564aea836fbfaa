/*
 * Registration form panel. Open clears the mail, user-name and password inputs, their pass flags
 * and check sprites, then selects male. Each Check method matches one input against a FormatMatch
 * pattern, stores the result in its flag and shows it through IsCorrect. Finish moves on to
 * PersonInfo only when all three flags are set, while Return goes there unconditionally. SelectMan
 * and SelectWoman move the sex marker onto the chosen transform and set isMan, and OnDestroy
 * detaches the change delegates from the inputs.
 */
using UnityEngine;

public class ComPleteInfoPanel : BaseUIPanel
{
    Transform manTrans;
    Transform womanTrans;
    Transform sexSignTrans;

    UISprite mailCheck;
    UISprite userCheck;
    UISprite passwordCheck;

    UIInput mailInput;
    UIInput userNameInput;
    UIInput passwordInput;

    EventDelegate changeMail;
    EventDelegate changUser;
    EventDelegate changePassword;

    bool isMailSuccess = false;
    bool isUserSuccess = false;
    bool isPasswordSuccess = false;

    bool isMan = true;
    private static readonly string MailFormat = "\\p{Alpha}\\w{2,15}[@][a-z0-9]{3,}[.]\\p{Lower}{2,}";

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.UserRegister;
        AddScript();
    }

    public void AddScript()
    {
    }

    public override void Open()
    {
        base.Open();
        mailInput.value = "";
        userNameInput.value = "";
        passwordInput.value = "";
        isMailSuccess = false;
        isUserSuccess = false;
        isPasswordSuccess = false;
        mailCheck.spriteName = "";
        userCheck.spriteName = "";
        passwordCheck.spriteName = "";
        SelectMan();
    }


    public void SelectMan()
    {
        // Both transforms must exist; otherwise the marker stays put and isMan keeps its earlier
        // value, even when Open calls this method.
        if (sexSignTrans != null && manTrans != null)
        {
            sexSignTrans.position = manTrans.position;
            isMan = true;
        }
    }

    public void SelectWoman()
    {
        if (sexSignTrans != null && womanTrans != null)
        {
            sexSignTrans.position = womanTrans.position;
            isMan = false;
        }
    }

    public void Finish()
    {
        // Only the Check methods set these flags and Open clears them, so Finish does nothing
        // until all three inputs have passed their pattern since the panel last opened.
        if (isMailSuccess && isUserSuccess && isPasswordSuccess)
        {
            Return();
            UICenter.instance.ChangePanel(UIPanelType.PersonInfo);
        }
    }

    public void Return()
    {
        UICenter.instance.ChangePanel(UIPanelType.PersonInfo);
    }

    private void CheckEmail()
    {
        isMailSuccess = FormatMatch.MatchRegex(FormatMatch.MailFormat, mailInput.value);
        IsCorrect(mailCheck, isMailSuccess);
    }

    private void CheckUserName()
    {
        isUserSuccess = FormatMatch.MatchRegex(FormatMatch.UserNameFormat, userNameInput.value);
        IsCorrect(userCheck, isUserSuccess);
    }

    private void CheckPassword()
    {
        isPasswordSuccess = FormatMatch.MatchRegex(FormatMatch.PassWordFormat, passwordInput.value);
        IsCorrect(passwordCheck, isPasswordSuccess);
    }

    private void IsCorrect(UISprite curSprite, bool isCorrect)
    {
        if (curSprite == null)
        {
            return;
        }
        // For example, a passing check gives sprite name Check_1 and a failing one Check_0.
        curSprite.spriteName = "Check_" + (isCorrect ? "1" : "0");
    }

    void OnDestroy()
    {
        mailInput.onChange.Remove(changeMail);
        userNameInput.onChange.Remove(changUser);
        passwordInput.onChange.Remove(changePassword);
    }
}
