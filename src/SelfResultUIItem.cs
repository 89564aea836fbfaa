/*
 * Rank row for the local player that shows the OutLabel object when SetRankData gets null, while
 * the base row hides Info.
 */
using UnityEngine;

public class SelfResultUIItem : BaseRankUIItem
{
    GameObject NORankObj;
    public SelfResultUIItem(Transform parentTrans)
        : base(parentTrans)
    {
        NORankObj = parentTrans.Find("OutLabel").gameObject;
    }

    public override void SetRankData(PlayerResultData data)
    {
        base.SetRankData(data);
        NORankObj.SetActive(data == null);
    }
}
