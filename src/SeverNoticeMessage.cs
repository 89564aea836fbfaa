/*
 * Shows a server notice as a scrolling text banner with a countdown, created on demand through the
 * static instance property. Open sets the expiry from the notice's seconds and loads the text
 * through UICenter. Update scrolls the text left, and about once a second it refreshes the
 * countdown and destroys the banner when the time runs out.
 */
using UnityEngine;

public class SeverNoticeMessage : MonoBehaviour {
    private static SeverNoticeMessage minstance;

    public UILabel Title;
    public UILabel TimeLable;
    public UILabel Text;
    public Transform TextTF;
    private float resetX;
    float width = 1000;//文字宽度
    float start = 1085;
    float end = 84;
    private System.DateTime OverTime;

    private float lasttime;

    public static SeverNoticeMessage instance{
        get{
            if (minstance == null) {
                GameObject obj = ResManager.GetGameObj("SeverNoticeMessage");
                obj.transform.parent = UICenter.instance.Root;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                minstance = obj.AddComponent<SeverNoticeMessage>();
            }
            return minstance;
        }
    }

    public void Awake() {
        UIReference reference = GetComponent<UIReference>();
        if (reference != null) {
            Title = reference.ObjectList[0].GetComponent<UILabel>();
            TimeLable = reference.ObjectList[2].GetComponent<UILabel>();
            Text = reference.ObjectList[1].GetComponent<UILabel>();
            TextTF = reference.ObjectList[1].transform;
        }
        // Empty text keeps Update from scrolling until the loaded notice arrives.
        Text.text = string.Empty;
    }

    public void Open(usercmd.RetSendNotice notice) {
        OverTime = System.DateTime.Now.AddSeconds(notice.LastTm);
        TimeLable.text = QQMath.GetDefualtTime((int)notice.LastTm);
        Title.text = LanguageManager.GetLanguage("1680");

        // Without a notice URL no text is loaded and only the countdown shows.
        if (UICenter.instance.NoticeUrl.Length > 0){
            StartCoroutine(UICenter.instance.LoadingNotice(true, delegate
            {
                Text.text = Config.ConfigObj.NoticeConfig.GetText(2);
                TextTF.localPosition = Vector3.right * start;
                // The text restarts once its x falls below end minus its width. A width of 600
                // gives a wrap point of -516.
                resetX = end - Text.width;
            }));
        }
    }

    public void Update() {
        if (Text.text.Length>0) {
            // Moves left at 50 units per second.
            TextTF.localPosition -= Vector3.right * 50 * Time.deltaTime;
            if (TextTF.localPosition.x < resetX) {
                TextTF.localPosition = Vector3.right * start;
            }
        }
        // Refreshes roughly once a second rather than every frame.
        if (Time.time - lasttime > 1) {
            lasttime = Time.time;
            int totalSeconds = (int)(OverTime - System.DateTime.Now).TotalSeconds;
            TimeLable.text = QQMath.GetDefualtTime(totalSeconds);
            if (totalSeconds <= 0) {
                Destroy(gameObject);
                // Clearing minstance lets the next access to instance create a new banner.
                minstance = null;
            }
        }
    }
}
