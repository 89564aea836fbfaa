/*
 * Shows a scrollable notice popup in one or two steps chosen by the static curStep. Step 1 shows
 * the first notice text. When the update notice text is not empty, closing step 1 moves to step 2
 * and reopens the panel with that text. Links in the text can be tapped to open them.
 */
using UnityEngine;

public class UIPopMenuNotice : BaseUIPopPanel
{
	public UILabel Title;

	public UILabel Text;

	public UIScrollView View;

	/// <summary>
	/// Holds an EnumNoticType value. With 0, Open leaves the title and text as they were.
	/// </summary>
	public static int curStep = 0;

	public static class EnumNoticType
	{
		public const int NoticeType_None = 0, NoticType_Always = 1, NoticeType_Update = 2;
	}

	public override void Awake()
	{
		base.Awake();
		UIReference reference = base.GetComponent<UIReference>();
		if (null != reference)
		{
			this.Text = reference.ObjectList[2].GetComponent<UILabel>();
			this.View = reference.ObjectList[1].GetComponent<UIScrollView>();
			reference.ObjectList[0].AddComponent<UIEventListener>().onClick = this.OverButton;
			reference.ObjectList[2].AddComponent<UIEventListener>().onClick = this.TextClick;
			// The title label is optional and is only looked up when the list has a fourth slot.
			if (reference.ObjectList.Count > 3)
			{
				this.Title = reference.ObjectList[3].GetComponent<UILabel>();
			}
		}
	}

	public override void Open()
	{
		base.Open();
		switch (UIPopMenuNotice.curStep)
		{
		case EnumNoticType.NoticType_Always:
			if (null != this.Title)
			{
				this.Title.text = LanguageManager.GetLanguage("1679");
			}
			if (null != this.Text)
			{
				this.Text.text = UICenter.instance.FirstNoticText;
			}
			break;
		case EnumNoticType.NoticeType_Update:
			if (null != this.Title)
			{
				this.Title.text = LanguageManager.GetLanguage("786");
			}
			if (null != this.Text)
			{
				this.Text.text = UICenter.instance.NoticText;
			}
			break;
		}
		if (null != this.View)
		{
			// The scroll view is moved back to the top on each open.
			this.View.ResetPosition();
		}
	}

	public void OverButton(GameObject go)
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		if (UIPopMenuNotice.curStep == EnumNoticType.NoticType_Always && UICenter.instance.NoticText.Length > 0)
		{
			UIPopMenuNotice.curStep++;
			// The reopen is handed to Loom.QueueOnMainThread as a delegate rather than called
			// directly, right after the close.
			Loom.QueueOnMainThread(delegate
			{
				UICenter.instance.OpenPopPanel(UIPopPanelType.PopMenuNotice);
			});
		}
	}

	public void TextClick(GameObject go)
	{
		if (null != this.Text)
		{
			// Gets the link under the current touch point. A tap that is not on a link returns
			// nothing and opens nothing.
			string urlAtPosition = this.Text.GetUrlAtPosition(UICamera.currentTouch.pos);
			if (!string.IsNullOrEmpty(urlAtPosition))
			{
				Application.OpenURL(urlAtPosition);
			}
		}
	}
}
