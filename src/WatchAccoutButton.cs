/*
 * Buttons of the account-view pop-up. Each is forwarded to a WatchAccoutPopPanel method on the
 * static SelfPanel after the base click sound, and Non has no case, so it only plays the sound.
 */
using UnityEngine;

public class WatchAccoutButton : BaseGameButton
{
    public static WatchAccoutPopPanel SelfPanel;
    public enum ButtonType
    {
        Non,
        PersonInfo,
        RaceRecord,
        Join,
        Watch,
        Attention,
        Close,
        CancelAttention,
        Honor,
        Present,
        GiftRecord,
    }
    public ButtonType Button = ButtonType.Non;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.PersonInfo:
                // PersonInfo is the only case that passes an argument, true; the race-record,
                // honor and gift-record buttons call their Requset methods with none.
                SelfPanel.RequsetPersonInfo(true);
                break;
            case ButtonType.RaceRecord:
                SelfPanel.RequsetRaceRecord();
                break;
            case ButtonType.Join:
                SelfPanel.JoinGame();
                break;
            case ButtonType.Watch:
                SelfPanel.Watch();
                break;
            case ButtonType.Attention:
                SelfPanel.Attention();
                break;
            case ButtonType.Close:
                SelfPanel.ClosePanel();
                break;
            case ButtonType.CancelAttention:
                SelfPanel.CancelAttention();
                break;
            case ButtonType.Honor:
                SelfPanel.RequsetHonor();
                break;
            // Present calls PresentBtn, just as Join calls JoinGame and Close calls ClosePanel, so
            // these method names differ from their enum members.
            case ButtonType.Present:
                SelfPanel.PresentBtn();
				break;
			case ButtonType.GiftRecord:
				SelfPanel.RequsetGiftRecord();
				break;
        }
    }
}
