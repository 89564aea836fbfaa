/*
 * Drives one shell card in the shop. Awake wires buttons, labels and the in-use effect from a
 * UIReference by fixed index. Refresh rebuilds the card from ShopUIPanel.instance.MyShellDic and
 * the shop config for curHID, which must be set before the first Refresh. It derives level, owned
 * or equipped state and daily use counts, then updates stars, labels and slider, and replaces the
 * shell model. The click handlers act on that state: upgrade opens the compose popup for the next
 * ID, use sends a use or unload request, and view opens a detail popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 贝壳消耗
/// </summary>
public class ShopShellItem : MonoBehaviour
{
	public int curHID;
	public int curID;
	public int curType = 0;		//0:没有  1：有，没装备  2：有，已装备
	public int curLevel;
    public int curMaxLevel;

    public int MaxUseTimes;
    public int curUseTimes;

	public GameObject UpButtonGO;
	public UILabel UpButtonLable;

	public GameObject UseButtonGO;
    public UISprite UseButtonBack;
	public UILabel UseButtonLable;

	public UILabel NameLable;
	public UILabel PercentLable;
	public UISlider PercentSlider;

	/// <summary>
	/// 贝壳
	/// </summary>
	public GameObject ShellItem;
	public ShellControll curShellControll;

	public List<UISprite> Stars = new List<UISprite>();

	public UILabel StateLable;
    public UILabel UseTimesLable;
	private GameObject mFxInUseObj;

	public void Awake()
	{
		UIReference uiRef = GetComponent<UIReference>();

		if (uiRef != null)
		{
			// ObjectList entries are read by position: 0 upgrade button, 1 use button, 2 to 4
			// name, percent and slider, 5 to 9 stars, 10 use label, 11 upgrade label, 12 state, 13
			// shell click area, 14 view button, 15 use-times label.
			uiRef.ObjectList[0].AddComponent<UIEventListener>().onClick = UpClick;
			uiRef.ObjectList[1].AddComponent<UIEventListener>().onClick = UseClick;

			UpButtonGO = uiRef.ObjectList[0];
			UseButtonGO = uiRef.ObjectList[1];
            // Takes the first UISprite under the use button; Refresh swaps its sprite between two
            // names.
            UseButtonBack = UseButtonGO.GetComponentsInChildren<UISprite>()[0];

			NameLable = uiRef.ObjectList[2].GetComponent<UILabel>();
			PercentLable = uiRef.ObjectList[3].GetComponent<UILabel>();
			PercentSlider = uiRef.ObjectList[4].GetComponent<UISlider>();

			for (int i = 5; i < 10; i++)
			{
				Stars.Add(uiRef.ObjectList[i].GetComponent<UISprite>());
			}

			UpButtonLable = uiRef.ObjectList[11].GetComponent<UILabel>();
			UseButtonLable = uiRef.ObjectList[10].GetComponent<UILabel>();
			StateLable = uiRef.ObjectList[12].GetComponent<UILabel>();

			uiRef.ObjectList[13].AddComponent<UIEventListener>().onClick = ShellClick;

			// The in-use effect is created once here and kept hidden; ShowInUseFx toggles it
			// afterwards.
			mFxInUseObj = ResManager.GetGameObj("ShellEffect_InUse");

			if(mFxInUseObj != null)
			{
				mFxInUseObj.transform.parent = transform;
				mFxInUseObj.transform.localPosition = Vector3.zero;
				mFxInUseObj.transform.localScale = Vector3.one;
				mFxInUseObj.transform.localEulerAngles = Vector3.zero;
				mFxInUseObj.SetActive(false);

				UIPanel panel = NGUITools.FindInParents<UIPanel>(mFxInUseObj);
				RenderQueue queue = mFxInUseObj.GetComponent<RenderQueue>();
				if (panel != null && queue != null)
				{
					// Sets the effect's queue from the panel's render queue so it draws in order
					// with this panel.
					queue.renderQueue = panel.startingRenderQueue;
				}
			}

            uiRef.ObjectList[14].AddComponent<UIEventListener>().onClick = ViewClick;
            UseTimesLable = uiRef.ObjectList[15].GetComponent<UILabel>();
        }
	}

	public void Refresh()
	{
		// Defaults describe an unowned shell: the ID is curHID times 10, so its level digit is 0,
		// e.g. curHID 3 gives 30.
		curLevel = 0;
		curID = curHID * 10;
		curType = 0;
        curUseTimes = 0;
        curMaxLevel = Config.ConfigObj.ShopConfig.EquipLevelDic[curHID].Count;

		if (ShopUIPanel.instance.MyShellDic.ContainsKey(curHID))
		{
			// For an owned shell the stored ID carries the level in its last digit, e.g. 34 gives
			// level 4, and a State above 1 counts as equipped.
			curID = (int)ShopUIPanel.instance.MyShellDic[curHID].Id;
			curType = ShopUIPanel.instance.MyShellDic[curHID].State > 1 ? 2 : 1;
			curLevel = curID % 10;
            curUseTimes = (int)ShopUIPanel.instance.MyShellDic[curHID].RNum;
        }

		for (int i = 0; i < Stars.Count; i++)
		{
			// Star i gets "xing_2" when i is below curLevel minus 1, so level 3 gives two such
			// stars and level 0 or 1 gives none.
			Stars[i].spriteName = i < curLevel - 1 ? "xing_2" : "xing_1";
		}

		// The upgrade button shows while below max level, or when the shell is not owned at all.
		UpButtonGO.gameObject.SetActive(curLevel < curMaxLevel || curType == 0);
		UseButtonGO.gameObject.SetActive(curType > 0);
		UseButtonLable.enabled = curType > 0;

		// showLevel is at least 1 so an unowned shell reads the level-1 config row.
		int showLevel = curLevel;
		if (showLevel < 1)
		{
			showLevel = 1;
		}

        MaxUseTimes = Config.ConfigObj.ShopConfig.EquipLevelDic[curHID][showLevel].UseTimesByDay;

        StateLable.text = showLevel < curMaxLevel ? LanguageManager.GetLanguage("1757", showLevel) : LanguageManager.GetLanguage(1758);
		UpButtonLable.text = LanguageManager.GetLanguage(curLevel > 0 ? 1761 : 1735);
        UseButtonLable.text = curType == 1 ? LanguageManager.GetLanguage(1762) : LanguageManager.GetLanguage(1763);

        UseButtonBack.spriteName = "bg_yuanlv";

        if (MaxUseTimes > 0)
        {
            // Example: MaxUseTimes 5 and curUseTimes 2 show the prefix then "3/5"; once every use
            // is spent the background becomes "bg_yuanlvg".
            UseTimesLable.text = string.Format("{0}{1}/{2}", LanguageManager.GetLanguage("1807"), MaxUseTimes - curUseTimes, MaxUseTimes);
            if (MaxUseTimes == curUseTimes)
            {
                UseButtonBack.spriteName = "bg_yuanlvg";
            }
        }
        else
        {
            // A daily limit of zero or less shows text 1808 instead of a count.
            UseTimesLable.text = LanguageManager.GetLanguage("1807") + LanguageManager.GetLanguage("1808");
        }

        // Below max level the name and percent refer to the next-level entry (curID + 1); at max
        // they use the current one and the slider is full.
        NameLable.text = curLevel < curMaxLevel ?
			LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(curID + 1).Name) :
			LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(curID).Name);

		float p = curLevel < curMaxLevel ? ShopUIPanel.instance.CheckDeepComposePercent(curID + 1) : 1.0f;

		PercentSlider.value = p;
		// The percent is truncated, e.g. 0.456 shows 45.
		PercentLable.text = LanguageManager.GetLanguage("1730", (int)(p * 100));

		// The previous model is destroyed first so repeated Refresh calls do not stack models.
		if (ShellItem != null)
		{
			UnityEngine.Object.Destroy(ShellItem);
		}

		//贝壳模型
		ShellItem = ResManager.GetGameObj(curLevel == 0 ? Config.ConfigObj.ShopConfig.getEquip(curID + 1).Icon :
			Config.ConfigObj.ShopConfig.getEquip(curID).Icon);
		ShellItem.transform.parent = this.transform;
		ShellItem.transform.localPosition = new Vector3(0, 0, -30);
		ShellItem.transform.localScale = new Vector3(1200, 1200, 24);

		UICenter.ChangeLayer(ShellItem, LayerMask.NameToLayer("UI"));

		ShellItem.SetActive(true);
		curShellControll = ShellItem.AddComponent<ShellControll>();

		ShowInUseFx(curType == 2);

		// curLevel ends as the clamped value, so an unowned shell reports level 1 to UpClick and
		// ViewClick.
		curLevel = showLevel;
	}
	public void ShellClick(GameObject go)
	{
		if (curShellControll != null)
		{
			// Picks one of the two ShellControll animations with about even odds.
			if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
			{
				curShellControll.toOut ();
			}
			else
			{
				curShellControll.toSplit ();
			}
		}
	}
	public void UpClick(GameObject go)
	{
		//合成接口
		if (curLevel < 6)
		{
			//弹出合成对话框
			ComposePop.curID = curID + 1;
			// ComposePop reads its static curID, which is set to the next-level ID before the
			// popup opens; this runs only while curLevel is below 6.
			UICenter.instance.OpenPopPanel(UIPopPanelType.ComposePop);
			ShopUIPanel.instance.ShowBlendSuccesFx(false);
		}
	}
	public void UseClick(GameObject go)
	{
		// Type 1 sends a use request and type 2 an unload request, both with StateChanged as
		// callback; type 0 sends nothing, but the effect call below still runs.
		switch (curType)
		{
			case 1:
				NetworkUpdater.instance.RetUseWidget(ShopUIPanel.instance.StateChanged, curID);
				break;
			case 2:
                //卸载接口
                NetworkUpdater.instance.RetUnloadWidget(ShopUIPanel.instance.StateChanged, curID);
                break;
		}
        ShopUIPanel.instance.ShowBlendSuccesFx(true);
    }

	public void ShowInUseFx(bool isShow=false)
	{
		if(mFxInUseObj!=null)
		{
			if(isShow)
			{
				// Turning it off and on again restarts the effect, and the shader reset is applied
				// once it is active.
				mFxInUseObj.SetActive(false);
				mFxInUseObj.SetActive(true);
				UICenter.ResetShader(mFxInUseObj);
			}
			else
			{
				mFxInUseObj.SetActive(false);
			}
		}
	}

    public void ViewClick(GameObject go)
    {
        // The popup reads these static fields, so they are set before it opens.
        ShellPopUIPanel.curHID = curHID;
        ShellPopUIPanel.curLevel = curLevel;

        UICenter.instance.OpenPopPanel(UIPopPanelType.ShellPopUIPanel);
    }
}
