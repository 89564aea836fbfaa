/*
 * Recycling vertical list: a fixed pool of cells, sized to the parent CustomScrollView's panel
 * height, is reused to show only the rows near the scroll offset. m_listData holds every record,
 * and the add, remove and clear methods change it, rebind the pool through Validate and resize the
 * scroll bounds. Update rebinds again as the view scrolls. Start must run before any of these,
 * since it creates the pool and finds the scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomGrid : UIWidgetContainer {

    public int m_cellHeight = 60;
    public int m_cellWidth = 700;
    public GameObject Item;

    private float lastY = -1;
    private float m_height;
    private int m_maxLine;
    private List<BaseItem> m_cellList;
    private List<BaseItemData> m_listData;
    private CustomScrollView mDrag;
    private Vector3 defaultVec;

    void Awake()
    {
        m_listData = new List<BaseItemData>();
        
    }
    void Start()
    {
        defaultVec = new Vector3(0, m_cellHeight, 0);
        mDrag= NGUITools.FindInParents<CustomScrollView>(gameObject);
        m_height = mDrag.panel.height;
        // One cell more than fits on screen covers a partly shown row; e.g. panel height 300 with
        // 60-unit cells gives 5 + 1 = 6 cells.
        m_maxLine = Mathf.CeilToInt(m_height / m_cellHeight) + 1;
        m_cellList = new List<BaseItem>();
        CreateItem();
    }
    void Update()
    {
        if (m_listData.Count > 0)
        {
            // Rebinds only after the view has moved more than a fifth of a row since the last
            // rebind, 12 units for the default 60-unit cells.
            if (Mathf.Abs(mDrag.transform.localPosition.y - lastY) > m_cellHeight * 0.2f)
            {
                Validate();
                lastY = mDrag.transform.localPosition.y;
            }
        }
    }
    private void UpdateBounds(int count)
    {
        Vector3 tempCenter = new Vector3();

        tempCenter.x = -transform.localPosition.x;
        // The bounds reach from the grid's position down count rows, e.g. 10 items of 60 units
        // span 600, so the scroll view can travel that far.
        tempCenter.y = transform.localPosition.y - count * m_cellHeight;
        tempCenter.z = transform.localPosition.z;

        Bounds bounds = new Bounds(tempCenter, Vector3.one);
        bounds.Encapsulate(transform.localPosition);
        mDrag.bounds = bounds;
        mDrag.UpdateScrollbars(true);
        mDrag.TotalItemHeight = count * m_cellHeight;
        mDrag.RestrictWithinBounds(true);
    }

    public void AddItems(List<BaseItemData> items)
    {
        m_listData.AddRange(items);
        Validate();
        UpdateBounds(m_listData.Count);
    }
    public void Clear()
    {
        m_listData.Clear();
        Validate();
        UpdateBounds(m_listData.Count);
    }
    public void AddItem(BaseItemData itemData)
    {
        m_listData.Add(itemData);
        // Rebinds only while the list still fits in the pool; past that, the new row is bound when
        // a later scroll makes Update call Validate.
        if (m_listData.Count <= m_maxLine)
        {//不满一屏
            Validate();
        }
        UpdateBounds(m_listData.Count);
    }
    public void RemoveItem(BaseItemData itemData)
    {
        m_listData.Remove(itemData);
        Validate();
        UpdateBounds(m_listData.Count);
    }
    private void Validate()
    {
        Vector3 pos = mDrag.panel.transform.localPosition;
        float offset = Mathf.Max(pos.y,0);
        // A negative offset clamps to row 0; e.g. offset 130 with 60-unit cells and a 6-cell pool
        // binds rows 2 to 7 at y = -120, -180 and so on.
        int start = Mathf.FloorToInt(offset / m_cellHeight);
        int end = Mathf.Min(m_listData.Count, start + m_maxLine);
        BaseItem item;
        int cellIndex = 0;
        for (int i = start; i < start + m_maxLine; i++)
        {
            item = m_cellList[cellIndex];
            if (i < end)
            {
                item.Data = m_listData[i];
                item.transform.localPosition = new Vector3(0, i * -m_cellHeight, 0);
                item.gameObject.SetActive(true);
            }
            else
            {
                // Cells past the end of the data are hidden and parked one row above the origin.
                item.transform.localPosition = defaultVec;
                item.gameObject.SetActive(false);
            }
            cellIndex++;
        }
    }

    private void CreateItem()
    {
        for (int i = 0; i < m_maxLine; i++)
        {
            GameObject item = Instantiate(Item) as GameObject;
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            item.SetActive(false);
            item.name = "Item" + i;
            
            BaseItem cell = item.GetComponent<BaseItem>();
            
            cell.Init();

            m_cellList.Add(cell);
        }
    }
}
