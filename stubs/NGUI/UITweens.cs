// Stand-in for NGUI's tweens: they run in Update on the frame loop, end on their end value and fire onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    bool mForward = true;
    bool mStarted;
    float mWait;

    /// <summary>
    /// Writes the value at factor (0 = from, 1 = to).
    /// </summary>
    protected abstract void OnUpdate(float factor);

    void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
            dt = -mWait;
        }
        float step = duration > 0f ? dt / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
        OnUpdate(mFactor);
        if (mFactor == (mForward ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    /// <summary>
    /// Plays on from the current point towards the end (forward) or the start.
    /// </summary>
    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    /// <summary>
    /// Goes back to the start of the current direction; the delay applies again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        OnUpdate(mFactor);
    }

    protected void StartOver(float time)
    {
        mStarted = false;
        mForward = true;
        mFactor = 0f;
        duration = time;
        enabled = true;
        if (time > 0f) return;
        OnUpdate(1f);
        enabled = false;
    }
}

/// <summary>
/// Fades the UIRect (widget or panel) on its object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    /// <summary>
    /// Scales go from its current scale to scale over duration seconds.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween == null) tween = go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.StartOver(duration);
        return tween;
    }
}

/// <summary>
/// Plays the tweens of its group on the target (or its own object) and the active children, and
/// fires onFinished once they have all ended (on the next frame when there are none).
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public bool resetOnPlay;
    public bool resetIfDisabled;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    List<UITweener> mPlaying;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        mPlaying = new List<UITweener>();
        foreach (UITweener tween in go.GetComponentsInChildren<UITweener>())
        {
            if (tween.tweenGroup != tweenGroup) continue;
            bool reset = resetOnPlay || (resetIfDisabled && !tween.enabled);
            tween.Play(forward);
            if (reset) tween.ResetToBeginning();
            mPlaying.Add(tween);
        }
    }

    void Update()
    {
        if (mPlaying == null) return;
        foreach (UITweener tween in mPlaying)
            if (tween != null && tween.enabled && tween.gameObject.activeInHierarchy) return;
        mPlaying = null;
        EventDelegate.Execute(onFinished);
    }
}
