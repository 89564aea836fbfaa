/*
 * Shows a share menu with one button per platform, plus a return button and a mask, each with a
 * ShareUIButton type. A platform click ends in ShareFunc, which passes that type and the static
 * EndType to ShareTool and then closes every popup.
 */
using UnityEngine;

public class ShareUIPopPanel : BaseUIPopPanel
{
	/// <summary>
	/// Static and shared by every instance. ShareFunc reads it on each share.
	/// </summary>
	public static int EndType = 0;

	public override void Awake()
	{
		base.Awake();
		base.curPanel = UIPopPanelType.ShareUIPanel;
		// Set before the buttons are added, so ShareUIButton can call back into this panel.
		ShareUIButton.SelfPanel = this;
		this.AddScript();
	}

	public void AddScript()
	{
		base.Add<ShareUIButton>(base.Get("Root/Back/WeiXin")).Button = ShareUIButton.ButtonType.WeiXinHaoYou;
		base.Add<ShareUIButton>(base.Get("Root/Back/WeiXinQuan")).Button = ShareUIButton.ButtonType.WeiXinPengYouQuan;
		base.Add<ShareUIButton>(base.Get("Root/Back/QZone")).Button = ShareUIButton.ButtonType.Qzone;
		base.Add<ShareUIButton>(base.Get("Root/Back/SinaWeibo")).Button = ShareUIButton.ButtonType.SinaWeibo;
		base.Add<ShareUIButton>(base.Get("Root/Back/FaceBook")).Button = ShareUIButton.ButtonType.Facebook;
		base.Add<ShareUIButton>(base.Get("Root/Back/Twitter")).Button = ShareUIButton.ButtonType.Twitter;
		base.Add<ShareUIButton>(base.Get("Root/Return")).Button = ShareUIButton.ButtonType.Return;
		base.Add<ShareUIButton>(base.Get("Mask")).Button = ShareUIButton.ButtonType.Return;
	}

	public void ShareFunc(ShareUIButton.ButtonType buttonType)
	{
		ShareTool.Instance.ShowShareView(buttonType, ShareUIPopPanel.EndType);
		this.BackFunc();
	}

	public void BackFunc()
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	}
}
