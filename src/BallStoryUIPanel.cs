using UnityEngine;

/// <summary>
/// The story, one page at a time: each UIBallStoryNode under "Pages" is a page, named after its
/// picture and its caption's language key. Next turns the page; past the last page, as with Back,
/// the name screen returns.
/// </summary>
public class BallStoryUIPanel : BaseUIPanel
{
    private static readonly Vector2 CaptionPos = new Vector2(0f, -250f);
    private UIBallStoryNode[] pages;
    private UIPageIndicator indicator;
    private int page;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.BallStoryUIPanel;
        pages = Get("Pages").GetComponentsInChildren<UIBallStoryNode>(true);
        indicator = Get("UIPageIndicator").gameObject.AddComponent<UIPageIndicator>();
        UIEventListener.Get(Get("Next").gameObject).onClick = Next;
        UIEventListener.Get(Get("Back").gameObject).onClick = Back;
    }

    public override void Open()
    {
        base.Open();
        indicator.Initialize(pages.Length, 0);
        Show(0);
    }

    private void Show(int index)
    {
        page = index;
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].gameObject.SetActive(i == index);
        }
        pages[index].Set(pages[index].name, LanguageManager.GetLanguage(pages[index].name), CaptionPos);
        indicator.Set(index);
    }

    private void Next(GameObject go)
    {
        if (page + 1 < pages.Length)
        {
            SoundManager.instance.PlayEvent(SoundType.Btn);
            Show(page + 1);
        }
        else
        {
            Back(go);
        }
    }

    private void Back(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }
}
