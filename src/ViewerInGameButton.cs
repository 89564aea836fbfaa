/*
 * Handles clicks on the ViewerInGameUIPanel buttons. JoinGame and ExitWatch go to PlayerManager,
 * and NotMic goes to the shared static SelfPanel. None, the default, does nothing beyond the base
 * click.
 */
using RedefineDef;
using UI.Root;
using UnityEngine;

[RequireComponent(typeof(UIEventListener))]
public class ViewerInGameButton : BaseGameButton
{
    public enum ButtonType
    {
        None,
        JoinGame,
        ExitWatch,
        NotMic
    }

    public static ViewerInGameUIPanel SelfPanel;

    public ButtonType Button = ButtonType.None;

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.JoinGame:
                PlayerManager.instance.JoinFriendGame();
                break;
            case ButtonType.ExitWatch:
                PlayerManager.instance.LeaveRoom();
                break;
            case ButtonType.NotMic:
                SelfPanel.NotTalk();
                break;
        }
    }
}
