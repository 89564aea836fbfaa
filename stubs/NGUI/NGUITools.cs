// Stand-in for NGUI's helpers: NGUITools, NGUIText (the [..] markup of labels) and BetterList.
using UnityEngine;

public static class NGUITools
{
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        return AddMissingComponent<BoxCollider>(go);
    }

    /// <summary>
    /// The first T on go or one of its parents.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}

public static class NGUIText
{
    /// <summary>
    /// The text without the markup that ParseSymbol knows; other bracketed text stays.
    /// </summary>
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        for (int i = 0; i < text.Length; )
        {
            int end = i, sub = 0;
            bool bold = false, italic = false, underline = false, strike = false, ignoreColor = false;
            if (text[i] == '[' && ParseSymbol(text, ref end, null, false, ref sub, ref bold, ref italic, ref underline, ref strike, ref ignoreColor))
                text = text.Remove(i, end - i);
            else
                ++i;
        }
        return text;
    }

    /// <summary>
    /// "[rrggbb]text[-]".
    /// </summary>
    public static string EncodeColor(string text, Color c)
    {
        return "[" + Hex(c.r) + Hex(c.g) + Hex(c.b) + "]" + text + "[-]";
    }

    static string Hex(float f)
    {
        return Mathf.RoundToInt(Mathf.Clamp01(f) * 255f).ToString("X2");
    }

    /// <summary>
    /// Reads the tag that starts at text[index] ('['): [rrggbb] and [rrggbbaa] push a colour
    /// ([rrggbb] keeps the alpha on top), [-] pops one (never the first), [b] [i] [u] [s] [c]
    /// [sub] [sup] [url=...] and their [/..] closings set the flags. On success index is moved
    /// past the ']'; unknown text returns false and leaves index alone.
    /// </summary>
    public static bool ParseSymbol(string text, ref int index, BetterList<Color> colors, bool premultiply, ref int sub,
        ref bool bold, ref bool italic, ref bool underline, ref bool strike, ref bool ignoreColor)
    {
        if (index >= text.Length || text[index] != '[') return false;
        int close = text.IndexOf(']', index + 1);
        if (close < 0) return false;
        string tag = text.Substring(index + 1, close - index - 1);
        switch (tag)
        {
            case "-":
                if (colors != null && colors.size > 1) --colors.size;
                break;
            case "b": bold = true; break;
            case "/b": bold = false; break;
            case "i": italic = true; break;
            case "/i": italic = false; break;
            case "u": underline = true; break;
            case "/u": underline = false; break;
            case "s": strike = true; break;
            case "/s": strike = false; break;
            case "c": ignoreColor = true; break;
            case "/c": ignoreColor = false; break;
            case "sub": sub = 1; break;
            case "sup": sub = 2; break;
            case "/sub":
            case "/sup": sub = 0; break;
            case "/url": break;
            default:
                if (tag.StartsWith("url=")) break;
                if ((tag.Length != 6 && tag.Length != 8) || !IsHex(tag)) return false;
                if (colors == null) break;
                Color c = new Color(Byte(tag, 0), Byte(tag, 2), Byte(tag, 4),
                    tag.Length == 8 ? Byte(tag, 6) : colors.size > 0 ? colors[colors.size - 1].a : 1f);
                if (premultiply) c = new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a);
                colors.Add(c);
                break;
        }
        index = close + 1;
        return true;
    }

    static bool IsHex(string s)
    {
        foreach (char ch in s)
            if (!System.Uri.IsHexDigit(ch)) return false;
        return true;
    }

    static float Byte(string s, int at)
    {
        return System.Convert.ToInt32(s.Substring(at, 2), 16) / 255f;
    }
}

/// <summary>
/// A list that shows its buffer and count.
/// </summary>
public class BetterList<T>
{
    public T[] buffer = new T[4];
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
        buffer[size++] = item;
    }
}
