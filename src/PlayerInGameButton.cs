/*
 * In-game control buttons. Devide, Spit and Move pass the ButtonType itself to
 * PlayerManager.instance.SelfPlayerEvent, while Hide, Mic and NotMic call Hide, Mic and NotTalk on
 * the static PlayerInGameUIPanel.
 */
using UnityEngine;
public class PlayerInGameButton : BaseGameButton {
    public enum ButtonType
    {
        None,
        Devide,
        Spit,
        Move,
        Hide,
        Mic,
        NotMic,
    }
    public static PlayerInGameUIPanel SelfPanel;

    public ButtonType Button;

    /// <summary>
    /// Does not call base.OnClick, so these buttons never play the click sound, whatever
    /// isPlaySound holds.
    /// </summary>
    public override void OnClick()
    {
        switch(Button)
        {
            case ButtonType.Devide:
            case ButtonType.Spit:
            case ButtonType.Move:
                PlayerManager.instance.SelfPlayerEvent(Button);
                break;
            case ButtonType.Hide:
                SelfPanel.Hide();
                break;
            case ButtonType.Mic:
                SelfPanel.Mic();
                break;
            case ButtonType.NotMic:
                SelfPanel.NotTalk();
                break;
        }
    }
}
