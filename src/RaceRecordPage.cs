/*
 * Shows up to 20 match records in fixed slots built once in Awake. Open sorts the match list from
 * UINetData by Time and fills one slot per record, clearing the remaining slots with null.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

public class RaceRecordPage : BaseUIPanel
{
	#region component
    private UIScrollView ScrollView;
    #endregion
    /// <summary>
    /// AddScript makes this many RaceRecordUIItem slots; records beyond it are not shown.
    /// </summary>
    private int Max_RaceRecord = 20;

	private RaceRecordUIItem[] raceRecordItems;
	
    #region Init
	public override void Awake ()
	{
		base.Awake ();	
		AddScript();
	}

	public void AddScript()
	{
		Transform tf = Get(this.transform,"ScrollGroup/Scroll");

		ScrollView = tf.GetComponent<UIScrollView>();

		raceRecordItems = new RaceRecordUIItem[Max_RaceRecord];

		for (int i = 0; i < Max_RaceRecord; i++)
		{
			raceRecordItems[i] = new RaceRecordUIItem(tf,i);
		}
	}

    #endregion


    int Compare(usercmd.RetMatchList.MatchData one, usercmd.RetMatchList.MatchData two)
    {
        // Ordering by the Time difference puts smaller Time values first.
        return (int)(one.Time - two.Time);
    }
    public override void Open()
    {
        base.Open();

        if (UINetData.Instance.MatchList != null && UINetData.Instance.MatchList.Datas != null)
        {
            int count = Math.Min(UINetData.Instance.MatchList.Datas.Count, Max_RaceRecord);
            List<usercmd.RetMatchList.MatchData> raceRecords = UINetData.Instance.MatchList.Datas;
            // List.Sort works in place, so the list held by UINetData keeps this order afterwards.
            raceRecords.Sort(Compare);

            int i = 0;
            for (; i < Max_RaceRecord; i++)
            {
                // With 5 records, slots 0 to 4 get records and slots 5 to 19 are cleared; with 25,
                // only the first 20 after sorting appear.
                if (i < count)
                {
                    raceRecordItems[i].SetRaceRecord(raceRecords[i]);
                }
                else
                {
                    raceRecordItems[i].SetRaceRecord(null);
                }
            }

            if (ScrollView != null)
            {
                ScrollView.ResetPosition();
            }
            

        }
        else
        {
            // Without match data every slot is cleared.
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                raceRecordItems[i].SetRaceRecord(null);
            }
        }
    }
}
