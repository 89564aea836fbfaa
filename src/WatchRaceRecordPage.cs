/*
 * Shows up to 20 match records from UINetData.Instance.MatchList in twenty pre-built rows, ordered
 * by match time, and hides the rows left over when there are fewer records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Config;
using usercmd;

public class WatchRaceRecordPage : BaseUIPanel
{
    private WatchRaceRecordUIITem[] raceRecordItems;
    private UIScrollView ScrollView;
    private int Max_RaceRecord = 20;

    public override void Awake()
    {
        base.Awake();
        AddScript();
    }

    #region 脚本
    public void AddScript()
    {
        Transform grid = Get(transform, "ScrollGroup/Scroll");
        ScrollView = grid.GetComponent<UIScrollView>();

        raceRecordItems = new WatchRaceRecordUIITem[Max_RaceRecord];
        for (int i = 0; i < Max_RaceRecord; i++)
        {
            raceRecordItems[i] = new WatchRaceRecordUIITem(grid,i);
        }
    }
    #endregion

    /// <summary>
    /// Sorts by ascending Time.
    /// </summary>
    private int Compare(RetMatchList.MatchData one,RetMatchList.MatchData two)
    {
        return  (int)(one.Time - two.Time);
    }

    public override void Open()
    {
        base.Open();
        // Sorts the cached list itself and then fills rows from its start. With 25 records, the 20
        // with the earliest Time are shown; with 5, rows 5 to 19 are hidden. A null list or null
        // Datas leaves the rows unchanged.
        if (UINetData.Instance.MatchList != null && UINetData.Instance.MatchList.Datas != null)
        {
            int Num = Math.Min(UINetData.Instance.MatchList.Datas.Count, Max_RaceRecord);
            List<RetMatchList.MatchData> list = UINetData.Instance.MatchList.Datas;
            list.Sort(Compare);
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                if (i < Num)
                {
                    raceRecordItems[i].ShowHide(true);
                    raceRecordItems[i].SetRaceRecord(list[i]);
                }
                else
                {
                    raceRecordItems[i].ShowHide(false);
                }
            }
            if (ScrollView != null)
            {
                // Moves the scroll view back to its start after the rows change.
                ScrollView.ResetPosition();
            } 
        }

    }
}
