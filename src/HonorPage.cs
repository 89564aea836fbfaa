/*
 * Builds a horizontally scrolling list of honor records and keeps a page indicator in step with
 * the scroll. Open calls Initialize, which copies either the local player's or another player's
 * honor entries from UINetData, chosen by IsSelf, into HonorItemInfo objects. It then queues the
 * old item objects for removal and clones a hidden prototype once per entry, adding a
 * UIHonorItemController to each clone. Drag-started and stopped-moving events from the scroll view
 * set and clear a flag, and Update recomputes the current page only while that flag is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using usercmd;

public class HonorPage : BaseUIPanel
{
    /// <summary>
    /// Holds the fields of one server honor entry; Initialize fills one per entry and hands it to
    /// UIHonorItemController.Initialize.
    /// </summary>
    public class HonorItemInfo
    {
        private uint m_season  = 0;
        public uint Season
        {
            get;
            set;
        }


        private uint m_ranking = 0;
        public uint Medal
        {
            get;
            set;
        }

        private uint m_level = 0;
        public uint Level
        {
            get;
            set;
        }

        public uint Score
        {
            get;
            set;
        }

        private uint m_rank = 0;
        public uint Rank
        {
            get;
            set;
        }
    }


    private Transform transRoot;

    private Transform transPrototype;

    private UIPageIndicator uiPageIndicator;

    private UIScrollView uiScrollView;

    private bool m_isScrolling = false;

    /// <summary>
    /// Set to the most recently awoken instance, overwriting any earlier one.
    /// </summary>
    public static HonorPage instance = null;

    /// <summary>
    /// Chooses the data source in Initialize, so it must be set before Open; PersonalCenterPanel
    /// sets it right after adding the page.
    /// </summary>
    private bool m_isSelf = true;
    public bool IsSelf
    {
        get { return m_isSelf; }
        set { m_isSelf = value; }
    }

    private UILabel m_lbEmpty = null;
    void Awake()
    {
        base.Awake();

        instance = this;

        transRoot = base.transform.Find("ScrollView/Root");

        transPrototype = base.transform.Find("ScrollView/Prototype");

        uiPageIndicator = base.transform.Find("UIPageIndicator").gameObject.AddComponent<UIPageIndicator>();

        uiScrollView = base.transform.Find("ScrollView").GetComponent<UIScrollView>();

        // These two handlers bracket the span in which Update polls the page; OnDestroy removes
        // both again.
        uiScrollView.onDragStarted += onDragStarted;
        uiScrollView.onStoppedMoving += onStoppedMoving;

        m_lbEmpty = base.transform.Find("Empty").GetComponent<UILabel>();
    }

    /// <summary>
    /// 正在拖动的回调函数
    /// </summary>
    void onDragStarted()
    {
        m_isScrolling = true;
    }

    /// <summary>
    /// 停止拖动的回调
    /// </summary>
    void onStoppedMoving()
    {
        m_isScrolling = false;
    }

    void Update()
    {
        // Polling only while dragging or still moving skips reading the clip offset on frames when
        // the list is at rest.
        if (m_isScrolling)
        {
            IndicatePage();
        }

    }

    void OnDestroy()
    {
        uiScrollView.onDragStarted -= onDragStarted;
        uiScrollView.onStoppedMoving -= onStoppedMoving;
    }

    /// <summary>
    /// 初始化荣誉列表
    /// </summary>
    public void Initialize()
    {
        // ToList makes a new list, so later changes to UINetData's collection do not affect this
        // pass.
        List<usercmd.RetHonorList.HonorUser> honors = m_isSelf ? UINetData.Instance.Honor.Honors.ToList() : UINetData.Instance.OtherHonor.Honors.ToList();

        HonorItemInfo[] honorItems = new HonorItemInfo[honors.Count];

        for (int i = 0; i < honors.Count; i++)
        {
            usercmd.RetHonorList.HonorUser info = honors[i];
            HonorItemInfo item = new HonorItemInfo();
            item.Season = info.Season;
            item.Medal = info.Medal;
            item.Level = info.Level;
            item.Score = info.Scores;
            item.Rank = info.Rank;

            honorItems[i] = item;

        }

        // The child count is captured once and Destroy only takes effect at the end of the frame,
        // so indices stay valid while every old child is queued for removal.
        for (int i = transRoot.childCount, j = 0; j < i; ++j)
        {
            Destroy(transRoot.GetChild(j).gameObject);
        }

        for (int i = 0; i < honorItems.Length; i++)
        {
            HonorItemInfo honorItem = honorItems[i];
            GameObject honorItemObj = Instantiate(transPrototype.gameObject) as GameObject;
            honorItemObj.SetActive(true);

            honorItemObj.AddComponent<UIWidget>();

            Transform transPrototyObj = honorItemObj.transform;
            transPrototyObj.parent = transRoot;
            // Each clone sits 360 units right of the previous one, so the fourth item (i = 3)
            // lands at x = 1080.
            transPrototyObj.localPosition = Vector3.right * 360 * i;
            transPrototyObj.localRotation = Quaternion.identity;
            transPrototyObj.localScale = Vector3.one;

            UIHonorItemController uiHonorItemController = honorItemObj.AddComponent<UIHonorItemController>();
            uiHonorItemController.Initialize(honorItem);

        }

        // Runs after all items are placed so the scroll view starts from its first item.
        uiScrollView.ResetPosition();

        // Ceiling division, so 5 items give 2 pages and 2 items give 1 page.
        int pageCount = (honorItems.Length + 2) / 3;
        uiPageIndicator.Initialize(pageCount, 0);
        
        // Old children still count in childCount until the deferred destroys, so the new list's
        // length decides.
        m_lbEmpty.enabled = (honorItems.Length==0)?true:false;


    }

    public override void Open()
    {
        base.Open();

        Initialize();
    }

    /// <summary>
    /// 计算当前是哪页
    /// </summary>
    private void IndicatePage()
    {
        // The panel's horizontal clip offset divided by 1000 gives the page: an offset of 2500
        // gives 2.5, shown as page 2, while a negative offset from dragging past the start shows
        // page 0.
        float offX = uiScrollView.GetComponent<UIPanel>().clipOffset.x;

        float pageF = offX / 1000;

        if (pageF < 0)
        {
            uiPageIndicator.Set(0);
        }
        else
        {
            uiPageIndicator.Set((int)pageF);
        }
    }
}
