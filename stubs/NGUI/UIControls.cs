// Stand-in for NGUI's controls: input, toggle, slider, popup list, grid and scroll view keep their state and fire their delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }

/// <summary>
/// Only holds the colours: nothing here tints tweenTarget on hover or press, as NGUI's
/// UIButtonColor does.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    public Color hover;
    public Color pressed;
}

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum OnReturnKey { Default, Submit, NewLine }

    public InputType inputType;
    public Validation validation;
    public OnReturnKey onReturnKey;
    public bool isSelected;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText = "";
    UILabel mLabel;

    /// <summary>
    /// The label that shows the text: the one given, else the first under the input, else one added.
    /// </summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                UILabel[] labels = GetComponentsInChildren<UILabel>(true);
                mLabel = labels.Length > 0 ? labels[0] : gameObject.AddComponent<UILabel>();
            }
            return mLabel;
        }
        set { mLabel = value; }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    void UpdateLabel()
    {
        if (mLabel != null || GetComponentsInChildren<UILabel>(true).Length > 0)
            label.text = mValue.Length > 0 ? mValue : mDefaultText;
    }
}

public class UIToggle : UIWidgetContainer
{
    static List<UIToggle> mList = new List<UIToggle>();

    /// <summary>
    /// Toggles of one non-zero group act as radio buttons.
    /// </summary>
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            if (value && group != 0)
            {
                foreach (UIToggle t in mList.ToArray())
                    if (t != this && t.group == group) t.value = false;
            }
            EventDelegate.Execute(onChange);
        }
    }

    void OnEnable() { mList.Add(this); }

    void OnDisable() { mList.Remove(this); }

    void OnClick()
    {
        if (enabled && (group == 0 || !mValue)) value = !mValue;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UILabel textLabel;

    string mSelectedItem;
    GameObject mChild;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (textLabel != null) textLabel.text = value;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>
    /// A click opens the list, one label per item under "Drop-down List" named by its index; a click
    /// on one selects it and closes the list.
    /// </summary>
    void OnClick()
    {
        if (mChild != null) { Destroy(mChild); return; }
        mChild = new GameObject("Drop-down List");
        mChild.transform.parent = transform;
        for (int i = 0; i < items.Count; ++i)
        {
            int n = i;
            GameObject item = new GameObject(i.ToString());
            item.transform.parent = mChild.transform;
            item.AddComponent<UILabel>().text = items[i];
            UIEventListener.Get(item).onClick = go => { Destroy(mChild); value = items[n]; };
        }
    }

    /// <summary>
    /// The data of the selected item, or null when the value is not among the items.
    /// </summary>
    public object data
    {
        get
        {
            int i = items.IndexOf(mSelectedItem);
            return i >= 0 && i < itemData.Count ? itemData[i] : null;
        }
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>
    /// Lays the children out in order, cell by cell, maxPerLine to a line (0: one line).
    /// </summary>
    public void Reposition()
    {
        int x = 0, y = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement;
    /// <summary>
    /// Stored but never read here, so no momentum or spring follows a drag, unlike NGUI's scroll
    /// view.
    /// </summary>
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public OnDragNotification onDragStarted;
    public OnDragNotification onStoppedMoving;

    bool mMoved;
    Vector3 mStartPosition;
    Vector2 mStartOffset;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>
    /// Moves the view back to where it was before the first drag.
    /// </summary>
    public void ResetPosition()
    {
        // NGUI puts the view back at the top-left of its content bounds; this stub only undoes its
        // own drags, and does nothing when there has been none.
        if (!mMoved) return;
        mMoved = false;
        transform.localPosition = mStartPosition;
        if (panel != null) panel.clipOffset = mStartOffset;
    }

    /// <summary>
    /// Empty here, whereas NGUI sets its scroll bars to match where the content is.
    /// </summary>
    public void UpdateScrollbars(bool recalculateBounds) { }

    public bool RestrictWithinBounds(bool instant)
    {
        // Always false here, so content is never pulled back inside the panel; NGUI moves it back
        // and returns true when it had to.
        return false;
    }

    public void DragStarted()
    {
        if (onDragStarted != null) onDragStarted();
    }

    /// <summary>
    /// Moves the content by delta along the allowed axes; the panel's clip offset follows the other way.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (movement == Movement.Horizontal) delta.y = 0;
        else if (movement == Movement.Vertical) delta.x = 0;
        if (!mMoved)
        {
            mMoved = true;
            mStartPosition = transform.localPosition;
            mStartOffset = panel != null ? panel.clipOffset : Vector2.zero;
        }
        transform.localPosition += (Vector3)delta;
        if (panel != null) panel.clipOffset -= delta;
    }

    public void DragEnded()
    {
        if (onStoppedMoving != null) onStoppedMoving();
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView View
    {
        get
        {
            if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            return scrollView;
        }
    }

    void OnDragStart() { if (View != null) View.DragStarted(); }

    void OnDrag(Vector2 delta) { if (View != null) View.Drag(delta); }

    void OnDragEnd() { if (View != null) View.DragEnded(); }
}
