/*
 * Displays one entry in the leave-message list: avatar, sex, name, time, text, an optional quoted
 * reply, and a like count. It also routes taps to LeaveMessagePanel, the home page, or the star
 * requests. SetInfo sizes the backgrounds from the text heights, and NextPos uses the resulting
 * text offset to place the following item.
 */
using UnityEngine;
using System;
using usercmd;
using MessagePb;

public class LeaveMessageItem : BaseUIItem
{
	/// <summary>
	/// The message shown. Click handlers and the like toggle read and mutate it.
	/// </summary>
	public RecentMessage curInfo;

	public UISprite Back;
	public UILabel MainText;
	public UILabel ReplyText;
	public UISprite RBack;
	public UISprite Sex;
	public UILabel NameLable;
	public UILabel DateLable;
    public UITexture Icon;
	public UILabel PraiseNum;
    public UISprite PraiseBtn;
    public GameObject HotGO;

	/// <summary>
	/// Local position of MainText before SetInfo moves it down for a reply.
	/// </summary>
	public static Vector3 StartPos= new Vector3(-335,100,0);
	public Vector3 NextPos{
		get{
			// The following item goes below by MainText's y minus 182. Without a reply, that is
			// 100 - 182 = -82 relative to this item; a reply pushes it further down.
			return this.SelfTF.localPosition + Vector3.up * (this.MainText.transform.localPosition.y - 182);
		}
	}
	public override void Awake ()
	{
		base.Awake ();
		// UIReference indices 0 to 9 are the widgets read below, and index 10 is the hot marker.
		var r = this.GetComponent<UIReference>();
		if (r != null)
		{
			Back = r.Get<UISprite>(0);
			MainText = r.Get <UILabel>(1);
			ReplyText = r.Get <UILabel>(2);
            RBack= r.Get<UISprite>(9);
			Sex= r.Get <UISprite>(3);
			NameLable= r.Get <UILabel>(4);
			DateLable= r.Get <UILabel>(5);
			Icon= r.Get <UITexture>(6);
            PraiseNum = r.Get<UILabel>(7);
            PraiseBtn = r.Get<UISprite>(8);
			Back.gameObject.AddComponent<UIEventListener>().onClick = MainClick;
            RBack.gameObject.AddComponent<UIEventListener>().onClick = ReplyClick;
            Icon.gameObject.AddComponent<UIEventListener>().onClick = IconClick;
            PraiseBtn.gameObject.AddComponent<UIEventListener>().onClick = PraiseClick;
            HotGO = r.ObjectList[10];
		}
	}

	public void SetInfo(usercmd.RecentMessage msg, bool top)
	{
		curInfo = msg;
        // When there is no avatar URL, the numeric icon id, as a string, is used as the texture
        // key.
        if (string.IsNullOrEmpty(msg.PassIcon))
        {
           msg.PassIcon = msg.Icon.ToString(); 
        }

        // Top (hot) messages get different background sprites, the hot marker, and an absolute
        // date instead of a relative age.
        HotGO.SetActive(top);
        if (top)
        {
            Back.spriteName = "ltkd_6";
            RBack.spriteName = "ltkd_1";
        }
        else
        {
            Back.spriteName = "ltkd_1";
            RBack.spriteName = "gs_1";
        }
        DXLoad.instance.DownLoadTexture(msg.PassIcon, (Texture2D tex) =>
        {
            Icon.mainTexture = tex;
        });
        
		Sex.spriteName = ResNameTool.GetSex ((int)msg.Sex);
		NameLable.text = msg.Account;
		// Places the date 5 pixels to the right of the name's current width.
		DateLable.transform.localPosition = new Vector3((NameLable.transform.localPosition.x+ NameLable.width+5),-3,0);
        if (top)
        {
            DateLable.text = QQMath.FormatUnix(msg.Time.ToString());
        }
        else
        {
            DateLable.text = QQMath.GetOldTime(msg.Time.ToString());
        }
		MainText.text = msg.Text;
        // Counts above 1000 show in thousands with two decimals: 1234 shows as "1.23K". Exactly
        // 1000 shows as "1000".
        PraiseNum.text = msg.Stars > 1000 ? String.Format("{0}K",((float)msg.Stars/1000).ToString("F2")) : msg.Stars.ToString();
        PraiseBtn.spriteName = msg.CanStar ? "pingjia_1g" : "pingjia_1";
		MainText.transform.localPosition = StartPos;
		// Height depends on MainText.height, which must already reflect the new text.
		Back.height = 60 + MainText.height;

		if (!string.IsNullOrEmpty(msg.RAcc))
		{
            ReplyText.gameObject.SetActive(true);
			ReplyText.text = msg.RAcc + ": " + msg.RText;
            RBack.height = 14 + ReplyText.height;
			// With a reply, the reply block plus a 2-pixel gap sits above the main text, which
			// moves down by that amount while the background grows to match.
			MainText.transform.localPosition -= Vector3.up * (2 + RBack.height);
			Back.height += 2 + RBack.height;
		}
        else
        {
            ReplyText.gameObject.SetActive(false);
        }
        // Anchors the hot marker near the bottom edge of the resized background.
        HotGO.transform.localPosition = new Vector3(446.5625f, -Back.height + 19, 0);
	}

