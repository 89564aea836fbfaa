/*
 * Leaderboard row button: SetId stores the row's user id, and a Select click passes that ulong to
 * Select on the static RankPanel.
 */
using UnityEngine;

public class RankUserButton : BaseGameButton {

    public enum ButtonType
    {
        Non,
        Select
    }
    public ButtonType Button;
    private int _index;
    public ulong _id;
    public static RankPanel SelfPanel;

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Select:
                SelfPanel.Select(_id);
                break;
        }
    }

    public void SetIndex(int index)
    {
        _index = index;
    }

    public void SetId(ulong id)
    {
        _id = id;
    }
}
