/*
 * Each frame, Update rebuilds the name list if namePrefix has changed and adds the elapsed time to
 * mDelta. Once a whole frame interval has built up, it moves to the next sorted name, wrapping
 * after the last one. ResetToBeginning zeroes the index and the built-up time and shows the first
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps the UISprite through the atlas sprites whose names start with namePrefix, as NGUI's
/// UISpriteAnimation does, in scaled or unscaled time.
/// </summary>
public class MyUISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = string.Empty;
    public bool unscaledDeltaTime = true;

    private UISprite mSprite;
    private List<string> mSpriteNames = new List<string>();
    private string mPrefix;
    private float mDelta;
    private float mLastTime;
    private int mIndex;

    void Start()
    {
        mSprite = GetComponent<UISprite>();
        // Starting the clock here measures the first unscaled delta from Start, not from zero.
        mLastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (mPrefix != namePrefix) RebuildSpriteList();
        float now = Time.realtimeSinceStartup;
        // mLastTime moves every frame, even in scaled mode, so switching unscaledDeltaTime causes
        // no jump.
        mDelta += unscaledDeltaTime ? now - mLastTime : Time.deltaTime;
        mLastTime = now;
        // With fewer than two names or a rate of zero or less nothing changes, and this guard also
        // keeps the rate below from dividing by zero.
        if (mSpriteNames.Count < 2 || framesPerSecond <= 0) return;
        float rate = 1f / framesPerSecond;
        if (mDelta < rate) return;
        // One interval is taken off rather than all the built-up time, so the rest carries over.
        // At 30 fps a 0.1 s hitch leaves about 0.067 s, which the next two Updates step through.
        mDelta -= rate;
        mIndex = (mIndex + 1) % mSpriteNames.Count;
        mSprite.spriteName = mSpriteNames[mIndex];
    }

    private void RebuildSpriteList()
    {
        mPrefix = namePrefix;
        mSpriteNames.Clear();
        if (mSprite.atlas != null)
        {
            foreach (UISpriteData sprite in mSprite.atlas.spriteList)
            {
                if (sprite.name.StartsWith(namePrefix)) mSpriteNames.Add(sprite.name);
            }
        }
        // Frames play in name order; mIndex wraps through the modulo in Update if the list
        // shrinks.
        mSpriteNames.Sort();
    }

    public void ResetToBeginning()
    {
        mIndex = 0;
        mDelta = 0f;
        if (mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[0];
    }
}
