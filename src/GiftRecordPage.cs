/*
 * Shows a horizontally paged list of gift records, either the player's own or another player's,
 * depending on IsSelf. Open rebuilds one cloned row per record under the grid root, resets the
 * scroll view and plays a scale-in. While the user drags, Update recomputes the page label from
 * the panel's clip offset until the scroll view stops moving.
 */
using System.Collections.Generic;

using UnityEngine;
using usercmd;

//赠礼记录界面
public class GiftRecordPage : BaseUIPanel {
    //----------------------------
    private Transform m_transRoot;
    private Transform m_transPrototype;
    private UIScrollView uiScrollView;
    private bool m_isScrolling;
    //----------------------------
    private UILabel m_lbPage;
    private UILabel m_lbEmpty;
    //----------------------------
    private List<RetGiftList.GiftNode> listGift;
    public static GiftRecordPage instance = null;
    private bool m_isSelf;//自己的记录
    public bool IsSelf { set { m_isSelf = value; } }
    //----------------------------------
    void Awake() {
        base.Awake();
        instance = this;

        m_transRoot = transform.Find("ScrollView/Root");
        m_transPrototype = transform.Find("ScrollView/Prototype");
        uiScrollView = transform.Find("ScrollView").GetComponent<UIScrollView>();
        uiScrollView.onDragStarted += onDragStarted;
        uiScrollView.onStoppedMoving += onStoppedMoving;

        m_lbPage = transform.Find("UIPageIndicator/Num").GetComponent<UILabel>();
        m_lbEmpty = transform.Find("Empty").GetComponent<UILabel>();
    }
    //-------------------------------------
    void Update() {
        if (m_isScrolling) IndicatePage();
    }
    //-------------------------------------
    void onDragStarted() {
        m_isScrolling = true;
    }
    void onStoppedMoving() {
        m_isScrolling = false;
    }
    //---------------------------
    public void Initialize() {
        // IsSelf must be set before this runs, because it chooses between UINetData.Gift and
        // OtherGift.
        listGift = (m_isSelf ? UINetData.Instance.Gift : UINetData.Instance.OtherGift).Gifts;
        // Old rows are removed before new clones are added. The prototype sits outside Root, so it
        // is kept.
        for (int i = 0, n = m_transRoot.childCount; i < n; i++)
            Destroy(m_transRoot.GetChild(i).gameObject);

        for (int i = 0; i < listGift.Count; i++) {
            RetGiftList.GiftNode node = listGift[i];
            GameObject go = Instantiate(m_transPrototype.gameObject) as GameObject;
            go.SetActive(true);

            Transform transCtrl = go.transform;
            transCtrl.parent = m_transRoot;
            transCtrl.localPosition = Vector3.zero;
            transCtrl.localRotation = Quaternion.identity;
            // Clones keep the prototype's scale, and the grid sets their positions.
            transCtrl.localScale = m_transPrototype.localScale;

            UIGiftNode ctrl = go.AddComponent<UIGiftNode>();
            ctrl.Initialize(node);
        }
        // The grid lays out the new rows on its next update.
        m_transRoot.GetComponent<UIGrid>().repositionNow = true;

        m_lbPage.text = "1/" + this.PageCount;
        // With no gifts the page label reads "1/0" and the empty label is shown.
        m_lbEmpty.text = (listGift.Count > 0) ? string.Empty : "Empty";

        uiScrollView.ResetPosition();
    }
    //-----------------------------------
    public override void Open() {
        base.Open();
        Initialize();
        Play();
    }
    //------------------------------------
    void IndicatePage() {
        float offset = uiScrollView.GetComponent<UIPanel>().clipOffset.x;
        // Each page covers 960 units of clip offset. An offset of 1500 gives 1.56, shown as page
        // 2; negative offsets show page 1.
        float page = offset / 960;
        if (page < 0) {
            m_lbPage.text = "1" + "/" + this.PageCount;
        } else {
            m_lbPage.text = ((int)page + 1) + "/" + this.PageCount;
        }
    }
    //------------------------------------
    int PageCount {
        get {
            // Three records per page, rounded up: 7 gives 3 pages, 6 gives 2 and 0 gives 0.
            int q = listGift.Count / 3;
            int r = listGift.Count % 3;
            return q + ((r > 0) ? 1 : 0);
        }
    }
    //-----------------------
    void Play() {
        // Starts at 70% scale and tweens to full size over 0.3 s.
        transform.localScale = Vector3.one * 0.7f;
        TweenScale.Begin(gameObject, 0.3f, Vector3.one);
    }
    //----------------------
}
