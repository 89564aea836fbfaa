/*
 * Runs a pop-up with two tabs, one for the player's head icon and one for the honor circle around
 * it. Awake binds the close and tab buttons and creates both subpages from UIReference slots. Each
 * tab click and each Open go through DoomTxt, which records the selected tab in a static field,
 * underlines that tab's label, and opens its page while closing the other. The static Instance and
 * ChangeHeadButton.SelfPanel both point at the most recently awakened panel.
 */
using UnityEngine;

public class ChangeHeadProp : BaseUIPopPanel
{
    
    public static ChangeHeadButton.ButtonType curButtonType = ChangeHeadButton.ButtonType.ChangeIcon;

    private UILabel mIconBtnLabel;
    private UILabel mCicleBtnLabel;
    private ChangeHonorCirclePage mChangeHonorCirclePanel;
    private ChangeIconPopPage mChangeIconPopPanel;

    private int currentItemIndex;

    private static ChangeHeadProp _instance;

    public static ChangeHeadProp Instance
    {
        get
        {
            return _instance;
        }
    }

    public override void Awake()
    {
        base.Awake();
        _instance = this;

        // Static link shared by every ChangeHeadButton; a later panel's Awake overwrites it.
        ChangeHeadButton.SelfPanel = this;
        this.curPanel = UIPopPanelType.ChangeHeadProp;

        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            // Slots 1 and 2 serve twice: DoomTxt underlines their labels, and the same objects
            // receive the tab buttons below.
            mIconBtnLabel = reference.ObjectList[1].GetComponent<UILabel>();
            mCicleBtnLabel = reference.ObjectList[2].GetComponent<UILabel>();

            var closeButton = reference.ObjectList[0].AddComponent<ChangeHeadButton>();
            closeButton.Button = ChangeHeadButton.ButtonType.CloseHeadPanel;

            var iconButton = reference.ObjectList[1].AddComponent<ChangeHeadButton>();
            iconButton.Button = ChangeHeadButton.ButtonType.ChangeIcon;

            var circleButton = reference.ObjectList[2].AddComponent<ChangeHeadButton>();
            circleButton.Button = ChangeHeadButton.ButtonType.ChangeHonorCircle;

            mChangeIconPopPanel = reference.ObjectList[3].AddComponent<ChangeIconPopPage>();
            mChangeHonorCirclePanel = reference.ObjectList[4].AddComponent<ChangeHonorCirclePage>();
            // Runs only after the labels and pages above exist, and starts on the icon tab.
            DoomTxt(ChangeHeadButton.ButtonType.ChangeIcon);
        }
    }

    public override void Open()
    {
        base.Open();
        // Each reopening returns to the icon tab, whatever tab was left selected.
        DoomTxt(ChangeHeadButton.ButtonType.ChangeIcon);
    }

    public override void Close()
    {
        base.Close();
    }

    public void DoomTxt(ChangeHeadButton.ButtonType type)
    {
        ChangeHeadProp.curButtonType = type;

        SetDoom(mIconBtnLabel, LanguageManager.GetLanguage("1718"), type.Equals(ChangeHeadButton.ButtonType.ChangeIcon));
        SetDoom(mCicleBtnLabel, LanguageManager.GetLanguage("1719"), type.Equals(ChangeHeadButton.ButtonType.ChangeHonorCircle));

        SetDoom(mChangeIconPopPanel, type.Equals(ChangeHeadButton.ButtonType.ChangeIcon));
        SetDoom(mChangeHonorCirclePanel, type.Equals(ChangeHeadButton.ButtonType.ChangeHonorCircle));
    }

    public void SetDoom(UILabel label, string name, bool doom)
    {
        // Uses NGUI's [u] markup to show the active tab's text underlined, so a name becomes "[u]"
        // + name + "[/u]".
        label.text = doom ? "[u]" + name + "[/u]" : name;
    }

    public void SetDoom(BasePanel panel, bool doom)
    {
        if (doom)
        {
            panel.Open();
        }
        else
        {
            panel.Close();
        }
    }

    public void OnChangeIcon(ChangeHeadButton.ButtonType type)
    {
        DoomTxt(type);
    }

    public void OnChangeHonorCircle(ChangeHeadButton.ButtonType type)
    {
        DoomTxt(type);
    }

    public void OnCloseHeadPanel()
    {
        // Dismisses the panel by asking UICenter for the None pop panel rather than calling Close
        // directly.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
}