	public void MainClick(GameObject go)
	{
		// A tap on the main body replies to this message id. The delete menu opens at the tap
		// point instead when the local player wrote the message or owns the page.
		LeaveMessagePanel.instance.curMsg = curInfo;
		LeaveMessagePanel.instance.Mid = curInfo.MId;
		if (curInfo.UId==LocalDataManager.ID || LeaveMessagePanel.instance.PlayerID==LocalDataManager.ID)
		{
			LeaveMessagePanel.instance.DeleteRoot.SetActive(true);
            LeaveMessagePanel.instance.DeleteRoot.transform.position = UICamera.lastWorldPosition;
		}
		else
		{
            LeaveMessagePanel.instance.ReplayClick(null);
		}
	}

    public void ReplyClick(GameObject go)
    {
        // A tap on the quoted block targets the quoted message id, RMId, rather than this one.
        LeaveMessagePanel.instance.Mid = curInfo.RMId;
        LeaveMessagePanel.instance.curMsg = curInfo;
        LeaveMessagePanel.instance.ReplayClick(null);
    }

    public void IconClick(GameObject go)
    {
        PersonalHomePage.Instance.GotoOtherHomePage(curInfo.UId);
	}

	public void PraiseClick(GameObject go)
	{
		// CanStar decides whether the tap adds or removes a star. Local state and sprites change
		// only after the server returns RetCode 0, so a failed request leaves the item unchanged.
		if (curInfo.CanStar)
		{
			NetworkUpdater.instance.RetAddMesStar((RetErrorMsg err)=>{
				if (err.RetCode != 0)
					return;
                LeaveMessagePanel.instance.PraisePlay.transform.position = PraiseBtn.transform.position;
                LeaveMessagePanel.instance.PraisePlay.Play(true);
				curInfo.CanStar = false;
				curInfo.Stars ++;
                PraiseBtn.spriteName = curInfo.CanStar ? "pingjia_1g" : "pingjia_1";
                PraiseNum.text = curInfo.Stars > 1000 ? String.Format("{0}K", ((float)curInfo.Stars / 1000).ToString("F2")) : curInfo.Stars.ToString();
			},curInfo.MId);
		}
		else
		{
            NetworkUpdater.instance.RetDelMsgStar((RetErrorMsg err) =>{
				if (err.RetCode != 0)
					return;
				curInfo.CanStar = true;
				curInfo.Stars --;
                PraiseBtn.spriteName = curInfo.CanStar ? "pingjia_1g" : "pingjia_1"; 
                PraiseNum.text = curInfo.Stars > 1000 ? String.Format("{0}K", ((float)curInfo.Stars / 1000).ToString("F2")) : curInfo.Stars.ToString();
			},curInfo.MId);
		}
	}
}
