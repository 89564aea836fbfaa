/*
 * Only Doom acts on click, passing this button's _index, set through SetIndex, to the static
 * ChangeIconPopPage; Non and Return only play the sound.
 */
using UnityEngine;

public class ChangeIconButton : BaseGameButton {
	public static ChangeIconPopPage SelfPanel;
	public enum ButtonType
	{
		Non,
		Return,
		Doom
		
	}
	public ButtonType Button = ButtonType.Non;
	public int _index;

	public override void OnClick()
	{
		base.OnClick();
		switch (Button)
		{
			case ButtonType.Doom:
				SelfPanel.Doom(_index);
				break;
		}
	}

	public void SetIndex(int index)
	{
		_index = index;
	}
	
}
