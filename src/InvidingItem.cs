/*
 * Renders one row of an online friend list for sending invites. Awake binds the widgets. SetInfo
 * records the friend's id, rebuilds the check toggle's handler, styles the row by parity, sets the
 * state text and loads the avatar. Toggling the check reports this row to the shared static
 * SelfPanel, which must be assigned before any toggle fires.
 */
using UnityEngine;
public class InvidingItem : BaseUIItem
{
    public ulong PlayerID;
    public UIToggle Check;
    public UITexture Icon;
    public UISprite Sex;
    public UILabel Account;
    public UILabel State;
    public UISprite Back;

    /// <summary>
    /// Shared by every row; it is assigned from outside and read only in the toggle callback.
    /// </summary>
    public static InvidingPanel SelfPanel;

    public static Color color1 = new Color(0.5176471f, 0.60784316f, 0.44705883f);

    public override void Awake()
    {
        base.Awake();
        UIReference reference = base.GetComponent<UIReference>();
        Back = reference.ObjectList[0].GetComponent<UISprite>();
        Sex = reference.ObjectList[1].GetComponent<UISprite>();
        Account = reference.ObjectList[2].GetComponent<UILabel>();
        Icon = reference.ObjectList[3].GetComponent<UITexture>();
        State = reference.ObjectList[4].GetComponent<UILabel>();
        Check = reference.ObjectList[5].GetComponent<UIToggle>();
        Check.onChange.Clear();
        Check.value = false;
    }
    public void SetInfo(int index, usercmd.RetOnlineFriendList.FriendData data)
    {
        PlayerID = data.Id;
        // The handler is cleared before the value is reset, so resetting to false does not call
        // the panel. A fresh handler bound to this row is then added.
        Check.onChange.Clear();
        Check.value = false;
        Check.onChange.Add(new EventDelegate(() =>
        {
            SelfPanel.OnCheck(this);
        }));
        Back.spriteName = index % 2 == 0 ? "liebiao3" : "liebiao2";
        Account.color = State.color = Color.white;
        // Offline hides the toggle so that friend cannot be checked, while every other listed
        // state shows it. A state not listed here leaves the previous text and toggle visibility
        // in place.
        switch ((PlayerGameState)data.State)
        {
            case PlayerGameState.Offline:
                State.text = LanguageManager.GetLanguage("143");
                Check.gameObject.SetActive(false);
                break;
            case PlayerGameState.Online:
                State.text = LanguageManager.GetLanguage("263");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.Playing:
                State.text = LanguageManager.GetLanguage("142");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.TeamInv:
                State.text = LanguageManager.GetLanguage("750");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.Watching:
                State.text = LanguageManager.GetLanguage("111");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.Team:
                State.text = LanguageManager.GetLanguage("751");
                Check.gameObject.SetActive(true);
                break;
        }

        DXLoad.instance.DownLoadTexture(string.IsNullOrEmpty(data.PassIcon)?data.Icon.ToString():data.PassIcon, (tex) =>
        {
            Icon.mainTexture = tex;
        });
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Account.text = data.Account;
    }
}
