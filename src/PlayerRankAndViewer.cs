/*
 * Manages the rank list on the in-game HUD: up to MaxNum labelled rows, a background resized to
 * the visible rows, and a viewer-count label placed under it. The constructor measures the row
 * height and the spacing from the prefab. Update fills the rows and then repositions, so it must
 * be called with the current top players each refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerRankAndViewer
{
    public UISprite BK;
    public GameObject bkObj;
    public Transform BKTrans;
    public List<Rank> Ranks;

    public Transform viewerNumTrans;
    public UILabel ViewerNum;

    public int MaxNum = 10;
    public int distance = 2;
    public float maxBKHeight;
    public float rankToRankDistance; 
    public float rankHeight;

    public bool isHide;
    public PlayerRankAndViewer(Transform trans)
    {
        // The prefab must contain rows named "Label 1" to "Label 10", each with a child named
        // "Label".
        BKTrans = trans.Find("Info/Rank/rank");
        BK = BKTrans.GetComponent<UISprite>();
        maxBKHeight = BK.height;
        viewerNumTrans = trans.Find("Info/Rank/ViewerNum");
        ViewerNum = viewerNumTrans.Find("Num").GetComponent<UILabel>();
        ViewerNum.text = "0";
        Ranks = new List<Rank>();
        for (int i = 1; i < MaxNum+1; i++)
        { 
            GameObject go = trans.Find("Info/Rank/rank/Label "+i).gameObject;
            UILabel text = go.transform.Find("Label").GetComponent<UILabel>();
            Rank rank = new Rank(go,text);
            Ranks.Add(rank);
            if (rankHeight == 0)
            {
                rankHeight = text.height;
            }
        }
        // Spreads the leftover height evenly into MaxNum + 1 gaps. A height of 230 with rows of 20
        // gives (230 - 200) / 11 ≈ 2.73.
        rankToRankDistance = (maxBKHeight - MaxNum * rankHeight) / (MaxNum + 1);              
    }

    public void Update(List<usercmd.MsgPlayer> players,uint viewerNum)
    {
        // Shows no rows while hidden or when there are no players; otherwise one row per player,
        // capped at Ranks.Count.
        int minNum = 0;
        if (!isHide)
        {
            if (players != null && players.Count > 0)
            {
                minNum = players.Count;
            }
        }
        minNum = Mathf.Min(Ranks.Count,minNum);
        UpdateRank(players, minNum);
        UpdatePos(minNum);
        UpdataViewerNum(viewerNum);
    }

    void UpdateRank(List<usercmd.MsgPlayer> player,int minNum)
    {
        for (int i = 0; i < Ranks.Count; i++)
        {
            if (i < minNum)
            {
                Ranks[i].Update(player[i].name,true,(int)player[i].LifeNum);
            }
            else
            {
                Ranks[i].Update(string.Empty, false,-1);
            }
        }
    }

    void UpdatePos(int minNum)
    {
        // Example: 3 rows of 20 with a 2.73 gap give 3 × 20 + 4 × 2.73 = 70.9, which is truncated
        // to 70.
        BK.height = minNum == 0 ? 0 : (int)(minNum * rankHeight + (minNum+1) * rankToRankDistance);
        // When hidden, the viewer count moves up to just below the list's top edge.
        int height = isHide ? 0 :BK.height;
        viewerNumTrans.localPosition = new Vector3(viewerNumTrans.localPosition.x, BKTrans.localPosition.y - height - distance, viewerNumTrans.localPosition.z);
    }

    void UpdataViewerNum(uint viewerNum)
    {
        string AddNum = string.Empty;
        if (UINetData.Instance.AddWatcher != null)
        {
            // A nonzero pending watcher count is appended in brackets: 25 viewers and 3 pending
            // show as "25(3)".
            AddNum=UINetData.Instance.AddWatcher.Num != 0?"("+UINetData.Instance.AddWatcher.Num.ToString()+")":string.Empty;
        }
        ViewerNum.text = viewerNum.ToString() +AddNum;
    }

    /// <summary>
    /// Each call flips the hidden state, and the next Update collapses or restores the rows.
    /// </summary>
    public void ClickHide()
    {

        isHide = !isHide;
        BKTrans.gameObject.SetActive(!isHide);
        
    }


    public void ShowHideHeart(bool show)
    {
        for (int i = 0; i < Ranks.Count; i++)
        {
            Ranks[i].heartCount.enabled = show;
        }
    }
}
