/*
 * Runs a scrolling message board for the player in PlayerID: it loads the pinned messages, then
 * pages of regular ones, lays them out as a chain of pooled LeaveMessageItem rows, and posts,
 * replies to and deletes messages through NetworkUpdater. Showing the panel or going to the top
 * clears the board and calls RequestTop, whose reply adds the pinned rows and then chains
 * RequestNormal. RequestNormal appends older messages after the last row, and a drag-end that
 * pulls the first row far enough down calls RequestPre, which inserts newer messages at the head
 * of the regular list. Each row sits at the NextPos of the row before it, pinned rows first, and
 * the end marker follows the last row. curMsg and Mid hold the message the input is aimed at, and
 * ClearInput resets both after a send and on cancel. Rows leave the board only by going into
 * DesItemQueue, which NewItem draws from before cloning the template.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;
using System.Text.RegularExpressions;


public class LeaveMessagePanel : BasePanel
{

    /// <summary>
    /// Points at the panel that last ran Awake.
    /// </summary>
    public static LeaveMessagePanel instance;

    /// <summary>
    /// 空字符串 留言  有值为回复某留言
    /// </summary>
    public string Mid = string.Empty;
    public ulong PlayerID;
    public RecentMessage curMsg;


    public UILabel MsgNumLable;
    public UIInput InputBox;
    public UILabel RePlyTitle;

    public GameObject DeleteRoot;
    public GameObject NoMesge;

    public UIPlayTween PraisePlay;

    /// <summary>
    /// 顶部留言
    /// </summary>
    List<LeaveMessageItem> TopItemList = new List<LeaveMessageItem>();

    public UIScrollView ScrollView;
    public GameObject Item;
    /// <summary>
    /// 常规留言
    /// </summary>
    List<LeaveMessageItem> ItemList = new List<LeaveMessageItem>();
    public Transform EndItemTF;
    public UIWidget EndItemBack;
    public UILabel EndItemLable;

    int count;
    Vector3 pos;

    /// <summary>
    /// Pool of hidden rows. Awake seeds it with the template itself, so the first row handed out is
    /// the template reactivated rather than a clone.
    /// </summary>
    Queue<LeaveMessageItem> DesItemQueue = new Queue<LeaveMessageItem>();
    List<RecentMessage> MessageList = new List<RecentMessage>();

    public override void Awake()
    {
        instance = this;
        base.Awake();

        // Each child is fetched by its slot in UIReference, so the prefab's slot order must match
        // these indices; slot 15 is both the end marker's click target and its background widget.
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            MsgNumLable = reference.Get<UILabel>(0);
            InputBox = reference.Get<UIInput>(1);
            RePlyTitle = reference.Get<UILabel>(2);

            reference.ObjectList[3].AddComponent<UIEventListener>().onClick = SendClick;

            EndItemLable = reference.Get<UILabel>(4);
            reference.ObjectList[5].AddComponent<UIEventListener>().onClick = GoTopClick;

            DeleteRoot = reference.ObjectList[6];
            reference.ObjectList[7].AddComponent<UIEventListener>().onClick = DeleteClick;

            NoMesge = reference.ObjectList[8];

            PraisePlay = reference.Get<UIPlayTween>(9);
            PraisePlay.resetOnPlay = true;

            ScrollView = reference.Get<UIScrollView>(10);
            Item = reference.ObjectList[11];

            EndItemTF = reference.Get<Transform>(12);
            reference.ObjectList[15].AddComponent<UIEventListener>().onClick = EndClick;



            DesItemQueue.Enqueue(Item.AddComponent<LeaveMessageItem>());
            // The drag forwarders are added to the template before any clone exists, so clones
            // made by Instantiate carry them and a drag anywhere on a row scrolls the view.
            BoxCollider[] colliders = Item.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider box in colliders)
            {
                box.gameObject.AddComponent<UIDragScrollView>().scrollView = ScrollView;
            }
            Item.SetActive(false);

            // Both a click and the start of a drag here call CancelDelete, so scrolling away hides
            // DeleteRoot and drops the reply target along with any typed text.
            reference.ObjectList[13].AddComponent<UIEventListener>().onClick = CancelDelete;
            reference.ObjectList[13].GetComponent<UIEventListener>().onDragStart = CancelDelete;
            reference.ObjectList[14].AddComponent<UIEventListener>().onClick = ReplayClick;

            EndItemBack = reference.Get<UIWidget>(15);
        }

    }

    /// <summary>
    /// Hands out a pooled row, reactivated, or clones the template under the scroll view when the
    /// pool is empty; every caller sets the row's position afterwards.
    /// </summary>
    LeaveMessageItem NewItem
    {
        get
        {
            if (DesItemQueue.Count > 0)
            {
                LeaveMessageItem item = DesItemQueue.Dequeue();
                item.SelfGO.SetActive(true);
                return item;
            }

            GameObject go = Instantiate(Item) as GameObject;
            go.transform.parent = ScrollView.transform;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            // A clone does not carry the template's delegates, so its drag-end handlers are added
            // again.
            AddDragOver(go.GetComponentsInChildren<BoxCollider>(true));
            return go.GetComponent<LeaveMessageItem>();
        }
    }

    /// <summary>
    /// Position for the next appended row: after the last regular row, else after the last pinned
    /// row, else the origin, so regular rows always follow the pinned block.
    /// </summary>
    Vector3 NextItemPos
    {
        get
        {
            if (ItemList.Count > 0)
                return ItemList[ItemList.Count - 1].NextPos;
            else if (TopItemList.Count > 0)
                return TopItemList[TopItemList.Count - 1].NextPos;
            else
                return Vector3.zero;
        }
    }

    public override void Start()
    {
        base.Start();

        // On a later main-thread pass, hooks DragOver onto every collider already under the scroll
        // view, inactive ones included.
        Loom.QueueOnMainThread(() =>
        {
            BoxCollider[] box = ScrollView.GetComponentsInChildren<BoxCollider>(true);
            AddDragOver(box);
        });
    }

    public void OnShow()
    {
        Open();
        ClearAll();
        RequestTop();
    }

    public void OnClose()
    {
        Close();
    }

    /// <summary>
    /// Culls only regular rows: a row whose y, offset by the scroll view, leaves the band from
    /// -1000 to 500 is deactivated, and it is turned back on when it returns. For example, a row at
    /// -1200 with the view at 300 sits at -900 and stays shown. Pinned rows are never hidden here.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (ItemList.Count > 0)
        {
            count = ItemList.Count;
            for (int i = 0; i < count; i++)
            {
                pos = ItemList[i].SelfTF.localPosition + ScrollView.transform.localPosition;
                if (pos.y > 500 || pos.y < -1000)
                {
                    if (ItemList[i].SelfGO.activeInHierarchy)
                    {
                        ItemList[i].SelfGO.SetActive(false);
                    }
                }
                else
                {
                    if (ItemList[i].SelfGO.activeInHierarchy == false)
                    {
                        ItemList[i].SelfGO.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dropping the reply target makes the next send post a new message; the title and the input go
    /// back to their defaults.
    /// </summary>
    void ClearInput()
    {
        curMsg = null;
        Mid = string.Empty;
        RePlyTitle.text = LanguageManager.GetLanguage("1790");
        InputBox.value = string.Empty;
        InputBox.defaultText = string.Empty;
    }

    /// <summary>
    /// 清空留言板
    /// </summary>
    public void ClearAll()
    {
        ClearInput();
        MsgNumLable.text = string.Empty;
        EndItemLable.text = LanguageManager.GetLanguage("1791");
        DestoryItems(ref TopItemList);
        DestoryItems(ref ItemList);
        RefreshEndPos(Vector3.zero);
        DeleteRoot.SetActive(false);
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// 请求最新留言
    /// </summary>
    public void RequestTop()
    {
        EndItemLable.text = LanguageManager.GetLanguage("1792");

        NetworkUpdater.instance.GetTopMessages(OnRequestTop, PlayerID);
    }

    /// <summary>
    /// On an error nothing is added and RequestNormal is not called, so no regular page loads; the
    /// end label keeps the text set by RequestTop.
    /// </summary>
    void OnRequestTop(RetGetTopMessages ret, RetErrorMsg msg)
    {

        if (msg == null)
        {
            MsgNumLable.text = string.Format("({0})", ret.MsgNum);
            // Pinned rows are laid out first, so the regular rows loaded next start after them.
            AddFollowMessages(ret.Datas, true);

            EndItemLable.text = LanguageManager.GetLanguage("1838");

            RequestNormal();
        }
    }

    /// <summary>
    /// 请求下拉留言
    /// </summary>
    public void RequestNormal()
    {
        EndItemLable.text = LanguageManager.GetLanguage("1792");
        // Pages older posts using the last loaded MId as a cursor; an empty string asks for the
        // first page. A reply whose cursor is no longer the last item (a second tap on the end
        // marker) is dropped, so a page is not added twice.
        string LastMId() => ItemList.Count > 0 ? ItemList[ItemList.Count - 1].curInfo.MId : string.Empty;
        string mid = LastMId();
        NetworkUpdater.instance.RetRecentMessage((ret, msg) =>
        {
            if (mid == LastMId())
                OnRequestNormal(ret, msg);
        }, PlayerID, mid);
    }

    /// <summary>
    /// The end label shows 1838 only when this page was non-empty and fewer regular rows are loaded
    /// than the server's MsgNum. For example, MsgNum 25 with 20 rows loaded keeps 1838, while an
    /// empty page switches it to 1791. Pinned rows are not counted.
    /// </summary>
    void OnRequestNormal(RetRecentMessages ret, RetErrorMsg msg)
    {
        if (msg == null)
        {
            MsgNumLable.text = string.Format("({0})", ret.MsgNum);
            AddFollowMessages(ret.Datas, false);
            if (ret.Datas.Count > 0 && ItemList.Count < ret.MsgNum)
            {
                EndItemLable.text = LanguageManager.GetLanguage("1838");
            }
            else
            {
                EndItemLable.text = LanguageManager.GetLanguage("1791");
            }
        }
    }

    /// <summary>
    /// 请求拖拽留言
    /// </summary>
    public void RequestPre()
    {
        Debuger.Log("RequestPre");
        if (ItemList.Count > 0)
        {
            EndItemLable.text = LanguageManager.GetLanguage("1792");
            NetworkUpdater.instance.GetNewMessages(OnRequestPre, PlayerID, ItemList[0].curInfo.MId);
        }
        else
        {
            RequestNormal();
        }
    }

    /// <summary>
    /// Same end-label rule as OnRequestNormal; a reply with an error or a null body is ignored.
    /// </summary>
    void OnRequestPre(RetNewMessages msg, RetErrorMsg err)
    {
        if (err == null && msg != null)
        {
            MsgNumLable.text = string.Format("({0})", msg.MsgNum);
            AddPreMessages(msg.Datas);
            if (msg.Datas.Count > 0 && ItemList.Count < msg.MsgNum)
            {
                EndItemLable.text = LanguageManager.GetLanguage("1838");
            }
            else
            {
                EndItemLable.text = LanguageManager.GetLanguage("1791");
            }
        }
    }

    /// <summary>
    /// 按顺序添加Item
    /// </summary>
    void AddFollowMessages(List<RecentMessage> list, bool istop)
    {
        foreach (RecentMessage msg in list)
        {
            LeaveMessageItem item = NewItem;
            item.SelfTF.localPosition = NextItemPos;
            item.SetInfo(msg, istop);
            if (istop)
                TopItemList.Add(item);
            else
                ItemList.Add(item);
        }
        if (list.Count > 0)
        {
            RefreshEndPos(NextItemPos);
        }
    }

    /// <summary>
    /// 顶头添加Item
    /// </summary>
    void AddPreMessages(List<RecentMessage> list)
    {
        foreach (RecentMessage msg in list)
        {
            LeaveMessageItem item = NewItem;
            item.SelfTF.localPosition = Vector3.zero;
            item.SetInfo(msg, false);

            Vector3 offsetpos = -item.NextPos;

            foreach (LeaveMessageItem it in TopItemList)
            {
                it.SelfTF.localPosition += offsetpos;
            }
            item.SelfTF.localPosition = TopItemList.Count > 0 ? TopItemList[TopItemList.Count - 1].NextPos : ItemList.Count > 0 ? ItemList[0].SelfTF.localPosition + offsetpos : Vector3.zero;
            ItemList.Insert(0, item);
        }

        if (list.Count > 0)
        {
            // When the new first row's NextPos lies within 300 units of the view origin (90000 is
            // 300 squared), the scroll view is reset to its start.
            if ((ItemList[0].NextPos + ScrollView.transform.localPosition).sqrMagnitude < 90000)
            {
                ScrollView.ResetPosition();
            }
            RefreshEndPos(ItemList[ItemList.Count - 1].NextPos);
        }
    }

    /// <summary>
    /// Hides each row and queues it for reuse; the list is emptied, not replaced.
    /// </summary>
    void DestoryItems(ref List<LeaveMessageItem> list)
    {
        foreach (LeaveMessageItem item in list)
        {
            DesItemQueue.Enqueue(item);
            item.SelfGO.SetActive(false);
        }
        list.Clear();
    }


    /// <summary>
    /// The sanitized text is written back into the input before validation, so the checks and the
    /// request use the string the user now sees. An empty Mid posts a new message to PlayerID;
    /// otherwise it replies to Mid. On success RequestPre pulls in newer messages and the input is
    /// cleared; on a non-zero RetCode the text is left in place.
    /// </summary>
    public void SendClick(GameObject go)
    {
        InputBox.value = TrimAll();
        if (GetInputTrue())
        {
            if (Mid.Length == 0)
            {
                NetworkUpdater.instance.RetLeaveMessage((err) =>
                {
                    if (err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1834"), PopMessageUIItem.PopType.Success, false);
                        RequestPre();
                        ClearInput();
                    }
                }, PlayerID, InputBox.value);
            }
            else
            {
                NetworkUpdater.instance.RetReplayMessage((err) =>
                {
                    if (err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1835"), PopMessageUIItem.PopType.Success, false);
                        RequestPre();
                        ClearInput();
                    }
                }, Mid, InputBox.value);
            }
        }
    }

    public void GoTopClick(GameObject go)
    {
        ClearAll();
        RequestTop();
    }

    /// <summary>
    /// Hides DeleteRoot at once and fills the reply prompt on a later main-thread pass, which does
    /// nothing if curMsg has been cleared by then.
    /// </summary>
    public void ReplayClick(GameObject go)
    {
        DeleteRoot.SetActive(false);
        Loom.QueueOnMainThread(() =>
        {
            if (curMsg == null) return;
            RePlyTitle.text = LanguageManager.GetLanguage("1833");
            // The placeholder names curMsg.RAcc when curMsg is not the message in Mid, otherwise
            // curMsg.Account; the input is then focused.
            if (curMsg.MId != Mid)
            {
                InputBox.defaultText = "@" + curMsg.RAcc;
            }
            else
            {
                InputBox.defaultText = "@" + curMsg.Account;
            }
            InputBox.isSelected = true;
        });
    }

    public void CancelDelete(GameObject go)
    {
        ClearInput();
        DeleteRoot.SetActive(false);
    }

    public void DeleteClick(GameObject go)
    {
        if (curMsg != null)
        {
            // The id is kept here, since ClearInput may drop curMsg before the server answers.
            string mid = curMsg.MId;
            NetworkUpdater.instance.RetDeleteMessage((err) =>
            {
                if (err.RetCode == 0)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success, false);
                    DeleteItem(mid);
                    CancelDelete(null);
                }
            }, mid);
        }
    }

    /// <summary>
    /// 删除留言并上移下部留言
    /// </summary>
    void DeleteItem(string mid)
    {
        int index = -1;
        Vector3 offset = Vector3.zero;
        List<LeaveMessageItem> list = new List<LeaveMessageItem>();
        list.AddRange(TopItemList);
        list.AddRange(ItemList);
        foreach (LeaveMessageItem item in list)
        {
            index++;

            if (item.curInfo.MId.Equals(mid))
            {
                // offset is the row's own extent, its position minus its NextPos; every row from
                // the removed one onward in the snapshot moves by it to close the gap. The removed
                // row moves too, but it is pooled and repositioned when reused.
                offset = item.SelfTF.localPosition - item.NextPos;
                if (index < TopItemList.Count)
                {
                    TopItemList.RemoveAt(index);
                }
                else
                {
                    ItemList.RemoveAt(index - TopItemList.Count);
                }
                DesItemQueue.Enqueue(item);
                item.SelfGO.SetActive(false);
                break;
            }
        }

        // index stays -1 only for an empty board; when no id matches, offset stays zero, so the
        // loop below moves nothing.
        if (index < 0) return;

        for (int i = index; i < list.Count; i++)
        {
            list[i].SelfTF.localPosition += offset;
        }
        RefreshEndPos(NextItemPos);

        // An emptied board, or an end marker within about 224 units of the view origin (squared
        // distance under 50000), triggers a normal page load to refill the space.
        if (TopItemList.Count + ItemList.Count == 0)
        {
            EndClick(null);
        }
        else if ((EndItemTF.localPosition + ScrollView.transform.localPosition).sqrMagnitude < 50000)
        {
            EndClick(null);
        }

    }


    /// <summary>
    /// Clears NetManager's NeedLoading flag before requesting the next older page; it is used by
    /// the end marker and by DeleteItem.
    /// </summary>
    public void EndClick(GameObject go)
    {
        NetManager.instance.NeedLoading = false;
        RequestNormal();
    }

    #region 拖拽
    /// <summary>
    /// Reuses an existing UIEventListener so handlers already on it stay; only onDragEnd is
    /// replaced.
    /// </summary>
    void AddDragOver(BoxCollider[] box)
    {
        foreach (BoxCollider collider in box)
        {
            UIEventListener ui = collider.gameObject.GetComponent<UIEventListener>();
            if (ui == null)
            {
                ui = collider.gameObject.AddComponent<UIEventListener>();
            }
            ui.onDragEnd = DragOver;
        }
    }

    /// <summary>
    /// Checks the top-most element: the first pinned row, else the first regular row, else the end
    /// marker on an empty board.
    /// </summary>
    public void DragOver(GameObject go)
    {
        Debuger.Log("DragOver");
        if (TopItemList.Count > 0)
        {
            checkRequestPre(TopItemList[0].transform.localPosition);
        }
        else if (ItemList.Count > 0)
        {
            checkRequestPre(ItemList[0].transform.localPosition);
        }
        else
        {
            checkRequestPre(EndItemTF.localPosition);
        }
    }

    /// <summary>
    /// Requests newer messages when that point, offset by the scroll view, is below y -110. For
    /// example, a first row at 0 with the view pulled to -150 gives -150.
    /// </summary>
    void checkRequestPre(Vector3 pos)
    {
        if ((pos + ScrollView.transform.localPosition).y < -110)
        {
            RequestPre();
        }
    }

    void checkRequestPre(LeaveMessageItem item, GameObject go)
    {
        UIDragScrollView[] list = item.GetComponentsInChildren<UIDragScrollView>(false);
        foreach (UIDragScrollView dragView in list)
        {
            if (dragView.gameObject.Equals(go))
            {
                float distance = (go.transform.position + ScrollView.transform.position).y - 20000;
                distance = distance / UIRoot.list[0].transform.localScale.y;
                if (distance < -110)
                {
                    RequestPre();
                    return;
                }
            }
        }

    }

    #endregion

    /// <summary>
    /// The end background's height is set on a later main-thread pass, after the marker has moved:
    /// 412 plus the marker's y offset by the scroll view, clamped to 80..412. For example, a marker
    /// at -200 with the view at 0 gives 212; at -400 it floors at 80.
    /// </summary>
    void RefreshEndPos(Vector3 pos)
    {
        EndItemTF.localPosition = pos;
        Loom.QueueOnMainThread(() =>
        {
            EndItemBack.height = (int)Mathf.Clamp(412 + (EndItemTF.localPosition.y + ScrollView.transform.localPosition.y), 80, 412);
        }, 3);
    }



    /// <summary>
    /// 去掉输入字符左右的空格
    /// </summary>
    /// <returns></returns>
    string TrimAll()
    {
        string str = InputBox.value;
        str = UICenter.TrimAll(str);
        str = str.Trim(new char[] { ' ', '\n', '\u200A', '\u200B', '\u2009' });
        str = str.Replace("\n", string.Empty);
        str = KillHtml(str);
        if (str.Length > 64)
        {
            str = str.Substring(0, 64);
        }
        return str;
    }

    /// <summary>
    /// 检测没有等级的情况下不能发送
    /// </summary>
    /// <returns></returns>
    bool CheckLevel()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo.MaxLevel >= 2)
        {
            return true;
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1796", LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID(2))), PopMessageUIItem.PopType.Success, false);
            return false;
        }
    }

    /// <summary>
    /// Script blocks are removed before the general tag pattern, which would otherwise drop only
    /// the tags and keep the script body. Entities are decoded after tag stripping, but the later
    /// plain replacements remove every &lt; and &gt;, so &amp;lt; and &amp;gt; never survive:
    /// a&amp;lt;b becomes a&lt;b and then ab. Other numeric entities are dropped.
    /// </summary>
    public static string KillHtml(string htmlstring)
    {
        htmlstring = Regex.Replace(htmlstring, @"<script[^>]+?>[\s\S]*?</script>", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"<(.[^>]*)>", string.Empty, RegexOptions.IgnoreCase);
        // Removes a line break together with the whitespace after it.
        htmlstring = Regex.Replace(htmlstring, @"([\r\n])[\s]+", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"-->", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"<!--.*", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(quot|#34);", "\"", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(amp|#38);", "&", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(lt|#60);", "<", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(gt|#62);", ">", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(nbsp|#160);", " ", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(iexcl|#161);", "¡", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(cent|#162);", "¢", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(pound|#163);", "£", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(copy|#169);", "©", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&#(\d+);", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"//\(function\(\)[\s\S]+?}\)\(\);", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = htmlstring.Replace("<", string.Empty);
        htmlstring = htmlstring.Replace(">", string.Empty);
        htmlstring = htmlstring.Replace("\r\n", string.Empty);


        return htmlstring.Trim();
    }

    /// <summary>
    /// Checks run in order: level, empty, shorter than 2 characters, then the text filter. The
    /// first failure shows its popup and stops the send.
    /// </summary>
    public bool GetInputTrue()
    {
        if (!CheckLevel())
        {
            return false;
        }

        if (string.IsNullOrEmpty(InputBox.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Success, false);
            return false;
        }

        if (InputBox.value.Length < 2)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1840"), PopMessageUIItem.PopType.Success, false);
            return false;
        }

        if (!unsafeconfig.CheckTextSafe(InputBox.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1809"), PopMessageUIItem.PopType.Success, false);
            return false;
        }

        return true;
    }
}
