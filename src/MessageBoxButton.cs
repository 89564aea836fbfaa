/*
 * Routes a click on a message-box control to the shared MessageBoxUIPanel according to the
 * ButtonType the panel assigned; Null does nothing. Each case goes through
 * MessageBoxUIPanel.instance, which builds a panel if none exists.
 */
using UnityEngine;

public class MessageBoxButton : MonoBehaviour
{
    public enum ButtonType
    {
        Null,
        /// <summary>
        /// 确定按钮
        /// </summary>
        SureButton,
        /// <summary>
        /// 取消按钮
        /// </summary>
        CancelButton,
        SelectButton
    }

    public ButtonType Button = ButtonType.Null;
    public static MessageBoxUIPanel SelfPanel;

    public void OnClick()
    {
        switch (Button)
        {
            case ButtonType.SureButton:
                MessageBoxUIPanel.instance.OKClick();
                break;
            case ButtonType.CancelButton:
                MessageBoxUIPanel.instance.NOClick();
                break;
            case ButtonType.SelectButton:
                MessageBoxUIPanel.instance.SelectClick();
                break;
            default:
                break;
        }
    }

}
