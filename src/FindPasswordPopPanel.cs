/*
 * Resets an account's password by verifying a phone number with a code. SendToPhoneBtn asks the
 * login server to text a code. BindBtn sends the new password together with the code; on success
 * it copies the account and password into ChangeNamePopPanel and calls its Finish. Both requests
 * go through the HttpRequest coroutine, which builds a form from name/value pairs and runs the
 * callback only when the JSON reply's Err is 0. sendTime holds the time of the last successful
 * code send and drives a 62-second cooldown, which showdelaygetcode displays and Open resumes. The
 * panel depends on ChangeNamePopPanel.instance having been created.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections;
using LitJson;

public class FindPasswordPopPanel : BaseUIPopPanel
{
    private UIReference bindingRef;
    private UIPlayTween bindingPlayTween;
    private UIInput bindingAccount;
    private UIInput bindingPassword;
    private UIInput bindingPhoneNum;
    private UIInput bindingCode;
    private UISprite getcodeSprite;
    private UILabel getcodelable;
    /// <summary>
    /// Starts at -100 so the cooldown has already passed at startup. With Time.time at 0, the
    /// elapsed value is 0 - (-100) = 100, which is more than 62.
    /// </summary>
    private float sendTime = -100;

    public override void Awake()
    {
        base.Awake();
        bindingRef = GetComponent<UIReference>();
        bindingPlayTween = GetComponent<UIPlayTween>();
        // The ObjectList indices are fixed by the prefab: 0 and 7 close the panel, 1–4 are the
        // inputs, 5 is the send button, 6 confirms, and 8 is the send button's label.
        bindingRef.ObjectList[0].AddComponent<UIEventListener>().onClick = CloseBindingBtn;
        bindingRef.ObjectList[7].AddComponent<UIEventListener>().onClick = CloseBindingBtn;
        bindingAccount = bindingRef.ObjectList[1].GetComponent<UIInput>();
        bindingPassword = bindingRef.ObjectList[2].GetComponent<UIInput>();
        bindingPhoneNum = bindingRef.ObjectList[3].GetComponent<UIInput>();
        bindingCode = bindingRef.ObjectList[4].GetComponent<UIInput>();
        bindingRef.ObjectList[5].AddComponent<UIEventListener>().onClick = SendToPhoneBtn;
        bindingRef.ObjectList[6].AddComponent<UIEventListener>().onClick = BindBtn;

        getcodeSprite = bindingRef.ObjectList[5].GetComponent<UISprite>();
        getcodelable = bindingRef.ObjectList[8].GetComponent<UILabel>();
    }

    public override void Open()
    {
        base.Open();
        bindingAccount.value = ChangeNamePopPanel.instance.inputName.value;
        bindingPassword.value = string.Empty;
        bindingCode.value = string.Empty;
        bindingPhoneNum.value = string.Empty;
        getcodeSprite.spriteName = "bg_yuanlv";
        getcodelable.text = LanguageManager.GetLanguage("1606");
        // Reopening during a cooldown restarts the countdown from the stored time. For example, a
        // code sent at 10 s and a reopen at 40 s gives 30 ≤ 62, so about 32 s remain.
        if (Time.time - sendTime <= 62f)
        {
            StopAllCoroutines();
            StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));

        }
    }
    private void CloseBindingBtn(GameObject go)
    {
        // Closing returns to the login panel in ChangeAccount mode rather than to no panel.
        ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
        UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
    }
    private void SendToPhoneBtn(GameObject go)
    {
        bindingAccount.value = UICenter.Trim(bindingAccount.value);
        int usernamelen = UICenter.GetStringCharLength(bindingAccount.value);
        // The account must measure 2–14 by GetStringCharLength and pass CheckAccount. BindBtn
        // applies the same rule.
        if (usernamelen > 14 || usernamelen < 2 || !UICenter.CheckAccount(bindingAccount.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success, false);
            return;
        }

        if (!UnSafeTextCheck.CheckTextSafe(bindingAccount.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success, false);
            return;
        }

        string phonenum = bindingPhoneNum.value;
        // The phone number is checked only for exactly 11 characters.
        if (phonenum.Length == 11)
        {
            Action OnSendToPhoneOK = () =>
            {
                Debuger.Log("已发送");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success, false);
                // sendTime changes only when the server reports success, so a failed send does not
                // start a cooldown.
                sendTime = Time.time;
                StopAllCoroutines();
                StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
            };
            // A click during the cooldown does nothing and shows no message.
            if (Time.time - sendTime > 62f)
            {
                // The account is URL-escaped; the phone number is sent unchanged.
                StartCoroutine(HttpRequest("/authcode", OnSendToPhoneOK, "a", Uri.EscapeDataString(bindingAccount.value), "tel", phonenum));
            }
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success, false);

        }
    }
    private void BindBtn(GameObject go)
    {
        bindingAccount.value = UICenter.Trim(bindingAccount.value);
        bindingPassword.value = UICenter.Trim(bindingPassword.value);
        int usernamelen = UICenter.GetStringCharLength(bindingAccount.value);
        if (usernamelen > 14 || usernamelen < 2 || !UICenter.CheckAccount(bindingAccount.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        if (!UnSafeTextCheck.CheckTextSafe(bindingAccount.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        // The password's plain string length must be 6–14, and it must pass CheckPassword.
        if (bindingPassword.value.Length < 6 || bindingPassword.value.Length > 14 || !UICenter.CheckPassword(bindingPassword.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("295"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        if (bindingPhoneNum.value.Length != 11)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        // The code must be at least 6 characters long; there is no upper limit.
        if (bindingCode.value.Length < 6)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success, false);
            return;
        }

        // Whether Finish logs in depends on ChangeNamePopPanel.type at the moment it runs.
        Action OnBindOK = () =>
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success, false);
            ChangeNamePopPanel.instance.inputName.value = bindingAccount.value;
            ChangeNamePopPanel.instance.inputPassword.value = bindingPassword.value;
            ChangeNamePopPanel.instance.Finish();
        };

        // The password is sent as its SecretInfo.ToMd5 value, not as plain text.
        StartCoroutine(HttpRequest("/passwd", OnBindOK, "a", Uri.EscapeDataString(bindingAccount.value), "p", SecretInfo.ToMd5(bindingPassword.value),"tel", bindingPhoneNum.value, "code", bindingCode.value));
    }
    private IEnumerator HttpRequest(string head, Action ok, params System.Object[] args)
    {
        string url = NetworkUpdater.LoginServer + head;
        MForm form = new MForm(url);
        // The args are read as alternating name and value. A trailing unpaired arg is dropped; for
        // example, 5 args give 5/2 = 2 pairs.
        int argLen = args.Length / 2;
        for (int i = 0; i < argLen; i++)
        {
            form.AddField(args[i * 2].ToString(), args[i * 2 + 1].ToString());
        }
        WWW www = new WWW(form.ToUString());
        Debuger.Log("[请求]" + www.url);
        yield return www;
        // A transport error is only logged, and no callback runs.
        if (www.error == null && www.text != null)
        {
            Debuger.Log("[请求返回]" + www.text);
            JsonData json = JsonMapper.ToObject(www.text);
            uint code = uint.Parse(json["Err"].ToString());
            switch (code)
            {
                case 0:
                    if (ok != null)
                        ok();
                    break;
                default:
                    usercmd.RetErrorMsg msg = null;
                    // Params is parsed only when the reply text contains "Params" anywhere.
                    // Otherwise ErrCodeTips receives a null message.
                    if (www.text.Contains("Params"))
                    {
                        msg = new usercmd.RetErrorMsg();
                        msg.RetCode = code;
                        msg.Params = uint.Parse(json["Params"].ToString());
                    }

                    NetworkUpdater.ErrCodeTips(code, msg);

                    break;
            }

        }
        else
            Debuger.Log("[请求返回]" + www.error);
    }

    private IEnumerator showdelaygetcode(UISprite back, UILabel lable)
    {
        back.spriteName = "zd_kaishi";
        // The remaining time is 62 - (now - sendTime), and the loop subtracts 1 per one-second
        // wait. For a send that has just happened, it runs about 62 times. The label value is
        // recomputed from the clock on each tick, not from time.
        float time = 62f - Time.time + sendTime;
        while (time > 0)
        {
            lable.text = LanguageManager.GetLanguage("1621", (int)((62f - Time.time + sendTime) * 0.96f));
            yield return new WaitForSeconds(1f);
            time--;
        }
        // Once the countdown ends, the button sprite and label go back to their idle state.
        back.spriteName = "bg_yuanlv";
        lable.text = LanguageManager.GetLanguage("1606");
    }
}
