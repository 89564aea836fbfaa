/*
 * One shop tile. SetInfo fills price, state text, duration, owned count and icon from a ShopConfig
 * and a state (0, 1 or 2, as the case comments describe). It uses a separate layout when
 * ShopUIPanel.CurPresentPlayer is nonzero. For states 1 and 2, CheckTime reads the remaining
 * cooldown from ShopUIPanel.instance.MyWidgetDic, and Update counts it down each frame. When the
 * countdown ends, the tile resets to state 0 and closes the buy tips if they show this item.
 * Clicks open the buy tips only when CurPresentPlayer is 0.
 */
using UnityEngine;
using usercmd;
using Config;
using System;

public class ShopItem : BaseUIItem
{
	private UIReference r;
	public static InvidingPanel SelfPanel;
	public GameObject BuyGO;
	public UILabel Money;
	public UISprite MoneyType;
	public UILabel Name;
	public UILabel State;
	public GameObject UsedGO;
	public UITexture Icon;
	public UISprite TimeBack;
	public UILabel TimeLable;
	public UILabel CountLable;
	public UILabel PresentLable;

	public UISprite PCoinSprite;
	public UILabel PMoneyLable;
	private Config.ConfigObj.ShopConfig curconfig;
	private int curState;
	private int curType;
	private DateTime OverTime;
	private bool isshowTime;

	public override void Awake ()
	{
		base.Awake ();
		base.gameObject.AddComponent<UIEventListener> ().onClick = Click;
		r = this.GetComponent<UIReference> ();
		BuyGO = r.ObjectList [0];
		Money = r.ObjectList [2].GetComponent<UILabel> ();
		MoneyType = r.ObjectList [1].GetComponent<UISprite>();
		Name = r.ObjectList [4].GetComponent<UILabel> ();
		State = r.ObjectList [5].GetComponent<UILabel> ();
		UsedGO = r.ObjectList [6];
		Icon = r.ObjectList [3].GetComponent<UITexture> ();
		TimeBack = r.ObjectList [8].GetComponent<UISprite> ();
		TimeLable = r.ObjectList [7].GetComponent<UILabel> ();
		CountLable = r.ObjectList [9].GetComponent<UILabel> ();
		PresentLable = r.ObjectList [10].GetComponent<UILabel>();
		PCoinSprite = r.ObjectList [11].GetComponent<UISprite>();
		PMoneyLable = r.ObjectList [12].GetComponent<UILabel> ();
		TimeBack.gameObject.SetActive(true);
	}

