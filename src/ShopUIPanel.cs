/*
 * Shop screen for equipment, shells and boxes, with a confirm popup for buying, using or unloading
 * an item and helpers for crafting progress. Awake binds widgets by UIReference index; Open shows
 * the equipment tab and requests the item list. OnRetShopList caches money and owned items,
 * redraws the current tab and runs any pending callback. Tab handlers set CurTitleType and
 * CurType, and titlefresh shows the matching page. SHowBuyTips fills the popup, and Buy sends a
 * request whose reply goes to StateChanged, which fetches the list again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using usercmd;
using Config;
using Config.ConfigObj;

public class ShopUIPanel : BaseUIPanel
{
	/// <summary>
	/// Reset to 0 whenever the panel closes.
	/// </summary>
	public static ulong CurPresentPlayer = 0;
	#region Singleton
	/// <summary>
	/// Points at the most recently awakened panel.
	/// </summary>
	public static ShopUIPanel instance { get; private set; }
	#endregion

	#region UI
	private UIReference r;
	private UILabel SkinTap;
	private UILabel ShellTap;
	private UILabel BoxTap;
	private UILabel BBtTap;
	private GameObject EquipTypesGo;
	private GameObject BoxPage;
	private GameObject ShellPage;
	
	private UILabel CaidouCount;
	private UILabel ShareCoinCount;
	
	private UIScrollView SkinScroll;
	
	public GameObject BuyTips;
	private TweenScale centerScale;
	
	private ShopBoxUIPage BoxPageUI;
	private ShopShellUIPage ShellPageUI;
	
	public	UIPage curUIPage;

	private GameObject mFxBlendOkObj;
	#endregion
	
	#region NetData
	public RetWidgetShop curShopList = null;
	
	/// <summary>
	/// Pool of equipment rows that RefreshSkin grows and never shrinks.
	/// </summary>
	private List<ShopItem> ItemList = new List<ShopItem>();
	/// <summary>
	/// Owned items keyed by id. It is rebuilt from each list reply and emptied by StateChanged
	/// until the next reply arrives.
	/// </summary>
	public Dictionary<int ,RetWidgetShop.WidNode> MyWidgetDic = new Dictionary<int, RetWidgetShop.WidNode>();
	public Dictionary<int ,RetWidgetShop.WidNode> MyShellDic = new Dictionary<int, RetWidgetShop.WidNode>();
	#endregion
	
	#region OtherData
	/// <summary>
	/// Equipment category, 1-based, taken from the category button's name; RefreshSkin reads config
	/// type CurType + 1.
	/// </summary>
	private int CurType = 0;
	/// <summary>
	/// Active tab: 1 equipment, 2 shells, 3 boxes, 4 the share coin tab, 0 none yet.
	/// </summary>
	private int CurTitleType = 0;
	
	/// <summary>
	/// One-shot callback run after the next successful list reply.
	/// </summary>
	private Action onChangedOk = null;
	#endregion
	#region BuyTips
	private GameObject buyGO;
	private UIPlayTween buyTween;
	
	private UILabel buyMoney;
	
	private UISprite buyType;

	private UILabel buyLableTips;
	
	private UILabel buybuttonLable,buyWeightLable;	
	
	public Config.ConfigObj.ShopConfig curconfig = null;

	private UILabel ballNameLable;
	private UITexture ballTexture;
	
	private GameObject oldBlack, newBlack,lBlack, presentBtn;
	private UILabel buyName;
	private UILabel useTimeLable;
	
	/// <summary>
	/// Popup mode: 0 buy, 1 use, 2 unload, matching Buy's switch and CheckState's results.
	/// </summary>
	private int curState = 0;
	
	private ShopItem curitem = null;
	
	private Transform effectTF;
	private GameObject curEffectGo = null;
	#endregion
	#region Init
	public override void Awake ()
	{
		base.Awake ();
		instance = this;
		r = GetComponent<UIReference>();
		if(r != null)
		{
			r.ObjectList[5].AddComponent<UIEventListener>().onClick += ReturnButton;
			SkinTap = r.ObjectList[0].GetComponent<UILabel>();
			ShellTap = r.ObjectList[1].GetComponent<UILabel>();
			r.ObjectList[0].AddComponent<UIEventListener>().onClick += SkinClick;
			r.ObjectList[1].AddComponent<UIEventListener>().onClick += ShellClick;
			// Objects 13 to 16 are the four category buttons; button i - 13 is highlighted when
			// CurType - 1 equals that index.
			for(int i = 13;i < 17;i ++)
			{
				r.ObjectList[i].AddComponent<UIEventListener>().onClick += SkinClick;
				equipTipSpriteList.Add(r.ObjectList[i].GetComponent<UISprite>());
				equipTipSpriteBackList.Add(r.ObjectList[i].transform.GetChild(0).GetComponent<UISprite>());
			}
			CaidouCount = r.ObjectList[2].GetComponent<UILabel>();
			ShareCoinCount = r.ObjectList[3].GetComponent<UILabel>();
			SkinScroll = r.ObjectList[7].GetComponent<UIScrollView>();
			curUIPage = r.ObjectList[8].AddComponent<UIPage>();
			BBtTap = r.ObjectList[11].GetComponent<UILabel>();
			r.ObjectList[11].AddComponent<UIEventListener>().onClick += FindBBtClick;
			r.ObjectList[9].AddComponent<UIEventListener>().onClick += RecycleClick;
			BuyTips = r.ObjectList[12];
			centerScale = r.ObjectList[7].GetComponent<TweenScale>();
			BoxTap = r.ObjectList[17].GetComponent<UILabel>();
			r.ObjectList[17].AddComponent<UIEventListener>().onClick += BoxClick;
			EquipTypesGo = r.ObjectList[20];
			BoxPage = r.ObjectList[18];
			ShellPage = r.ObjectList[19];
			BoxPageUI = BoxPage.AddComponent<ShopBoxUIPage>();
			ShellPageUI = ShellPage.AddComponent<ShopShellUIPage>();
			BuyTipsInit();

			// The blend-success effect is created once, parented to this panel and kept hidden
			// until ShowBlendSuccesFx.
			mFxBlendOkObj = ResManager.GetGameObj("ShellEffect_BlendOk");
			if(mFxBlendOkObj != null)
			{
				mFxBlendOkObj.transform.parent = transform;
				mFxBlendOkObj.transform.localPosition = Vector3.zero;
				mFxBlendOkObj.transform.localScale = Vector3.one;
				mFxBlendOkObj.transform.localEulerAngles = Vector3.zero;
				mFxBlendOkObj.SetActive(false);
			}
		}
	}
	
	public override void Open()
	{
		base.Open ();
		// RefreshSkin draws only once curShopList exists; the list reply redraws the current tab.
		SkinClick(null);
		NetworkUpdater.instance.RequestShopItemsInfo(OnRetShopList);
		if(mFxBlendOkObj != null)
		{
			mFxBlendOkObj.SetActive(false);
		}
	}
	
	public override void Close()
	{
		base.Close ();
		// Tab state is reset so the next Open starts from the equipment tab with category 1.
		CloseBuyTips(null);
		CurPresentPlayer = 0;
		CurType = 0;
		CurTitleType = 0;
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	}

	public override void Update ()
	{
		base.Update ();
		if(BuyTips.activeInHierarchy && curitem != null)
		{
			// While the popup is shown, its time label copies the selected row's TimeLable every
			// frame.
			useTimeLable.text = curitem.TimeLable.text;
		}
	}
	#endregion
	#region Info
	public void OnRetShopList(RetWidgetShop list,RetErrorMsg msg)
	{
		// Error replies and null lists are ignored, and a pending onChangedOk then stays pending.
		if(msg == null && list != null)
		{
			curShopList = list;

			CaidouCount.text = list.Money.ToString();

			ShareCoinCount.text = list.EMoney.ToString();

			MyWidgetDic.Clear ();
			MyShellDic.Clear ();

			foreach(RetWidgetShop.WidNode node in list.Objects)
			{
				// If an id repeats, the first node is kept and the repeat is only logged.
				if(!MyWidgetDic.ContainsKey((int)node.Id))
				{
					MyWidgetDic.Add((int)node.Id, node);
					// Equip type 6 items are also indexed under id / 10, e.g. id 60013 is stored
					// as 6001 in MyShellDic; of two levels of one shell the higher is kept.
					if ((ShopConfig.getEquip((int)node.Id).EquipType) == 6) {
						RetWidgetShop.WidNode shell;
						if (!MyShellDic.TryGetValue((int)node.Id / 10, out shell) || shell.Id < node.Id) {
							MyShellDic[(int)node.Id / 10] = node;
						}
					}
				}
				else
				{
					Debuger.Log("id已存在："+node.Id);
				}
			}

			// Only the visible tab is redrawn; tab 4 and no tab redraw nothing.
			switch(CurTitleType)
			{
			case 1:
				RefreshSkin();
				break;
			case 2:
				ShellPageUI.Refresh();
				break;
			case 3:
				BoxPageUI.Refresh();
				break;
			}

			if(onChangedOk != null)
			{
				onChangedOk();
				onChangedOk = null;
			}
		}
	}
	
	public int	GetMyWidgetCountByID(int id)
	{
		if(MyWidgetDic.ContainsKey(id))
		{
			// Owned count for the id, or 0 when the player has none.
			return (int)MyWidgetDic[id].Num;
		}
		return 0;
	}
	#endregion
	
	#region Page
	public void RefreshSkin()
	{
		// Nothing is drawn before the first list reply or before a category is chosen.
		if(curShopList!=null && CurType>0)
		{
			Dictionary<int,ShopConfig> dic = ShopConfig.getDicByType(CurType+1);
			int count = dic.Count;

			// All pooled rows are reactivated first, and any beyond the config count are hidden
			// again below.
			foreach(ShopItem item in ItemList)
			{
				item.SelfGO.SetActive(true);
			}
			
			if(count > ItemList.Count)
			{
				for(int i = ItemList.Count;i<count;i++)
				{
					GameObject go = GameObject.Instantiate(r.ObjectList[6]) as GameObject;
					ItemList.Add(go.AddComponent<ShopItem>());
					go.SetActive(true);
					go.transform.parent = SkinScroll.transform;
					// Rows are spaced 272 units apart from x = -408, e.g. row 3 at x = 408.
					go.transform.localPosition = new Vector3(-408f,0f, 0f) + Vector3.right * 272f * i;
					go.transform.localScale = Vector3.one;
				}
			}
			else if(count < ItemList.Count)
			{
				for (int i = count; i<ItemList.Count;i++)
				{
					ItemList[i].SelfGO.SetActive(false);
				}
			}
			
			int j = 0;
			foreach(ShopConfig c in dic.Values)
			{
					// ItemList holds at least count rows here because of the growth step above;
					// rows follow the dictionary's value order.
					ItemList[j].SetInfo(c,CheckState(c.Id));
				j++;
			}
			
			curUIPage.CheckPage(count, 4, SkinScroll.transform, 1100);
		}
	}
	
	/// <summary>
	/// Unowned ids map to 0 (buy), owned state 0 or 1 to 1 (use), owned state 2 to 2 (unload); any
	/// other state also gives 0.
	/// </summary>
	private int CheckState(int id)
	{
		if(MyWidgetDic.ContainsKey(id))
		{
			switch(MyWidgetDic[id].State)
			{
			case 0:
			case 1:
				return 1;
			case 2:
				return 2;
			}
		}
		return 0;
	}
	#endregion
	#region UIFunction
	private void titlefresh()
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		// The active tab's label is wrapped in NGUI underline markup, the others are plain.
		SkinTap.text = CurTitleType == 1 ? string.Format("[u]{0}[/u]",LanguageManager.GetLanguage("1754")):LanguageManager.GetLanguage("1754");
		ShellTap.text = CurTitleType == 2 ? string.Format ("[u]{0}[/u]",LanguageManager.GetLanguage ("1721")):LanguageManager.GetLanguage ("1721");
		BoxTap.text = CurTitleType == 3 ? string.Format ("[u]{0}[/u]",LanguageManager.GetLanguage ("1698")):LanguageManager.GetLanguage ("1698");
		BBtTap.text = CurTitleType == 4 ? string.Format ("[u]{0}[/u]",LanguageManager.GetLanguage ("758")):LanguageManager.GetLanguage ("758");
		
		curUIPage.gameObject.SetActive(false);
		SkinScroll.gameObject.SetActive(CurTitleType == 1);
		EquipTypesGo.SetActive(CurTitleType == 1);
		ShellPage.SetActive(CurTitleType == 2);
		BoxPage.SetActive(CurTitleType == 3);
	}

	private List<UISprite> equipTipSpriteList = new List<UISprite>();
	private List<UISprite> equipTipSpriteBackList = new List<UISprite>();
	
	private void equipTipsrefresh()
	{
		for(int i = 0; i < equipTipSpriteList.Count; i ++)
		{
			// The selected category button gets the highlight colours and the others get the dim
			// ones.
			if(i != CurType - 1)
			{
				equipTipSpriteList[i].color = new Color(204f/255f,244f/255f,171f/255f);
				equipTipSpriteBackList[i].color = new Color(133f/255f,156f/255f,114f/255f);
			}
			else
			{
				equipTipSpriteList[i].color = new Color(130f/255f,207f/255f,120f/255f);
				equipTipSpriteBackList[i].color = Color.white;
			}
		}
	}
	
	public void SkinClick(GameObject go)
	{
		// The center scale tween replays on every equipment tab click.
		centerScale.ResetToBeginning();
		centerScale.PlayForward();
		CurTitleType = 1;
		titlefresh();

		// A null go (from Open), the tab label itself or any non-numeric button name gives
		// category 1.
		if(go != null && int.TryParse(go.name,out CurType))
		{
			CurType = int.Parse(go.name);
		}
		else
		{
			CurType = 1;
		}
		equipTipsrefresh();

		RefreshSkin();

		// The scroll position resets after the rows are rebuilt so the list starts at its first
		// page.
		SkinScroll.ResetPosition();

		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	}
	
	public void ShellClick(GameObject go)
	{
		// Unlike SkinClick, the other tab handlers do nothing if their tab is already active.
		if(CurTitleType == 2)
		{
			return;
		}
		CurTitleType = 2;
		titlefresh();
		ShellPageUI.Open();
	}
	
	public void BoxClick(GameObject go)
	{
		if(CurTitleType == 3)
		{
			return;
		}
		CurTitleType = 3;
		titlefresh();
		BoxPageUI.Open();
	}
	
	public void FindBBtClick(GameObject go)
	{
		if(CurTitleType == 4)
		{
			return;
		}
		CurTitleType = 4;
		titlefresh();
		
		UICenter.instance.OpenPopPanel(UIPopPanelType.ShareCoinPopTip);
	}
	
	public void RecycleClick(GameObject go)
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.RecyclePopPanel);
	}

	public void AddShareCoinButton(GameObject go)
	{
		SoundManager.instance.PlayEvent (SoundType.Btn);
	}
	
	public void ReturnButton(GameObject go)
	{
		SoundManager.instance.PlayEvent (SoundType.Btn);
		ShopUIPanel.instance.ShowBlendSuccesFx (false);
		UICenter.instance.ChangePanel(UIPanelType.GameName);
	}
	#endregion
	
	#region Net
	public void StateChanged(RetErrorMsg msg,Action ok)
	{
		// msg is not inspected: any reply refetches the list.
		SoundManager.instance.PlayEvent (SoundType.Btn);
		NetworkUpdater.instance.RequestShopItemsInfo(OnRetShopList);
		// ok runs only after the refetched list arrives without error.
		onChangedOk = ok;
		// The dictionaries are cleared immediately, so owned counts read 0 until the reply refills
		// them.
		MyWidgetDic.Clear();
		MyShellDic.Clear();
	}
	
	public void StateChanged(RetErrorMsg msg)
	{
		SoundManager.instance.PlayEvent (SoundType.Btn);
		NetworkUpdater.instance.RequestShopItemsInfo(OnRetShopList);
		MyWidgetDic.Clear();
		MyShellDic.Clear();
	}
	
	#endregion
	
	#region BuyTips
	private void BuyTipsInit()
	{
		// Indices below refer to the popup's own UIReference, not the panel's. Object 2 backs both
		// buyLableTips and buyWeightLable.
		UIReference r = BuyTips.GetComponent<UIReference>();
		buyTween = BuyTips.GetComponent<UIPlayTween>();
		
		buyMoney = r.ObjectList[3].GetComponent<UILabel>();

		buyLableTips = r.ObjectList[2].GetComponent<UILabel>();
		
		r.ObjectList[1].AddComponent<UIEventListener>().onClick += CloseBuyTips;
		r.ObjectList[4].AddComponent<UIEventListener>().onClick += CloseBuyTips;
		
		buyType = r.ObjectList[5].GetComponent<UISprite>();
		
		r.ObjectList[0].AddComponent<UIEventListener>().onClick += Buy;
		
		buyGO = r.ObjectList[0];
		buybuttonLable = r.ObjectList[6].GetComponent<UILabel>();

		buyWeightLable = r.ObjectList[2].GetComponent<UILabel>();
		ballNameLable = r.ObjectList[7].GetComponent<UILabel>();
		ballTexture = r.ObjectList[8].GetComponent<UITexture>();
		
		oldBlack = r.ObjectList[11];
		newBlack = r.ObjectList[12];
		
		buyName = r.ObjectList[13].GetComponent<UILabel>();
		
		lBlack = r.ObjectList[14];

		useTimeLable = r.ObjectList[15].GetComponent<UILabel>();
		
		presentBtn = r.ObjectList[16];
		r.ObjectList[17].SetActive(true);

		effectTF = r.ObjectList[18].transform;

		BuyTips.SetActive(false);
	}
	
	public void SHowBuyTips(ShopItem item,ShopConfig config,int state=0)
	{
		curitem = item;
		curState = state;
		curconfig = config;
		
		BuyTips.SetActive(true);
		// The popup tween restarts from the beginning each time the popup is shown.
		buyTween.resetOnPlay = true;
		buyTween.Play(true);
		
		buyMoney.text = config.Money.ToString();
		// Money type 1 shows the "caidou" sprite and any other type shows "bbtang".
		buyType.spriteName = config.MoneyType == 1?"caidou":"bbtang";
		
		// The price is shown only in buy mode.
		buyMoney.gameObject.SetActive(state == 0);
		

		buyName.text = LanguageManager.GetLanguage (curconfig.Name);

		presentBtn.SetActive(config.CanPresent);

		useTimeLable.text = item.TimeLable.text;
		
		// In buy mode an item with money type 0 gets no action button; use and unload still show
		// it.
		buyGO.SetActive(!(state == 0 && config.MoneyType == 0));
		
		buyMoney.enabled = buyType.enabled = !(config.MoneyType == 0);
		
		switch(state)
		{
		case 0:
			buybuttonLable.text = LanguageManager.GetLanguage("765");
			break;
		case 1:
			buybuttonLable.text = LanguageManager.GetLanguage("771");
			break;
		case 2:
			buybuttonLable.text = LanguageManager.GetLanguage("772");
			break;
		}
		
		// The previous preview effect is destroyed before a new one is loaded.
		if(curEffectGo != null)
		{
			GameObject.Destroy(curEffectGo);
		}
		
		// The switch uses EquipType - 1. Types outside the three cases keep the previous weight
		// text, texture and black frames.
		switch((ShopType)(config.EquipType-1))
		{
		case ShopType.EXPLOSION:
			buyWeightLable.text = LanguageManager.GetLanguage("770",5000+LanguageManager.GetLanguage("138"));
			
			ballNameLable.enabled = true;
			ballNameLable.text = LocalDataManager.PlayerName;
			int playerIndex = CheckIcon.Instance.CheckIconWithName (LocalDataManager.PlayerName);
			// The material name is "M" plus the icon index, or "M0" when the index is not
			// positive, e.g. index 3 loads "M3".
			ballTexture.mainTexture = ResManager.GetResouse<Material>("M"+ (playerIndex>0?playerIndex.ToString():"0")).mainTexture;
			
			ballTexture.height = ballTexture.width = 220;
			
			// The preview prefab name is the config icon with "p" appended.
			curEffectGo = ResManager.GetGameObj(config.Icon + "p");
			if(curEffectGo != null)
			{
				curEffectGo.transform.parent = effectTF;
				curEffectGo.transform.localScale = Vector3.one;
				curEffectGo.transform.localPosition = Vector3.zero;
				UICenter.ChangeLayer(curEffectGo,LayerMask.NameToLayer("UI"));
			}


			
			newBlack.SetActive(true);
			oldBlack.SetActive(true);
			lBlack.SetActive(false);
			
			buyName.fontSize = 32;
			break;
		case ShopType.NEWBOXES:
			buyWeightLable.text = string.Empty;
			
			ballNameLable.enabled = false;
			
			ballTexture.height = ballTexture.width = 180;
			
			ballTexture.mainTexture = item.Icon.mainTexture;
			newBlack.SetActive(false);
			oldBlack.SetActive(false);
			lBlack.SetActive(true);
			
			buyName.fontSize = 40;
			break;
		case ShopType.BOXES:
			buyWeightLable.text = LanguageManager.GetLanguage("770",5000+LanguageManager.GetLanguage("138"));
			
			ballNameLable.enabled = true;
			ballNameLable.text = LocalDataManager.PlayerName;
			int playerIndex1 = CheckIcon.Instance.CheckIconWithName (LocalDataManager.PlayerName);
			// Unlike EXPLOSION, this case loads a texture named by the bare index, e.g. "3".
			ballTexture.mainTexture = ResManager.GetResouse<Texture2D>(playerIndex1>0?playerIndex1.ToString():"0");
			ballTexture.height = ballTexture.width = 220;
			
			curEffectGo = ResManager.GetGameObj(config.Icon);
			if(curEffectGo != null)
			{
				curEffectGo.transform.parent = effectTF;
				// The box preview is scaled by 0.72 and tilted -22 degrees about z.
				curEffectGo.transform.localScale = Vector3.one * 0.72f;
				curEffectGo.transform.localPosition = Vector3.zero;
				curEffectGo.transform.localEulerAngles = new Vector3(0,0,-22);
				UICenter.ChangeLayer(curEffectGo,LayerMask.NameToLayer("UI"));
				UICenter.ResetShader(curEffectGo);
			}
			
			newBlack.SetActive(true);
			oldBlack.SetActive(true);
			lBlack.SetActive(false);
			
			buyName.fontSize = 32;
			break;
		}
	}
	public void Buy(GameObject go)
	{
		// Clicks are ignored while the popup is hidden.
		if(BuyTips.activeInHierarchy == false)
		{
			return;
		}
		SoundManager.instance.PlayEvent (SoundType.Btn);
		if(curconfig != null)
		{
			switch(curState)
			{
			case 0:
				switch(curconfig.MoneyType)
				{
				case 1:
					// A failed funds check returns before the popup is hidden, so it stays open.
					// Money types other than 1 and 2 skip the check.
					if(curconfig.Money > instance.curShopList.Money)
					{
						NetworkUpdater.ErrCodeTips(22u);
						return;
					}
					break;
				case 2:
					if(curconfig.Money > instance.curShopList.EMoney)
					{
						PopMessageUIItem.Show(LanguageManager.GetLanguage("769"),PopMessageUIItem.PopType.Success,false);
						return;
					}
					break;
				}
				// The popup is closed right after sending, before StateChanged handles the reply.
				NetworkUpdater.instance.RetBuyWidget(StateChanged,curconfig.Id);
				break;
			case 1:
				NetworkUpdater.instance.RetUseWidget(StateChanged,curconfig.Id);
				break;
			case 2:
				NetworkUpdater.instance.RetUnloadWidget(StateChanged,curconfig.Id);
				break;
			}
		}
		BuyTips.SetActive(false);
	}

	public void CloseBuyTips(GameObject go)
	{
		SoundManager.instance.PlayEvent (SoundType.Btn);
		BuyTips.SetActive(false);
	}
	#endregion
	
	#region Fx
	/// <summary>
	/// Returns how much of the base recipe is covered by owned items, expanding craftable
	/// ingredients into their own recipes. MaxValue sums BaseFormula, and the result is 1 minus the
	/// still-missing amount divided by MaxValue.
	/// </summary>
	public float CheckDeepComposePercent(int id)
	{
		float LocalValue = 0;
		float MaxValue = 0;	
		ShopConfig config = ShopConfig.getEquip (id);
		foreach(KeyValuePair<int,int> info in config.BaseFormula)
		{
			MaxValue += info.Value;
		}
		
		List<KeyValuePair<int,int>> CurF = new List<KeyValuePair<int, int>>();
		foreach(KeyValuePair<int,int> info in config.Formula)
		{
			CurF.Add(new KeyValuePair<int, int>(info.Key,info.Value));
		}
		
		Dictionary<int ,int> Mine = new Dictionary<int, int>();
		// Working copy of owned counts that the loop consumes as it matches ingredients.
		foreach(RetWidgetShop.WidNode node in MyWidgetDic.Values)
		{
			Mine.Add((int)node.Id, (int)node.Num);
		}
		bool changed = true;
		// Each pass handles the first entry that is owned or craftable, then restarts. The loop
		// stops when a pass finds only entries that are neither. Example: Formula {A:2}, A made
		// from {B:3}, own 1 A and 1 B. A leaves 1 missing, which becomes (B,3). B leaves 2 missing
		// and is re-added as (B,2). The pass then stops with 2 missing, giving 1 - 2/6 if
		// BaseFormula sums to 6.
		while(changed)
		{
			changed = false;
			int i =0;
			foreach(KeyValuePair<int,int> info in CurF)
			{
				int count = 0;
				if(Mine.ContainsKey(info.Key))
				{
					changed = true;
					//剩余个数
					if(info.Value >= Mine[info.Key])
					{
						// Owned stock covers only part of the need; the rest stays missing and the
						// owned entry is used up.
						count = info.Value - Mine[info.Key];
						Mine.Remove(info.Key);
					}
					else
					{
						count = 0;
						// Owned stock covers the entry fully, so only the stock is reduced and
						// nothing is re-added.
						Mine[info.Key] -= info.Value;
					}
				}
				else if(ShopConfig.getEquip(info.Key).Formula.Count > 0)
				{
					changed = true;
					//图纸未满足
					count = info.Value;
				}
				
				// changed is already true here whenever count > 0, so any owned or craftable entry is
				// removed this pass.
				if(count > 0 || changed)
				{
					CurF.RemoveAt(i);
					if(count > 0)
					{
						if(ShopConfig.getEquip(info.Key).Formula.Count > 0)
						{
							foreach(KeyValuePair<int,int> info2 in ShopConfig.getEquip(info.Key).Formula)
							{
								// A missing craftable ingredient is replaced by its recipe scaled
								// by the missing count.
								CurF.Add(new KeyValuePair<int, int>(info2.Key,info2.Value * count));
							}
						}
						else
						{
							// A missing basic ingredient goes back at the end with only the
							// remaining count, and it is no longer owned on later passes.
							CurF.Add(new KeyValuePair<int, int>(info.Key,count));
						}
					}
					break;
				}
				
				i++;
			}
		}
		
		foreach(KeyValuePair<int,int> info in CurF)
		{
			LocalValue += info.Value;
		}
		
		// A recipe with no base amount reports 0 instead of dividing by zero.
		if(MaxValue <= 0)
		{
			return 0;
		}
		
		return 1 - LocalValue/MaxValue;
	}
	
	/// <summary>
	/// Counts only direct ingredients and caps each owned count at the amount needed. For example,
	/// Formula {A:2,B:3} with 5 A and 1 B owned gives (2 + 1) / 5 = 0.6.
	/// </summary>
	public float CheckComposePercent(int id)
	{
		float LocalValue = 0;
		float MaxValue = 0;	

		ShopConfig config = ShopConfig.getEquip (id);

		foreach(int count in config.Formula.Values)
		{
			MaxValue += count;
		}

		foreach(RetWidgetShop.WidNode node in MyWidgetDic.Values)
		{
			if(config.Formula.ContainsKey((int)node.Id))
			{
				LocalValue += Mathf.Clamp((int)node.Num, 0, config.Formula[(int)node.Id]);
			}
		}
		
		if(MaxValue <= 0)
		{
			return 0;
		}
		
		return LocalValue/MaxValue;
	}

	public void ShowBlendSuccesFx(bool isShow = true)
	{
		if(mFxBlendOkObj != null )
		{
			if(isShow)
			{
				// Deactivating first makes the effect replay from the start even if it was already
				// showing.
				mFxBlendOkObj.SetActive(false);
				mFxBlendOkObj.SetActive(true);
				UICenter.ResetShader(mFxBlendOkObj);
			}
			else
			{
				mFxBlendOkObj.SetActive(false);
			}
		}
	}

	#endregion
}
