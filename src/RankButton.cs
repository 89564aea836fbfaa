/*
 * Leaderboard controls: each member other than Non calls the RankPanel method of the same name on
 * the static SelfPanel after the base click sound.
 */
using UnityEngine;

public class RankButton : BaseGameButton {

    public enum ButtonType
    {
        /// <summary>
        /// Values run from 0 to 9, so an int cast to this type picks the member with that number;
        /// for example, 8 gives Current. Non (0) has no case and only plays the sound.
        /// </summary>
        Non = 0,
        Eat = 1,
        Fans = 2,
        Season=3,
        Day=4, 
        Week=5,
        Month=6,
        Return=7,
        Current = 8,
        History = 9
    }
    public ButtonType Button;
    public static RankPanel SelfPanel;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Eat:
                SelfPanel.Eat();
                break;
            case ButtonType.Fans:
                SelfPanel.Fans();
                break;
            case ButtonType.Season:
                SelfPanel.Season();
                break;
            case ButtonType.Day:
                SelfPanel.Day();
                break;
            case ButtonType.Week:
                SelfPanel.Week();
                break;
            case ButtonType.Month:
                SelfPanel.Month();
                break;
            case ButtonType.Return:
                SelfPanel.Return();
                break;
            case ButtonType.Current:
                SelfPanel.Current();
                break;
            case ButtonType.History:
                SelfPanel.History();
                break;
        }
    }
}
