/*
 * Result-screen rank row that adds follow ("Attention") and praise buttons to the base row. The
 * constructor binds the row Item_{index} under the scroll, then attaches GameResultRankButton
 * components tagged with that index. PlayStar and PlayAttention play the buttons' tweens, and
 * their finish handlers hide praise or mark the row as followed. SetRankData resets both tween
 * sets on every call, then hides both buttons on the player's own row or shows them for others.
 */
using UnityEngine;

public class ResultUIItem : BaseRankUIItem
{
    /// <summary>
    /// GetTexString appends 1 or 0 to these prefixes. For example, AttentionTex with true gives
    /// "Attention_Small_1".
    /// </summary>
    public const string AttentionTex = "Attention_Small_";
    public const string PraiseTex = "Praise_Small_";
    GameObject Attention;
    GameObject Praise;
    public UISprite AddAttention;
    public UISprite AddPriase;
    public UIPlayTween starTween;
    public UIPlayTween attentionTween;
    UITweener[] starTweens;
    UITweener[] attentionTweens;
    UILabel AttentionLabel;

    public ResultUIItem(Transform parentTrans, int index)
        : base(parentTrans, index)
    {
         // The base overload with an index skips Init, so Init runs here on the row's own
         // transform.
         Transform trans=parentTrans.Find("Root/ScrollGroup/Scroll/Item_" + index);
         Init(trans);
        // Uses the subtree search, so "Attention" can be nested or inactive below Info.
        Attention = Find(Info, "Attention").gameObject;
        attentionTween = Attention.GetComponentInChildren<UIPlayTween>();
        attentionTweens = Attention.GetComponentsInChildren<UITweener>();
        AttentionLabel = Attention.transform.Find("Root/EatNum").GetComponent<UILabel>();
        if(attentionTween != null)
        {
            // Without a play tween under Attention, OnFinishAttention is never registered and the
            // followed state is never applied after the animation.
            attentionTween.onFinished.Add(new EventDelegate(OnFinishAttention));
        }
        AddAttention = Attention.GetComponent<UISprite>();
        GameResultRankButton attentionButton = Attention.AddComponent<GameResultRankButton>();
        attentionButton.Button = GameResultRankButton.ButtonType.Attention;
        attentionButton.SetIndex(index);

        Praise = Info.Find("Praise").gameObject;
        starTween = Praise.GetComponentInChildren<UIPlayTween>();
        starTweens = Praise.GetComponentsInChildren<UITweener>();
        if(starTween != null)
        {
            starTween.onFinished.Add(new EventDelegate(OnFinishStar));
        }
        AddPriase = Praise.GetComponent<UISprite>();
        GameResultRankButton praiseButton = Praise.AddComponent<GameResultRankButton>();
        praiseButton.Button = GameResultRankButton.ButtonType.Praise;
        praiseButton.SetIndex(index);
    }

    public void PlayStar()
    {
        Debuger.Log("PlayStar"+(starTween!=null));
        if(starTween != null)
        {
            starTween.Play(true);
        }
    }

    /// <summary>
    /// Praise stays hidden until the next SetRankData for another player switches it back on.
    /// </summary>
    public void OnFinishStar()
    {
        if(Praise != null)
        {
            Praise.SetActive(false);
        }
    }
    public void PlayAttention()
    {
        Debuger.Log("PlayAttention" + (attentionTween != null));
        if (attentionTween != null)
        {
            attentionTween.Play(true);
        }
    }
    /// <summary>
    /// Shows the same followed text as SetRankData, then resets the tweens and disables the
    /// collider so the button can't be pressed again.
    /// </summary>
    private void OnFinishAttention()
    {
        if (Attention != null)
        {
            AttentionLabel.text = LanguageManager.GetLanguage("238");
            ResetTween(attentionTweens);
            Attention.collider.enabled = false;
        }
    }
    /// <summary>
    /// Assigning sprite.name renames the sprite's GameObject; spriteName is left unchanged.
    /// </summary>
    public void SetState(UISprite sprite, string texName)
    {
        if(sprite == null)
        {
            return;
        }
        sprite.name = texName;
    }

    public override void SetRankData(PlayerResultData data)
    {
        base.SetRankData(data);
        // Rows are refilled with new data, so finished animations are rewound before showing
        // another player.
        ResetTween(attentionTweens);
        ResetTween(starTweens);
        if(data != null)
        {
            // The local player's own row gets neither button.
            if(data.isPlayer)
            {
                Attention.SetActive(false);
                Praise.SetActive(false);
            }
            else
            {
                AttentionLabel.text = data.IsAttention?LanguageManager.GetLanguage("238"):LanguageManager.GetLanguage("167");
                // Already-followed players get a button that no longer takes clicks.
                Attention.collider.enabled = !data.IsAttention;
                Attention.SetActive(true);
                Praise.SetActive(true);
            }
            SetState(AddAttention, GetTexString(AttentionTex, data.IsAttention));
            // The praise state name always ends in 1 here. ClosePriase switches it to 0.
            SetState(AddPriase, GetTexString(PraiseTex, true));
        }
    }
    /// <summary>
    /// Rewinds every tweener in the array; an empty array does nothing.
    /// </summary>
    private void ResetTween(UITweener[] mTweens)
    {
        if(mTweens.Length == 0)
        {
            return;
        }
        for (int i = 0, imax = mTweens.Length; i < imax; ++i)
        {
            UITweener tween = mTweens[i];
            tween.ResetToBeginning();
        }
    }
    private string GetTexString(string srcStr, bool isTrue)
    {
        return srcStr + (isTrue ? 1 : 0);
    }
    public void CloseAttention()
    {
        SetState(AddAttention, GetTexString(AttentionTex, false));
    }
    public void ClosePriase()
    {
        SetState(AddPriase, GetTexString(PraiseTex, false));
    }
}
