/*
 * Drives the personal account page. It finds its widgets by path and by UIReference index, fills
 * them from the cached self detail info on Open, and sends profile edits, account switches and
 * phone binding to the server. After each successful change it logs in again through HttpReqLogo.
 * OnLoginFinish then requests fresh detail info, and OnReqDetailSelf stores it and calls
 * RefreshInfo, so the page redraws from server data rather than from its own edits. The sex and
 * show-area toggles stay in isMan and isDrawArea until Finish sends them. sendTime is shared by
 * the code-request button and the countdown coroutine to keep a 62-second wait between codes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AccountInfoPage : BaseUIPanel {
    /// <summary>
    /// Index-based lookup of scene objects. The indices used here (1–7 and 10–14) must match the
    /// prefab's ObjectList, and every use is skipped when the component is absent.
    /// </summary>
    private UIReference r;
    private UISprite man;
    private UISprite woman;
    private UISprite drawArea;
    private UITexture Icon;

    private UISprite Country;
    private UILabel Local;

    private UIPopupList AccountPop;
    private UIInput accountinput;
    private UISprite accountErr;
    private GameObject accountBack;

    private UIInput mailinput;
    private UISprite mailErr;
    private GameObject mailBack;

    private UIInput old;
    private UISprite oldErr;

    private UIInput password;
    private UISprite passwordErr;

    private UITexture BoxIcon;


    /// <summary>
    /// Pairs the Country sprite with the Local label in AddScript and draws province and city in
    /// RefreshInfo.
    /// </summary>
    private CountryAndCityItem countryCityItem = new CountryAndCityItem();

    private bool isMan = true;//男性
    private bool isDrawArea = false;//显示地区

    public override void Awake() {
        base.Awake();
        // Gives AccountInfoButton a static reference to this panel before the buttons below are
        // created.
        AccountInfoButton.SelfPanel = this;
        r = GetComponent<UIReference>();
        AddScript();
        BindInit();
    }

    public void AddScript() {
        man = Get<UISprite>(Get("Man/Doom"));
        woman = Get<UISprite>(Get("Woman/Doom"));
        drawArea = Get<UISprite>(Get("DrawArea/Doom"));
        Local = Get<UILabel>(Get("Area/Local"));
        Country = Get<UISprite>(Get("Area/Country"));
        Icon = Get<UITexture>(Get("Icon"));
        AccountPop = Get<UIPopupList>(Get("Account"));
        // Switching the selected entry starts a login or the add-account popup; see
        // OnAccountPopListChange.
        AccountPop.onChange.Add(new EventDelegate(OnAccountPopListChange));
        accountinput = Get<UIInput>(Get("UserName"));
        accountErr = Get<UISprite>(Get("UserName/Err"));
        accountBack = Get("UserName/Sprite").gameObject;
        mailinput = Get<UIInput>(Get("Mail"));
        mailErr = Get<UISprite>(Get("Mail/Err"));
        mailBack = Get("Mail/Sprite").gameObject;
        password = Get<UIInput>(Get("Secret"));
        passwordErr = Get<UISprite>(Get("Secret/Err"));
        old = Get<UIInput>(Get("Old"));
        oldErr = Get<UISprite>(Get("Old/Err"));

        Add<AccountInfoButton>(Get("Sure")).Button = AccountInfoButton.ButtonType.Finish;
        Add<AccountInfoButton>(Get("Man")).Button = AccountInfoButton.ButtonType.Sex_Man;
        Add<AccountInfoButton>(Get("Woman")).Button = AccountInfoButton.ButtonType.Sex_Woman;
        Add<AccountInfoButton>(Get("DrawArea")).Button = AccountInfoButton.ButtonType.Draw_Area;
        countryCityItem.Set(Country, Local);

        // Error sprites start invisible; delayShowErrTip fades them in and out when a check fails.
        accountErr.alpha = 0;
        mailErr.alpha = 0;
        passwordErr.alpha = 0;
        oldErr.alpha = 0;

        if (r!=null) {
            BoxIcon = r.ObjectList[14].GetComponent<UITexture>();
        }

        // A login finished from ChangeNamePopPanel goes down the same success path as the other
        // logins on this page.
        ChangeNamePopPanel.OnOtherLoginFinishOk = OnLoginFinish;
    }


    public override void Open() {
        base.Open();
        RefreshInfo();
    }

    public void RefreshInfo() {
        // Nothing is drawn until the self detail info has been received.
        if (UINetData.Instance.SelfPlayerDetailInfo != null) {
            usercmd.RetDetailInfo info = UINetData.Instance.SelfPlayerDetailInfo;

            accountErr.alpha = 0;
            mailErr.alpha = 0;
            passwordErr.alpha = 0;
            oldErr.alpha = 0;

            WatchPersonInfoPage.SetIcon(info, Icon);

            // Location holds the province in its high 16 bits and the city in its low 16 bits. For
            // example, 0x000A0003 gives province 10 and city 3.
            uint provinceID = info.Location >> 16;
            uint cityID = info.Location & 0x0000FFFF;
            countryCityItem.Rend(provinceID, cityID);
            accountinput.value = info.Account;
            // The password field is filled with the fixed string "000000". Finish treats that
            // exact value as unchanged and sends the stored password instead.
            password.value = "000000";

            old.value = info.Age.ToString();
            // Sex 0 selects man; any other value selects woman.
            isMan = info.Sex == 0 ? true : false;
            isDrawArea = info.ShowPos;
            SetSex(isMan);
            DrawSprite(drawArea, isDrawArea);

            if (BoxIcon != null) {
                // The box texture is hidden when IconBox is 0, but it is still looked up.
                BoxIcon.enabled = info.IconBox!=0;
                BoxIcon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.HonorConfig.GetCircleIconByID((int)info.IconBox));
            }
            // Object 10 belongs to both the bound and the unbound groups. In each branch the call
            // that shows it comes last; reversing the order would leave it hidden.
            if (info.IsBind) {
                ShowNoBind(false);
                ShowBinding(false);
                ShowBinded(true);
            } else {
                ShowBinded(false);
                ShowBinding(false);
                ShowNoBind(true);
            }

            SetAccountPopList();

            PersonalCenterPanel.instance.RedInit();
        }
    }

    private void SetAccountPopList() {
        // Each stored account is a comma-separated entry with at least two fields. Field 1 is the
        // shown text, and field 2, when present, becomes the item data that OnAccountPopListChange
        // passes in the password position of HttpReqLogo.
        AccountPop.Clear();
        string[] accountlist = LocalDataManager.GetAccountList();
        foreach (var account in accountlist) {
            string[] fields = account.Split(',');
            AccountPop.AddItem(fields[1], fields.Length > 2 ? fields[2] : string.Empty);
        }
        // With fewer than six stored accounts, an extra entry with data "293" is appended. With
        // six or more it is left out.
        if (accountlist.Length < 6) {
            AccountPop.AddItem(LanguageManager.GetLanguage("293"), "293");
        }
        // If selecting the current account raises onChange, the handler ignores it because the
        // value equals PlayerAccount.
        AccountPop.value = LocalDataManager.PlayerAccount;
    }

    private void OnAccountPopListChange() {
        // Selections equal to the current account are ignored, which also covers the reset queued
        // below.
        if (!AccountPop.value.Equals(LocalDataManager.PlayerAccount)) {
            // Data "293" marks the extra entry from SetAccountPopList. That entry opens the
            // change-name popup in account mode instead of logging in.
            if (!((string)AccountPop.data).Equals("293")) {
                NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, AccountPop.value, (string)AccountPop.data);
            } else {
                ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
            }
            // The popup is queued back to the current account, so the reset runs after this
            // callback returns. It moves only when a later RefreshInfo rebuilds the list from
            // PlayerAccount.
            Loom.QueueOnMainThread(delegate {
                AccountPop.value = LocalDataManager.PlayerAccount;
            });
        }
    }

    public void OnLoginFinish(usercmd.RetLoginMsg login, usercmd.RetErrorMsg msg) {
        // Only a login with no error and a non-null reply continues. It records the id and
        // account, requests the detail info that OnReqDetailSelf handles, and shows message "242".
        // Failures change nothing here.
        if (msg == null && login != null) {
            PlayerHandle.Instance.OnRecordIDAndAccount(login, msg);
            msg = new usercmd.RetErrorMsg();
            msg.RetCode = 0;
            NetworkUpdater.instance.HttpReqDetailInfoSelf(OnReqDetailSelf);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success);
        }
    }

    private void SetSex(bool isMan) {
        DrawSprite(man, isMan);
        DrawSprite(woman, !isMan);
    }

    /// <summary>
    /// A null sprite is skipped, and an empty sprite name hides the mark.
    /// </summary>
    private void DrawSprite(UISprite sprite, bool isDraw) {
        if (sprite == null) return;
        sprite.spriteName = isDraw ? "duigou" : string.Empty;
    }

    public void Finish() {
        // The values are sent as numbers: sex 0 for man and 1 for woman, pos 1 to show the area.
        int sex = isMan ? 0 : 1;
        int pos = isDrawArea ? 1 : 0;
        // Trimmed values are written back, so the fields show exactly what is checked and sent.
        accountinput.value = UICenter.Trim(accountinput.value);
        mailinput.value = UICenter.Trim(mailinput.value);
        old.value = UICenter.Trim(old.value);
        password.value = UICenter.Trim(password.value);
        int temp_old = 0;
        // The checks stop at the first failure: first the password must be 6–14 characters and
        // pass CheckPassword, then the age must be 1–3 characters that parse as int. For example,
        // "25" passes, while "1000", "" or "abc" fail.
        if (password.value.Length < 6 || password.value.Length > 14 || !UICenter.CheckPassword(password.value)) {
            showErrTip(passwordErr);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("295"), PopMessageUIItem.PopType.Success);
            return;
        } else if (old.value.Length > 3 || old.value.Length < 1 || !int.TryParse(old.value, out temp_old)) {
            showErrTip(oldErr);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("296"), PopMessageUIItem.PopType.Success);
            return;
        } else {
            // An unchanged "000000" sends LocalDataManager.PlayerPassword; any other text is sent
            // as its MD5.
            string passwordstr = "000000";
            if (password.value.Equals("000000")) {
                passwordstr = LocalDataManager.PlayerPassword;
            } else {
                passwordstr = SecretInfo.ToMd5(password.value);
            }
            // On RetCode 0 it logs in again with the account field and the same password string,
            // which reloads the page.
            System.Action<usercmd.RetErrorMsg> action = (err) => {
                if (err.RetCode == 0) {
                    NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, accountinput.value, passwordstr);
                }
            };
            // Arguments go as key/value pairs: s is sex, n is the age text, p is the password and
            // pos is the show-area flag.
            NetworkUpdater.instance.HttpSetAccount(action, "s", sex, "n", old.value, "p", passwordstr, "pos", pos);
        }

    }
    /// <summary>
    /// Stores the fresh info and redraws the page. On an error the cached info is left as it was.
    /// </summary>
    private void OnReqDetailSelf(usercmd.RetDetailInfo info, usercmd.RetErrorMsg msg) {
        if (msg == null && info != null) {
            UINetData.Instance.SelfPlayerDetailInfo = info;
            RefreshInfo();
        }
    }
    /// <summary>
    /// Only the local flag and tick change here; the server sees the value on Finish.
    /// </summary>
    public void DrawArea() {
        isDrawArea = !isDrawArea;
        DrawSprite(drawArea, isDrawArea);
    }
    public void SelectWoman() {
        isMan = false;
        SetSex(isMan);
    }
    public void SelectMan() {
        isMan = true;
        SetSex(isMan);
    }

    private void showErrTip(UISprite err) {
        StartCoroutine(delayShowErrTip(err));
    }

    /// <summary>
    /// Fades the sprite in over about one second and back out over about one second, stepping by
    /// frame time. StopAllCoroutines in the binding code also halts a fade midway.
    /// </summary>
    private IEnumerator delayShowErrTip(UISprite err) {
        float time = 1;
        while (time > 0) {
            err.alpha = 1 - time;
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }
        while (time < 1) {
            err.alpha = 1 - time;
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Objects for the bound state. Object 10 is shared with ShowNoBind.
    /// </summary>
    private void ShowBinded(bool show) {
        if(r!=null){
            r.ObjectList[1].SetActive(show);
            r.ObjectList[2].SetActive(show);
            r.ObjectList[3].SetActive(show);
            r.ObjectList[4].SetActive(show);
            r.ObjectList[5].SetActive(show);
            r.ObjectList[6].SetActive(show);
            r.ObjectList[7].SetActive(show);
            r.ObjectList[10].SetActive(show);
        }
    }

    private void ShowNoBind(bool show) {
        if (r != null) {
            r.ObjectList[10].SetActive(show);
            r.ObjectList[11].SetActive(show);
        }
    }

    /// <summary>
    /// Object 12 is the binding form that BindInit wires up.
    /// </summary>
    private void ShowBinding(bool show) {
        if (r != null) {
            r.ObjectList[12].SetActive(show);
        }
    }

    /// <summary>
    /// Reads the form's inputs from its own UIReference on object 12 and hooks its buttons. Object
    /// 13 opens the form, form entries 0 and 7 close it, 5 requests a code and 6 submits.
    /// </summary>
    private void BindInit() {
        if (r != null) {
            bindingRef = r.ObjectList[12].GetComponent<UIReference>();
            bindingPlayTween = r.ObjectList[12].GetComponent<UIPlayTween>();
            r.ObjectList[13].AddComponent<UIEventListener>().onClick = OpenBindingBtn;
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
    }

    private void OpenBindingBtn(GameObject go) {
        ShowNoBind(false);
        ShowBinded(false);
        ShowBinding(true);
        bindingPlayTween.Play(true);
        // When CanModify is set the user types a new account; otherwise the current account is
        // filled in.
        if (UINetData.Instance.SelfPlayerDetailInfo.CanModify) {
            bindingAccount.value = string.Empty;
        } else {
            bindingAccount.value = UINetData.Instance.SelfPlayerDetailInfo.Account;
        }
        bindingPassword.value = string.Empty;
        bindingCode.value = string.Empty;
        bindingPhoneNum.value = string.Empty;
        // The code button is reset to its ready look. If the last code went out within 62 seconds,
        // the countdown restarts so the remaining wait is shown.
        getcodeSprite.spriteName = "bg_yuanlv";
        getcodelable.text = LanguageManager.GetLanguage("1606");
        if (Time.time - sendTime <= 62) {
            StopAllCoroutines();
            StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
        }
    }
    private void CloseBindingBtn(GameObject go) {
        // RefreshInfo hides the form and reapplies the bound or unbound view.
        RefreshInfo();
    }
    private void SendToPhoneBtn(GameObject go) {
        string phone = bindingPhoneNum.value;
        // Only 11-character numbers are sent; anything else shows message "1622".
        if (phone.Length == 11) {
            System.Action<usercmd.RetErrorMsg> action = (err) => {
                if (err != null && err.RetCode == 0) {
                    Debuger.Log("已发送");
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success);
                    // sendTime is set only on success, so a failed request does not start the
                    // wait.
                    sendTime = Time.time;
                    StopAllCoroutines();
                    StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
                }
            };
            // Requests made inside the wait are dropped without a message.
            if (Time.time - sendTime > 62) {
                NetworkUpdater.instance.GetAuthCode(action, phone);
            }
        } else {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success);
        }
    }
    private void BindBtn(GameObject go) {
        // The checks stop at the first failure, in this order: account 2–14 by
        // GetStringCharLength, CheckAccount, the text-safety check, password 6–14 with
        // CheckPassword, phone exactly 11 characters, then a code of at least 6 characters.
        bindingAccount.value = UICenter.Trim(bindingAccount.value);
        bindingPassword.value = UICenter.Trim(bindingPassword.value);
        int count = UICenter.GetStringCharLength(bindingAccount.value);
        if (count > 14 || count < 2 || !UICenter.CheckAccount(bindingAccount.value)) {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success);
        }
        else if (!UnSafeTextCheck.CheckTextSafe(bindingAccount.value)) {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success);
        }
            else if (bindingPassword.value.Length < 6 || bindingPassword.value.Length > 14 || !UICenter.CheckPassword(bindingPassword.value)) {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("295"), PopMessageUIItem.PopType.Success);
        }
                else if (bindingPhoneNum.value.Length != 11) {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success);
        }
                    else if (bindingCode.value.Length < 6) {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success);
        }
                        else {
                            // After a successful bind it logs in with the new account and the MD5
                            // of the typed password, so the page reloads as bound.
                            System.Action<usercmd.RetErrorMsg> action = (err) => {
                                if (err.RetCode == 0) {
                                    NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, bindingAccount.value, SecretInfo.ToMd5(bindingPassword.value));
                                }
                            };
                            NetworkUpdater.instance.BindTel(action, bindingAccount.value, SecretInfo.ToMd5(bindingPassword.value), bindingPhoneNum.value, bindingCode.value);
                        }
    }

    /// <summary>
    /// Counts down the wait derived from sendTime, one loop per second. A code sent 2 s ago gives
    /// time 60. The shown number is the remaining seconds times 0.96, truncated, so 60 displays as
    /// 57. At the end the button's sprite and label are restored.
    /// </summary>
    private IEnumerator showdelaygetcode(UISprite back, UILabel lable) {
        back.spriteName = "zd_kaishi";
        float time = 62 - Time.time + sendTime;
        while (time > 0) {
            lable.text = LanguageManager.GetLanguage("1621", (int)((62 - Time.time + sendTime) * 0.96f));
            yield return new WaitForSeconds(1);
            time--;
        }
        back.spriteName = "bg_yuanlv";
        lable.text = LanguageManager.GetLanguage("1606");
    }

    /// <summary>
    /// Binding form widgets assigned in BindInit; they stay null when r is absent.
    /// </summary>
    private UIReference bindingRef;
    private UIPlayTween bindingPlayTween;
    private UIInput bindingAccount;
    private UIInput bindingPassword;
    private UIInput bindingPhoneNum;
    private UIInput bindingCode;
    private UISprite getcodeSprite;
    private UILabel getcodelable;

    /// <summary>
    /// Time of the last successful code request. Starting at -100 lets the first request pass the
    /// 62-second check.
    /// </summary>
    private float sendTime = -100;

}
