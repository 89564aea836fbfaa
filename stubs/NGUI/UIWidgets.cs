// Stand-in for NGUI's widgets and panels (no rendering): they keep the values the game sets and reads.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;
    public bool autoResizeBoxCollider;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    public virtual void MakePixelPerfect() { }

    public void ResizeCollider() { }
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Shader shader;
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public int fontSize = 16;
    public Overflow overflowMethod;
    public Font trueTypeFont;

    /// <summary>
    /// Nothing is laid out, so any position is taken to hit the first [url=...] of the text.
    /// </summary>
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        int start = text == null ? -1 : text.IndexOf("[url=");
        if (start < 0) return null;
        start += 5;
        int end = text.IndexOf(']', start);
        return end < 0 ? null : text.Substring(start, end - start);
    }

    public string GetUrlAtPosition(Vector2 pos)
    {
        return GetUrlAtPosition((Vector3)pos);
    }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public Vector2 clipOffset;
    public int sortingOrder;
    public int startingRenderQueue = 3000;
    public float height;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int activeHeight = 720;

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }
}
