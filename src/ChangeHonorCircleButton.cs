/*
 * Forwards clicks to the static ChangeHonorCirclePage. Doom passes _iconId and CloseInfo calls
 * CloseInfo, while SeeInfo only plays the click sound.
 */
using UnityEngine;

public class ChangeHonorCircleButton : BaseGameButton {
	public static ChangeHonorCirclePage SelfPanel;
    public enum ButtonType
    {
    	SeeInfo = 1,
    	Doom=2,
		CloseInfo
    }
    public ButtonType Button = ButtonType.Doom;
	public int _index;
	public int _iconId;

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
			case ButtonType.Doom:
				SelfPanel.Doom(_iconId);
				break;
			case ButtonType.SeeInfo:
				break;
			case ButtonType.CloseInfo :
				SelfPanel.CloseInfo();
				break;
        }
    }

	/// <summary>
	/// Stores only the position index; the click handlers read _iconId, not this value.
	/// </summary>
	public void SetIndex(int index)
	{
		_index = index;
	}
}
