/*
 * Shows the player's counts of the two boxes, item ids 8001 and 8002, taken from
 * ShopUIPanel.MyWidgetDic, and opens a box through the server. An open click is accepted only
 * while isOk is set and the box count is above zero; it sends the request, clears isOk and hides
 * the box effect. OnOk opens RewardPop with the first item received, and isOk is set again when
 * StateChanged calls back or the page closes. RewardPop's return button calls RefreshFx to show
 * the effect again.
 */
using UnityEngine;

public class ShopBoxUIPage : BasePanel
{
    public UILabel Box1CountLable;
    public UILabel Box2CountLable;

    private UILabel Box1NameLable;
    private UILabel Box2NameLable;

    // 所获得的装备特效父节点
    public Transform mFxRightBoxRootTrans;
    private GameObject mFxObj;
    private int Box1Count;
    private int Box2Count;

    /// <summary>
    /// Blocks a second open request while one is pending.
    /// </summary>
    private bool isOk = true;

    private static ShopBoxUIPage _instance;
    /// <summary>
    /// Set in Awake, so it points to the most recently woken page.
    /// </summary>
    public static ShopBoxUIPage Instance { get { return _instance; } }

    public override void Awake()
    {
        base.Awake();

        _instance = this;

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
            Box1CountLable = r.ObjectList[0].GetComponent<UILabel>();
            Box2CountLable = r.ObjectList[2].GetComponent<UILabel>();

            r.ObjectList[1].AddComponent<UIEventListener>().onClick = Box1OpenClick;
            r.ObjectList[3].AddComponent<UIEventListener>().onClick = Box2OpenClick;

            r.ObjectList[5].AddComponent<UIEventListener>().onClick = Box1Click;
            r.ObjectList[6].AddComponent<UIEventListener>().onClick = Box2Click;

            Box1NameLable = r.ObjectList[7].GetComponent<UILabel>();
            Box2NameLable = r.ObjectList[8].GetComponent<UILabel>();

            // The effect is loaded once and parented under this anchor with its transform reset.
            mFxRightBoxRootTrans = r.ObjectList[4].transform;
            if (mFxRightBoxRootTrans != null)
            {
                mFxObj = LoadFxPrefabs("ShowBoxEffect");
                if (mFxObj != null)
                {
                    mFxObj.transform.parent = mFxRightBoxRootTrans;
                    mFxObj.transform.localPosition = Vector3.zero;
                    mFxObj.transform.localScale = Vector3.one;
                    mFxObj.transform.localEulerAngles = Vector3.zero;
                }
            }
        }
    }

    // 加载特效
    private GameObject LoadFxPrefabs(string name)
    {
        return ResManager.GetGameObj(name);
    }

    public override void Open()
    {
        base.Open();
        Refresh();
        RefreshFx();
    }

    // 刷新特效状态
    public void RefreshFx()
    {
        if (mFxObj != null)
        {
            mFxObj.SetActive(true);
            UICenter.ResetShader(mFxObj);
        }
    }
    public override void Close()
    {
        base.Close();
        isOk = true;
    }

    public void Refresh()
    {
        // A box id missing from the dictionary counts as zero.
        if (ShopUIPanel.instance.MyWidgetDic.ContainsKey(8001))
        {
            Box1Count = (int)ShopUIPanel.instance.MyWidgetDic[8001].Num;
        }
        else
        {
            Box1Count = 0;
        }

        if (ShopUIPanel.instance.MyWidgetDic.ContainsKey(8002))
        {
            Box2Count = (int)ShopUIPanel.instance.MyWidgetDic[8002].Num;
        }
        else
        {
            Box2Count = 0;
        }

        // Text 1725 followed by the count, so 2 boxes reads as that text plus "2".
        Box1CountLable.text = LanguageManager.GetLanguage(1725) + Box1Count;
        Box2CountLable.text = LanguageManager.GetLanguage(1725) + Box2Count;

        // 刷新箱子的名称
        Box1NameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(8001).Name);
        Box2NameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(8002).Name);
    }

    public void Box1OpenClick(GameObject go)
    {
        if (isOk)
        {
            if (Box1Count > 0)
            {
                NetworkUpdater.instance.RetOpenBox(OnOk, 8001);
                isOk = false;

                // 关箱子上的特效也跟着关掉
                if (mFxObj != null)
                {
                    mFxObj.SetActive(false);
                }
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(1745), PopMessageUIItem.PopType.Success);
            }
        }
    }

    public void Box2OpenClick(GameObject go)
    {
        if (isOk)
        {
            if (Box2Count > 0)
            {
                NetworkUpdater.instance.RetOpenBox(OnOk, 8002);
                isOk = false;

                // 关箱子上的特效也跟着关掉
                if (mFxObj != null)
                {
                    mFxObj.SetActive(false);
                }
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(1745), PopMessageUIItem.PopType.Success);
            }
        }
    }

    private void OnOk(usercmd.RetOpenBox box, usercmd.RetErrorMsg msg)
    {
        // Success needs a null error message and a reply; otherwise isOk stays cleared until Close
        // sets it.
        if (msg == null && box != null)
        {
            if (box.Objs != null && box.Objs.Count > 0)
            {
                // Only the first received item is shown; with an empty Objs list no popup opens,
                // but the rest of the success path still runs.
                RewardPop.curID = (int)box.Objs[0].Id;
                RewardPop.count = (int)box.Objs[0].Num;
                UICenter.instance.OpenPopPanel(UIPopPanelType.RewardPop);
            }

            // Both counts are zeroed, so later open clicks show message 1745 until Refresh reads
            // the counts again.
            Box1Count = 0;
            Box2Count = 0;

            ShopUIPanel.instance.StateChanged(null, () =>
                {
                    isOk = true;
                });
                        
        }
    }

    public void Box1Click(GameObject go)
    {
		// Shows the info tip for the first box.
		EquipInfoTips.instance.Show(8001);
    }

    public void Box2Click(GameObject go)
    {
		EquipInfoTips.instance.Show(8002);
    }
}