	public void SetInfo (Config.ConfigObj.ShopConfig sc, int state)
	{
		isshowTime = false;
		curState = state;
		curconfig = sc;
		if (curconfig != null) {
			// EquipType is one-based while the ShopType values compared below are zero-based,
			// hence the -1.
			curType = sc.EquipType - 1;

			// Buy button only for items in state 0 that have a nonzero money type.
			BuyGO.SetActive (state == 0 && sc.MoneyType > 0);

			UsedGO.SetActive (state == 2);
			// The state label shows for owned states, and for state-0 items with MoneyType 0,
			// which get text "1739".
			State.enabled = state > 0 || (sc.MoneyType == 0 && state == 0);
			// Default colours. State 2 overrides both with a brighter green and white.
			TimeBack.color = new Color (206f / 255f, 245f / 255f, 171f / 255f);
			TimeLable.color = new Color (132f / 255f, 155f / 255f, 114f / 255f);
			TimeLable.text = getTime (curconfig.UseTime);
			// Owned unit count from MyWidgetDic, or 0 when the item has no entry.
			int count = CheckCount ();
			PMoneyLable.enabled = false;
			PCoinSprite.enabled = false;
			if(ShopUIPanel.CurPresentPlayer == 0)
			{
				PresentLable.enabled = false;
				switch (state)
				{
				case 0: //正常
					Money.enabled = true;
					MoneyType.enabled = true;
					Money.text = curconfig.Money + "";
					// MoneyType 1 shows the "caidou" sprite, any other value "bbtang".
					MoneyType.spriteName = curconfig.MoneyType == 1 ? "caidou" : "bbtang";
					if (sc.MoneyType == 0)
					{
						State.text = LanguageManager.GetLanguage ("1739");
					}
					break;
				case 1://可启用 未激活可用
					CheckTime();
					State.text = LanguageManager.GetLanguage ("764");
					break;
				case 2: //激活正在使用道具
					State.text = LanguageManager.GetLanguage ("763");
					TimeBack.color = new Color (92f / 255f, 232f / 255f, 49f / 255f);
					TimeLable.color = Color.white;
					CheckTime();
					break;
				}
			}
			else
			{
				PresentLable.enabled = true;
				State.enabled = false;
				BuyGO.SetActive(true);
				Money.enabled = false;
				MoneyType.enabled = false;
				// In this layout the price shows for items in state 0, or when none are owned.
				if(state == 0 || count == 0)
				{
					PMoneyLable.enabled = true;
					PCoinSprite.enabled = true;
					PMoneyLable.text = curconfig.Money + "";
					PCoinSprite.spriteName = curconfig.MoneyType == 1 ? "caidou" : "bbtang";
				}
			
			}
			//商品名词
			Name.text = LanguageManager.GetLanguage (curconfig.Name);


			// NEWBOXES use the plain icon at 100 px. Other types load the icon name plus "i" at
			// 166 px.
			switch (curType) {
			case (int)ShopType.NEWBOXES:
				Icon.width=Icon.height=100;
				Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon);
				break;
			default:
				Icon.width=Icon.height=166;
				Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon + "i");
				break;

			}


		}
	}

	/// <summary>
	/// Starts the countdown only for items with a use time and a MyWidgetDic entry. OverTime
	/// becomes now plus Cd seconds.
	/// </summary>
	public void CheckTime(){
		if(curconfig.UseTime>0){
			RetWidgetShop.WidNode widget;
			ShopUIPanel.instance.MyWidgetDic.TryGetValue(curconfig.Id,out widget);
			if(widget!=null){
				isshowTime=true;
				OverTime=System.DateTime.Now.AddSeconds(widget.Cd);
			}
		}
	}

	public int CheckCount(){
		int Count=0;
		RetWidgetShop.WidNode widget;
		ShopUIPanel.instance.MyWidgetDic.TryGetValue(curconfig.Id,out widget);
		if(widget!=null){
			Count=(int)widget.Num;
		}
		CountLable.enabled = false;
		if(Count>0){
			CountLable.text=LanguageManager.GetLanguage(1725)+Count;
		}
		return Count;
	}



	/// <summary>
	/// Runs every frame but does work only while a countdown is active.
	/// </summary>
	public void Update(){
		if(isshowTime){
			TimeSpan ts=OverTime-System.DateTime.Now;
			int seconds=(int)ts.TotalSeconds;
			if(seconds>0){
				TimeLable.text=QQMath.GetChinaTime(seconds);
			}else{
				// Resetting to state 0 clears isshowTime, so this expiry branch runs once.
				SetInfo(curconfig,0);
				// Closes the buy tips only when they are open for this same config id.
				if(ShopUIPanel.instance.BuyTips.activeInHierarchy && curconfig.Id == ShopUIPanel.instance.curconfig.Id)
				{
					ShopUIPanel.instance.CloseBuyTips(null);
				} 
			}

		}
	}

	public void Click (GameObject go)
    {
	
		if (curconfig != null && ShopUIPanel.instance.curShopList != null && ShopUIPanel.CurPresentPlayer == 0) {
			ShopUIPanel.instance.SHowBuyTips (this, curconfig, curState);
		}
	}

	/// <summary>
	/// t is in seconds, and leftover minutes are dropped. For example, 93600 gives hour 26, so day
	/// 1 and hour 2, joining "144"(1) and "145"(2). A t under 3600 yields "145" with 0, and t 0
	/// yields key "1600".
	/// </summary>
	public string getTime (int t)
    {
		if (t == 0) {
			return LanguageManager.GetLanguage ("1600");
		}
		int hour = t / 3600;
		int day = hour / 24;
		hour = hour % 24;
		if (day > 0) {
			if (hour > 0) {
				return LanguageManager.GetLanguage ("144", day) + LanguageManager.GetLanguage ("145", hour);
			} else {
				return LanguageManager.GetLanguage ("144", day);
			}
		} else {
			return LanguageManager.GetLanguage ("145", hour);
		}
		
	}
}
