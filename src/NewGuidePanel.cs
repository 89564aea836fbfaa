/*
 * Shows a three-step guide one step at a time and logs in with the stored loginName after the last
 * step. Awake collects Step_1 to Step_3 and wires the Next button to NextStep.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewGuidePanel : BaseUIPanel 
{
    public static string loginName = string.Empty;
    private List<GameObject> StepList;
    /// <summary>
    /// Not reset on Open, so reopening the panel shows the step last reached.
    /// </summary>
    private int curIndex = 0;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.NewGuidePanel;
        StepList = new List<GameObject>();
        AddScript();
    }

    public void AddScript()
    {
        StepList.Add(Get("Step_1").gameObject);
        StepList.Add(Get("Step_2").gameObject);
        StepList.Add(Get("Step_3").gameObject);
        UIEventListener.Get(Get("Next").gameObject).onClick = NextStep;
    }
    public override void Open()
    {
        base.Open();
        RefreshPanel();
    }

    private void RefreshPanel()
    {
        for (int i = 0; i < StepList.Count; i++)
        {
            if (i == curIndex)
            {
                StepList[i].SetActive(true);
            }
            else
            {
                StepList[i].SetActive(false);
            }
        }
    }
    
    public void NextStep(GameObject go)
    {
        if (curIndex < StepList.Count - 1)
        {
            curIndex++;
            RefreshPanel();
        }
        else
        {
            // Reached when Next is pressed on the final step; loginName must be set before this
            // point.
            NetworkUpdater.instance.Login(loginName);
        }
    }

}
