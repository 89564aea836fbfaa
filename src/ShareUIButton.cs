/*
 * Handles clicks on share popup buttons. Return calls BackFunc on the shared static SelfPanel, and
 * every other type, Non included, is passed to ShareFunc.
 */
using RedefineDef;
using UI.Root;
using UnityEngine;

[RequireComponent(typeof(UIEventListener))]
public class ShareUIButton : BaseGameButton
{
    public enum ButtonType
    {
        Non,
        WeiXinHaoYou,
        WeiXinPengYouQuan,
        Facebook,
        Twitter,
        Qzone,
        SinaWeibo,
        /// <summary>
        /// Return is pinned to 10, leaving values 7 to 9 unused.
        /// </summary>
        Return = 10,
    }

    public static ShareUIPopPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Return:
                SelfPanel.BackFunc();
                break;
            default:
                SelfPanel.ShareFunc(Button);
                break;
        }
    }
}
