/*
 * Shows the recipe for the item whose id is in the static curID: a title, level stars, one of
 * three ingredient rows chosen by the recipe size, a 3D model of the item, and a nested
 * RoadMapPage for drilling into ingredients that have recipes of their own. Open rebuilds the
 * view. The combine button sends a request only when ShopUIPanel reports the ingredients complete,
 * and UpOk plays the effect that matches the recipe size before a delayed coroutine reports
 * success and closes the popup. The shopOk flag locks the button from the request until a failed
 * reply, the StateChanged callback, ReturnClick or Close releases it. RoadMapPage also calls
 * ResetFxNode, ShowNodeFx and Refresh through the static instance.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class ComposePop : BaseUIPopPanel
{

    public static ComposePop instance { get; private set; }

	/// <summary>
	/// Must be set before Open, since Refresh and ShellInit read it; its last decimal digit is read
	/// as the item level, so 10023 gives level 3.
	/// </summary>
	public static int curID;

    public UILabel TitleLable;

    private UIReference r;
    public RoadMapPage MapPage;

    /// <summary>
    /// Ingredient rows built from ObjectList[1] to ObjectList[3], at indexes 0 to 2 for recipes of
    /// two, three and four ingredients.
    /// </summary>
    public List<ComposePopCItem> CList = new List<ComposePopCItem>();

    public UILabel ComposeLable;
    public List<UISprite> Stars = new List<UISprite>();

    private GameObject mCombineBtnObj;

    // 合成步骤节点总数
    private int mMapNodeCount;

    private Transform mSelfTrans;
    private GameObject mFxObj;

    // 合成树特效子节点列表
    private List<GameObject> mNodeFxList;
    // 每一条合成线的特效
    private Dictionary<int, GameObject> mNodeFxDic;

    private UIReference sr;
    /// <summary>
    /// Cleared while a compose request is pending so repeated clicks send nothing; set again by a
    /// failed reply, the StateChanged callback, ReturnClick or Close.
    /// </summary>
    private bool shopOk = true;

    // 当前是否在播放合成开始后的特效
    private bool isPlayFx;

    /// <summary>
    /// The model shown by ShellInit, kept so the next ShellInit can destroy it before loading a new
    /// one.
    /// </summary>
    private GameObject ShellItem;

    public override void Awake()
    {
        base.Awake();

        mSelfTrans = transform;
        instance = this;
        r = GetComponent<UIReference>();

        TitleLable = r.ObjectList[5].GetComponent<UILabel>();

        mCombineBtnObj = r.ObjectList[4];
        mCombineBtnObj.AddComponent<UIEventListener>().onClick = UpClick;
        
        r.ObjectList[6].AddComponent<UIEventListener>().onClick = ReturnClick;
		
        // ComposePopCItem.Awake fills ItemList when AddComponent adds it to an active object, so
        // the loop below can hook each item's click.
        for (int i = 1; i < 4; i++)
        {
            CList.Add(r.ObjectList[i].AddComponent<ComposePopCItem>());
        }

        foreach (ComposePopCItem c in CList)
        {
            foreach (ComposeItem item in c.ItemList)
            {
                item.Listenner.onClick = EquipClick;
            }
        }

		// EquipClick fills this page's id lists before calling its Open.
		MapPage = r.ObjectList[10].AddComponent<RoadMapPage>();
		MapPage.transform.localPosition = new Vector3(0, 0, -30);
		r.ObjectList[10].SetActive(false);

        ComposeLable = r.ObjectList[11].GetComponent<UILabel>();

		sr = r.ObjectList[0].GetComponent<UIReference>();
		foreach (GameObject star in sr.ObjectList)
		{
			Stars.Add(star.GetComponent<UISprite>());
		}

        InitFxNode();
    }

    public override void Start()
    {
        transform.localPosition = new Vector3(0, 0, -100);
        base.Start();
    }

    public override void Open()
    {
        base.Open();
        ResetFxNode();
        Refresh();
        ShellInit();

        mCombineBtnObj.SetActive(true);
        isPlayFx = false;
    }

    public override void Close()
    {
        base.Close();
        shopOk = true;
        instance.ResetFxNode();
    }

	public void ShellInit()
	{
		if(ShellItem != null)
			Destroy(ShellItem);
		
		// Loads the model named by the item's Icon and places it under ObjectList[0], which
		// Refresh has just moved to the anchor for the current recipe size.
		ShellItem = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip(curID).Icon);
		ShellItem.transform.parent = r.ObjectList[0].transform;
		ShellItem.transform.localPosition = new Vector3(0,0, -24);
		ShellItem.transform.localScale = new Vector3(800, 800, 16);
		UICenter.ChangeLayer(ShellItem,LayerMask.NameToLayer("UI"));
		ShellItem.SetActive(true);
        UICenter.ResetShader(ShellItem);
	}

	public void Refresh()
    {
        TitleLable.text = LanguageManager.GetLanguage("1733", LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(curID).Name));
		for (int i = 1; i < 4; i++)
		{
			r.ObjectList[i].SetActive(false);
		}

        // 刷新合成条数
        mMapNodeCount = Config.ConfigObj.ShopConfig.getEquip(curID).Formula.Count;
        // A count of 3 shows ObjectList[2] and refreshes CList[1]; counts 2 to 4 map to rows 1 to
        // 3.
        r.ObjectList[mMapNodeCount - 1].SetActive(true);
        CList[mMapNodeCount - 2].Refresh(curID);

		// The model anchor follows the recipe size: counts 2 to 4 pick ObjectList[7] to
		// ObjectList[9].
		r.ObjectList[0].transform.position = r.ObjectList[5 + mMapNodeCount].transform.position;

        // With curID 10023 the level is 3: stars 0 and 1 get "xing_2", the rest get "xing_1", and
        // the label uses text 1761 because the level is above 1.
        int level = curID % 10;
		for (int i = 0; i < Stars.Count; i++)
		{
			Stars[i].spriteName = i < level - 1 ? "xing_2" : "xing_1";
		}
		ComposeLable.text = LanguageManager.GetLanguage(level > 1 ? 1761 : 1735);
        // MapPage is redrawn here too, which is why RoadMapPage calls this method to redraw
        // itself.
        MapPage.Refresh();
    }

    public void UpClick(GameObject go)
    {
        Debuger.Log("------>>> UpClick " + go.name);

        if (!shopOk)
            return;

        // Only a completion ratio of 1 or more sends the request; otherwise message 1736 is shown
        // and the lock stays open.
        if (ShopUIPanel.instance.CheckComposePercent(curID) >= 1f)
        {
            shopOk = false;

            NetworkUpdater.instance.RetComposeImage(UpOk, curID);
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1736), PopMessageUIItem.PopType.Success);
        }
    }

    public void ReturnClick(GameObject go)
    {
        mCombineBtnObj.SetActive(true);

        instance.ResetFxNode();

        // The success reply has come but UpOkEvent has not finished, so the same success steps are
        // done here at once.
        if (isPlayFx)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);
            ShopUIPanel.instance.StateChanged(null, () =>
                {
                    shopOk = true;
                });

            isPlayFx = false;

            mCombineBtnObj.SetActive(true);
            ShopUIPanel.instance.ShowBlendSuccesFx(true);
        }

        // 解除按钮锁定
        shopOk = true;
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    /// <summary>
    /// The clicked object's name is parsed as an item id; an item with a recipe starts a new drill
    /// path rooted at curID, and any other item shows its info tip.
    /// </summary>
    public void EquipClick(GameObject go)
    {
		int id;
        if(int.TryParse(go.name, out id))
		{
			if(Config.ConfigObj.ShopConfig.getEquip(id).Formula.Count > 0)
			{
				MapPage.curRootIDList.Clear();
				MapPage.curRootIDList.Add(curID);
				MapPage.curIDList.Clear();
				MapPage.curIDList.Add(id);
				MapPage.Open();
			}
			else
			{
				EquipInfoTips.instance.Show(id);
			}
		}
    }

    public void UpOk(usercmd.RetErrorMsg msg)
    {
        // Return code 0 hides the button and plays the effect keyed by the recipe size; any other
        // code only releases the lock.
        if (msg.RetCode == 0)
        {
            mCombineBtnObj.SetActive(false);
            isPlayFx = true;

            ShowNodeFx(mMapNodeCount);

            StartCoroutine(UpOkEvent(msg));
        }
        else
        {
            shopOk = true;
        }
    }

    private IEnumerator UpOkEvent(usercmd.RetErrorMsg msg)
    {
        // Waits 1.8 seconds for the effect, then reports success, releases the lock through the
        // StateChanged callback and closes the popup.
        yield return new WaitForSeconds(1.8f);

        PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);

        ShopUIPanel.instance.StateChanged(msg, () =>
            {
                shopOk = true;
            });

        mCombineBtnObj.SetActive(true);

        isPlayFx = false;

        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        ShopUIPanel.instance.ShowBlendSuccesFx(true);
    }

    #region Fx
    // 创建本界面需要使用到的特效
    private void InitFxNode()
    {
        // Loads ShellEffect_C1 to ShellEffect_C4 under keys 1 to 4; the list holds the same
        // objects so ResetFxNode can hide them all.
        mNodeFxDic = new Dictionary<int, GameObject>();
        mNodeFxList = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            int j = i + 1;
            GameObject tObj = LoadFxPrefabs(j);
            mNodeFxDic[j] = tObj;
            mNodeFxList.Add(tObj);
        }
    }

    // 重新设置本界面涉及特效
    public void ResetFxNode()
    {
        for (int i = 0; i < mNodeFxList.Count; i++)
        {
            GameObject item = mNodeFxList[i];
            if (item != null)
            {
                item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every effect, then shows only the one keyed by _nodeId; ComposePop passes the recipe
    /// size and RoadMapPage passes 1.
    /// </summary>
    public void ShowNodeFx(int _nodeId)
    {
        for (int i = 0; i < mNodeFxList.Count; i++)
        {
            // A failed load left null, which is skipped as in ResetFxNode.
            if (mNodeFxList[i] != null)
            {
                mNodeFxList[i].SetActive(false);
            }
        }

        GameObject tObj = mNodeFxDic[_nodeId];
        if (tObj != null)
        {
            tObj.SetActive(true);
            UICenter.ResetShader(tObj);
        }
    }

    // 根据 index 加载对应的特效
    private GameObject LoadFxPrefabs(int index)
    {
        string name = "ShellEffect_C" + index;
        // mFxObj only holds the object during loading; the result lives on in the list and the
        // dictionary.
        mFxObj = ResManager.GetGameObj(name);
        if (mFxObj != null)
        {
            mFxObj.transform.parent = mSelfTrans;
            mFxObj.transform.localPosition = Vector3.zero;
            mFxObj.transform.eulerAngles = Vector3.zero;
            mFxObj.transform.localScale = Vector3.one;
            mFxObj.SetActive(false);
        }

        return mFxObj;
    }
    #endregion
}


/// <summary>
/// Shows one recipe's ingredients, with one ComposeItem per ObjectList entry of its UIReference.
/// </summary>
public class ComposePopCItem : MonoBehaviour
{
    public List<ComposeItem> ItemList = new List<ComposeItem>();

	public void Awake()
	{
		UIReference r = GetComponent<UIReference>();
		for (int i = 0; i < r.ObjectList.Count; i++)
		{
			ItemList.Add(r.ObjectList[i].AddComponent<ComposeItem>());
		}
	}

    public void Refresh(int id)
    {
        int index = 0;
        // Keys go to items in the dictionary's enumeration order; keys beyond the item count are
        // dropped, and items past the key count keep what they showed before.
        foreach (int key in Config.ConfigObj.ShopConfig.getEquip(id).Formula.Keys)
        {
            if (index < ItemList.Count)
                ItemList[index].SetInfo(id, key);

            index++;
        }
    }
}
