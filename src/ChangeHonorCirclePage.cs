/*
 * Shows the honor circles from config three at a time, with page arrows, and lets the player
 * inspect, equip or remove one. Awake caches widgets from fixed UIReference slots, wires the
 * buttons and builds three reusable item slots. Open reads the player's owned circle ids
 * (IBoxList) and equipped id (IconBox) from UINetData and shows page 1. RefreshItem fills each
 * slot from mConfigList by page offset and marks its equipped and owned state. SeeInfomation opens
 * the info box for one circle, and the load and unload handlers send the choice to the server,
 * then update the cached detail info and the personal info page in the reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeHonorCirclePage : BasePanel
{
    /// <summary>
    /// 结构变量
    /// </summary>
    private Transform mSelfTrans;
    private UIReference mPageRef;

    private GameObject mCircleInfoObj;
    private UIPlayTween mInfoPlayTween;
    private UILabel mCircleNameLable;
    private UILabel mCircleDesLabel;
    private UITexture mCircleIcon;
    private GameObject mCloseInfoBtnObj;
    private GameObject mLoadBtnObj;
    private GameObject mUnLoadBtnObj;

    private GameObject mArrowGroupObj;
    private UILabel mPageCountLabel;
    private GameObject mLeftArrowObj;
    private GameObject mRightArrowObj;

    private Transform mItemParentTrans;
    private GameObject mItemObj;
    private UIScrollView mScrollView;

    private GameObject mNotGetMarkObj;
    private UILabel mNotGetLabel;

    /// <summary>
    /// Circle configs keyed by id. SeeInfomation and the not-owned message look configs up here, so
    /// an id that isn't a key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, Config.ConfigObj.HonorConfig> mConfigDic;
    /// <summary>
    /// Holds the same configs as a list, in the dictionary's enumeration order; page slots index
    /// into it.
    /// </summary>
    private List<Config.ConfigObj.HonorConfig> mConfigList;
    private List<ChangeHonorCircleItem> mItemList;

    private usercmd.RetDetailInfo mRetDetailInfo;
    private List<uint> IBoxList;
    /// <summary>
    /// Id of the equipped circle; 0 means none, which is the value OnUnLoadCircle sends.
    /// </summary>
    private int iconID = 0;
    /// <summary>
    /// Id of the circle shown in the info box; the load button acts on this id.
    /// </summary>
    private int clickIconId = 0;
    // 当前选中的头像ID

    private int mPageCount;
    //总页数
    private int mPageIndex;
    //当前页
    private bool isPress;
    private Vector2 mDeltaDrag;
    private static ChangeHonorCirclePage _instance;
    //自身引用

    public static ChangeHonorCirclePage Instance
    {
        get
        {
            return _instance;
        }
    }

    public override void Awake()
    {
        base.Awake();
        this.mSelfTrans = this.transform;
        _instance = this;

        // Static link shared by ChangeHonorCircleButton components, including the close-info
        // button added below.
        ChangeHonorCircleButton.SelfPanel = this;

        this.mPageRef = this.transform.GetComponent<UIReference>();
        mCircleInfoObj = mPageRef.ObjectList[0];
        mInfoPlayTween = mCircleInfoObj.GetComponent<UIPlayTween>();

        mCircleIcon = mPageRef.ObjectList[1].GetComponent<UITexture>();

        mCircleNameLable = mPageRef.ObjectList[2].GetComponent<UILabel>();
        mCircleDesLabel = mPageRef.ObjectList[3].GetComponent<UILabel>();

        mCloseInfoBtnObj = mPageRef.ObjectList[5];
        mLoadBtnObj = mPageRef.ObjectList[6];
        mUnLoadBtnObj = mPageRef.ObjectList[7];

        //page
        mArrowGroupObj = mPageRef.ObjectList[8];
        mPageCountLabel = mPageRef.ObjectList[9].GetComponent<UILabel>();
        mLeftArrowObj = mPageRef.ObjectList[10];
        mRightArrowObj = mPageRef.ObjectList[11];

        //item
        mItemParentTrans = mPageRef.ObjectList[12].transform;
        mItemObj = mPageRef.ObjectList[13];
        mScrollView = mPageRef.ObjectList[14].GetComponent<UIScrollView>();

        mNotGetMarkObj = mPageRef.ObjectList[15];
        mNotGetLabel = mPageRef.ObjectList[16].GetComponent<UILabel>();

        var closeInfoButton = mCloseInfoBtnObj.AddComponent<ChangeHonorCircleButton>();
        closeInfoButton.Button = ChangeHonorCircleButton.ButtonType.CloseInfo;

        var loadListener = mLoadBtnObj.AddComponent<UIEventListener>();
        loadListener.onClick = OnLoadCircle;

        var unloadListener = mUnLoadBtnObj.AddComponent<UIEventListener>();
        unloadListener.onClick = OnUnLoadCircle;

        var leftListener = mLeftArrowObj.AddComponent<UIEventListener>();
        leftListener.onClick = OnPrePage;

        var rightListener = mRightArrowObj.AddComponent<UIEventListener>();
        rightListener.onClick = OnNextPage;

        // The info box starts hidden and appears only through SeeInfomation.
        this.mCircleInfoObj.SetActive(false);
        AddItem();
    }

    private void AddItem()
    {
        // When GetCircleDic returns null, the list stays empty and no slots are created.
        mConfigList = new List<Config.ConfigObj.HonorConfig>();
        mConfigDic = Config.ConfigObj.HonorConfig.GetCircleDic();

        if (mConfigDic != null)
        {
            mConfigList.AddRange(mConfigDic.Values);

            mItemList = new List<ChangeHonorCircleItem>();
            // Only three item objects exist; paging reuses them instead of creating one per
            // config.
            for (int i = 0; i < 3; i++)
            {
                var itemObj = CreatItem(i);
                ChangeHonorCircleItem item = itemObj.AddComponent<ChangeHonorCircleItem>();
                mItemList.Add(item);
            }

            // Ceiling division by three: 7 configs give (7 + 2) / 3 = 3 pages, 6 give 2, and 1
            // gives 1.
            mPageCount = (mConfigList.Count + 2) / 3;
            // The arrows are shown only when there is more than one page.
            mArrowGroupObj.SetActive(mPageCount > 1);
            mPageCountLabel.text = 1 + "/" + mPageCount;
        }
    }

    private GameObject CreatItem(int i)
    {
        var itemObj = Instantiate(this.mItemObj) as GameObject;
        itemObj.transform.parent = this.mItemParentTrans;
        // Slots sit 233 units apart along x, at 0, 233 and 466.
        itemObj.transform.localPosition = new Vector3(i * 233f, 0, 0);
        itemObj.transform.localScale = Vector3.one;
        // Staggers the first TweenScale in each slot by 0.3 s per index, so slot 2 starts 0.6 s
        // after its prefab delay.
        itemObj.GetComponentsInChildren<TweenScale>()[0].delay += i * 0.3f;
        return itemObj;
    }

    public override void Open()
    {
        base.Open();

        mPageIndex = 0;
        mRetDetailInfo = UINetData.Instance.SelfPlayerDetailInfo;
        // IBoxList and iconID keep their previous values when the detail info or its list is
        // missing.
        if (mRetDetailInfo != null && mRetDetailInfo.IBoxList != null)
        {
            IBoxList = mRetDetailInfo.IBoxList;
            iconID = (int)mRetDetailInfo.IconBox;
        }
        // Pages are numbered from 1, both in the index math and in the label.
        mPageIndex = 1;
        RefreshItem();
    }

    private void RefreshItem()
    {
        if (mRetDetailInfo != null)
        {
            // Re-reads the equipped id on every refresh, so changes to the cached detail info show
            // up.
            iconID = (int)mRetDetailInfo.IconBox;
        }

        for (int i = 0; i < 3; i++)
        {
            // Config index for this slot: on page 2, slot 1 shows config (2 - 1) * 3 + 1 = 4.
            int index = i + (this.mPageIndex - 1) * 3;
            // Slots past the end of the list are hidden; for example, the last page of 7 configs
            // shows only slot 0.
            this.mItemList[i].gameObject.SetActive(index < this.mConfigList.Count);
            if (index < this.mConfigList.Count)
            {
                this.mItemList[i].RefreshItem(i + (this.mPageIndex - 1) * 3, this.mConfigList[index]);
                this.mItemList[i].UpdateStatus(iconID);
                // IBoxList is only assigned in Open when the detail info has a list; until then no
                // circle shows as owned.
                this.mItemList[i].UpdateIconStatus(IBoxList != null && IBoxList.Contains((uint)mConfigList[index].Id));
            }
        }
        // The label reads current page over total, for example "2/3".
        this.mPageCountLabel.text = this.mPageIndex + "/" + this.mPageCount;
    }

    public void Doom(int _iconId)
    {
        // Guards the later IBoxList and config lookups: nothing opens until Open has loaded a
        // detail info that has an owned-circle list.
        if (mRetDetailInfo == null || mRetDetailInfo.IBoxList == null || mConfigList == null)
        {
            return;
        }
        SeeInfomation(_iconId);
    }

    public void SeeInfomation(int _iconId)
    {
        if (this.mConfigDic == null) return;
        clickIconId = _iconId;

        Config.ConfigObj.HonorConfig config = this.mConfigDic[_iconId];
        this.mCircleNameLable.text = LanguageManager.GetLanguage(config.Name);
        this.mCircleDesLabel.text = LanguageManager.GetLanguage(config.Descript);
        Debuger.Log("------>>> SeeInfomation  Id " + config.Id);

        mCircleIcon.mainTexture = ResManager.GetResouse<Texture2D>(config.Icon);

        // Three states: owned and equipped shows unload; owned but not equipped shows load; not
        // owned hides both buttons and shows the not-obtained note.
        if (IBoxList.Contains((uint)_iconId))
        {
            bool isEquiped = (iconID == _iconId);
            mLoadBtnObj.SetActive(!isEquiped);
            mUnLoadBtnObj.SetActive(isEquiped);
            mNotGetMarkObj.SetActive(false);

        }
        else
        {
            Debuger.Log("------>>> SeeInfomation not  Contains -----!!!" + config.Id);
            mLoadBtnObj.SetActive(false);
            mUnLoadBtnObj.SetActive(false);
            mNotGetLabel.text = LanguageManager.GetLanguage("1720", string.Empty);
            mNotGetMarkObj.SetActive(true);
        }

        this.mCircleInfoObj.SetActive(true);
        if (this.mInfoPlayTween != null)
        {
            // Plays the info box tween forward each time the box opens.
            this.mInfoPlayTween.Play(true);
        }
    }

    public void CloseInfo()
    {
        this.mCircleInfoObj.SetActive(false);
    }

    public void OnLoadCircle(GameObject obj)
    {
        // Ownership is checked again here. A circle not in IBoxList gets a message built from text
        // 1720 and the circle's localized name instead of a request.
        if (IBoxList.Contains((uint)clickIconId))
        {
            // On reply, the local id, the cached IconBox and the personal info page all take the
            // new circle, the buttons swap to unload, and the visible slots redraw.
            NetworkUpdater.instance.RetSetIconBox(
            (err) =>
            {
                iconID = clickIconId;
                UINetData.Instance.SelfPlayerDetailInfo.IconBox = (uint)iconID;
                PersonalCenterPanel.instance.PerInfoPage.RefreshUI();
                mLoadBtnObj.SetActive(false);
                mUnLoadBtnObj.SetActive(true);
                RefreshItem();
            }, clickIconId);

        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1720",
                LanguageManager.GetLanguage(mConfigDic[clickIconId].Name)), PopMessageUIItem.PopType.Success, false);
        }
    }

    public void OnUnLoadCircle(GameObject obj)
    {
        // Sends id 0 to remove the circle; the reply handler mirrors OnLoadCircle with 0 and swaps
        // the buttons back to load.
        NetworkUpdater.instance.RetSetIconBox(
            (err) =>
            {
                iconID = 0;
                UINetData.Instance.SelfPlayerDetailInfo.IconBox = (uint)iconID;
                PersonalCenterPanel.instance.PerInfoPage.RefreshUI();
                mLoadBtnObj.SetActive(true);
                mUnLoadBtnObj.SetActive(false);
                RefreshItem();
            }, 0);
        // iconID is also zeroed right after sending, before the reply arrives.
        iconID = 0;
    }

    public void OnPrePage(GameObject obj)
    {
        // Clamp keeps the index between 1 and mPageCount, so pressing left on page 1 stays on page
        // 1 and still redraws.
        mPageIndex = Mathf.Clamp(mPageIndex - 1, 1, mPageCount);
        RefreshItem();
    }

    public void OnNextPage(GameObject obj)
    {
        // Likewise, pressing right on the last page stays on that page.
        mPageIndex = Mathf.Clamp(mPageIndex + 1, 1, mPageCount);
        RefreshItem();
    }
}
