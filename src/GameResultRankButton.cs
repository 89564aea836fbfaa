/*
 * Forwards ranking-result clicks to the static GameResultRankPanel. Attention and Praise pass the
 * row index stored by either SetIndex overload, and No does nothing.
 */
using UnityEngine;

public class GameResultRankButton : BaseGameButton {

	public enum ButtonType
	{
		No = 0, 
		RestartGame = 1,
		ShareGame = 2,
		Attention = 3,
		Praise = 4,
	}
	public ButtonType Button;
	public static GameResultRankPanel SelfPanel;
	private int _index;
	
	public override void OnClick()
	{
		base.OnClick();
		switch (Button)
		{
		case ButtonType.RestartGame:
			SelfPanel.RestartGame();
			break;
		case ButtonType.ShareGame:
			SelfPanel.ShareGame();
			break;
		case ButtonType.Attention:
			SelfPanel.Attention(_index);
			break;
		case ButtonType.Praise:
			SelfPanel.Praise(_index);
			break;
		}
	}

	public void SetIndex(int index)
	{
		_index = index;
	}

	/// <summary>
	/// Takes the index from the second part of a name split on '_', so "row_3" gives 3. A null,
	/// empty or single-part name leaves _index unchanged, and int.Parse throws if that part is not
	/// an integer.
	/// </summary>
	public void SetIndex(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		string[] strs = name.Split ('_');
		if (strs == null || strs.Length < 2)
		{
			return;
		}
		_index = int.Parse(strs[1]);

	}


}
