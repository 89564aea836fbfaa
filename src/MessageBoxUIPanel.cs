/*
 * Shows a confirm dialog built lazily from a prefab and runs the caller's OK or cancel callback
 * when a button is pressed. The instance getter loads the prefab, parents it under the UI root and
 * tags its buttons with MessageBoxButton, whose clicks come back to OKClick, NOClick or
 * SelectClick. Open stores the text and callbacks and can show a checkbox and a cancel button. A
 * button press runs its callback, then closes the box unless it is forced or the callback opened
 * it again. Close destroys the whole object, so the next use of instance builds a fresh panel.
 */
using UnityEngine;
using UnityEngine.Events;
public class MessageBoxUIPanel : BaseUIPanel
{
    public static MessageBoxUIPanel minstance;
    public GameObject SelfGO;
    public UILabel CenterText;   /// <summary>中间的Text</summary>
    public UILabel OKBtnText;    /// <summary>确定Btn的Text</summary>
    public GameObject SelectBtn;
    public GameObject SelectSprite;
    public bool bIsSelect;
    public GameObject SureBtn;
    public GameObject CancelBtn;
    private UnityAction OKFunc;   /// 确定Btn的回调
    private UnityAction NOFunc;   /// 取消Btn的回调
    private bool isForced = false;   /// 是否强制必须点击
    private int openCount;   /// Open的次数，回调里又打开的提示框不被关闭

    /// <summary>获取本面板的实例</summary>
    public static MessageBoxUIPanel instance
    {
        get
        {
            // After Close destroys the object, Unity's equality makes minstance compare equal to
            // null, so a new panel is built from the prefab.
            if (minstance != null) return minstance;
            GameObject go = ResManager.GetGameObj("MessageBoxPanel");
            // Falls back to the camera under UI Root when UICenter has no root.
            if (UICenter.instance != null && UICenter.instance.Root != null)
                go.transform.parent = UICenter.instance.Root;
            else
                go.transform.parent = GameObject.Find("UI Root/Camera").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            minstance = go.AddComponent<MessageBoxUIPanel>();
            minstance.SelfGO = go;
            minstance.CenterText = go.transform.Find("Content").GetComponent<UILabel>();
            minstance.OKBtnText = go.transform.Find("SureBtn/Label").GetComponent<UILabel>();
            if (go.transform.Find("SureBtn") != null)
            {
                minstance.SureBtn = go.transform.Find("SureBtn").gameObject;
                minstance.SureBtn.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.SureButton;
            }

            // The Close child, and Container when present, both act as the cancel button.
            go.transform.Find("Close").gameObject.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.CancelButton;
            LanguageManager.FilterUILable(go.transform);
            MessageBoxButton.SelfPanel = minstance;

            if (go.transform.Find("Container") != null)
            {
                go.transform.Find("Container").gameObject.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.CancelButton;
            }

            if (go.transform.Find("Sprite") != null)
            {
                Destroy(go.transform.Find("Sprite").gameObject);
            }

            // Makes the Back sprite's collider follow the sprite's size.
            if (go.transform.FindChild("Back") != null)
            {
                Transform backObj = go.transform.FindChild("Back");
                if (backObj.GetComponent<UISprite>() != null)
                {
                    backObj.GetComponent<UISprite>().autoResizeBoxCollider = true;
                    backObj.GetComponent<UISprite>().ResizeCollider();
                }

            }


            if (go.transform.Find("SelectBtn") != null)
            {
                minstance.SelectBtn = go.transform.Find("SelectBtn").gameObject;
                minstance.SelectBtn.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.SelectButton;
                minstance.SelectSprite = go.transform.Find("SelectBtn/Selected").gameObject;
            }


            if (go.transform.Find("CancelBtn") != null)
            {
                minstance.CancelBtn = go.transform.Find("CancelBtn").gameObject;
                minstance.CancelBtn.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.CancelButton;
            }

            return minstance;
        }
    }

    /// <summary>
    /// 开启Message
    /// </summary>
    /// <param name="text">需要显示的文本</param>
    /// <param name="Okfunc">确定按钮的回调</param>
    /// <param name="Nofunc">取消按钮的回调</param>
    /// <param name="_isForced">是否强制必须点击</param>
    public void Open(string text, UnityAction Okfunc = null, UnityAction Nofunc = null, bool _isForced = false, string btnText = null, bool isSelect = false, bool isHaveCancel = false)
    {
        isForced = _isForced;
        openCount++;
        instance.CenterText.text = string.Empty;
        instance.CenterText.text = text;
        if (btnText != null)
        {
            instance.OKBtnText.text = btnText;
        }
        OKFunc = Okfunc;
        NOFunc = Nofunc;

        // A freshly built panel has bIsSelect false, so the checkbox is shown unchecked to match.
        if (isSelect)
        {
            if (SelectBtn != null)
            {
                SelectBtn.SetActive(true);
            }

            if (SelectSprite != null)
            {
                SelectSprite.SetActive(false);
            }
        }

        if (isHaveCancel)
        {
            if (CancelBtn != null)
            {
                CancelBtn.SetActive(true);
            }
            // With a cancel button shown, the OK button moves to x -137 and keeps its y and z.
            SureBtn.transform.localPosition = new Vector3(-137, SureBtn.transform.localPosition.y, SureBtn.transform.localPosition.z);
        }
        instance.Open();
    }
    public void OKClick()
    {
        // The callback runs before Close, so it can still read the checkbox state in bIsSelect. A
        // callback that opens the next box on this panel keeps it open.
        int opened = openCount;
        if (OKFunc != null)
            OKFunc();
        if (!isForced && openCount == opened)
        {
            OKFunc = null;
            Close();
        }
    }
    /// <summary>
    /// Mirrors OKClick with the cancel callback; a forced box stays open on cancel too.
    /// </summary>
    public void NOClick()
    {
        int opened = openCount;
        if (NOFunc != null)
            NOFunc();
        if (!isForced && openCount == opened)
        {
            NOFunc = null;
            Close();
        }
    }

    /// <summary>
    /// Flips bIsSelect and the tick sprite together; OKClick's callback can read the result.
    /// </summary>
    public void SelectClick()
    {
        if (!bIsSelect)
        {
            SelectSprite.SetActive(true);
            bIsSelect = true;
        }
        else
        {
            SelectSprite.SetActive(false);
            bIsSelect = false;
        }
    }

    /// <summary>
    /// Clears both callbacks, then destroys the panel object; the instance getter rebuilds it on
    /// next use.
    /// </summary>
    public override void Close()
    {
        base.Close();
        OKFunc = null;
        NOFunc = null;
        Destroy(this.gameObject);
    }
}
