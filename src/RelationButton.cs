/*
 * Relation-list buttons that call the RelationPanel method of the same name on the static
 * SelfPanel. Only Doom passes an argument: the row index held in _index and exposed through Index.
 */
using UnityEngine;

public class RelationButton : BaseGameButton {

    public enum ButtonType
    {
        /// <summary>
        /// The values skip 8, so Return is 9 and Doom is 10; an int of 8 cast to this type matches
        /// no member and no case.
        /// </summary>
        Non=0,
        Attention = 1,
        Fans=2, 
        Enemy = 3,
        Praise = 4,
        Last = 5,
        Next=6,
        AddAttention=7,
        Return=9,
        Doom = 10,
    }

    public ButtonType Button;
    public static RelationPanel SelfPanel;
    private int _index;
    /// <summary>
    /// Set this per row before clicks; Doom sends whatever value it holds, which is 0 if it was
    /// never set.
    /// </summary>
    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }

    }

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Attention:
                SelfPanel.Attention();
                break;
            case ButtonType.Fans:
                SelfPanel.Fans();
                break;
            case ButtonType.Enemy:
                SelfPanel.Enemy();
                break;
            case ButtonType.Praise:
                SelfPanel.Praise();
                break;
            case ButtonType.Last:
                SelfPanel.Last();
                break;
            case ButtonType.Next:
                SelfPanel.Next();
                break;
            case ButtonType.AddAttention:
                SelfPanel.AddAttention();
                break;
            case ButtonType.Return:
                SelfPanel.Return();
                break;
            case ButtonType.Doom:
				SelfPanel.Doom(_index);
                break;
        }
    }
}
