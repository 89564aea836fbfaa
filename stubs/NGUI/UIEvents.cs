// Stand-in for NGUI's event side: UICamera (with the host's Click/Press/Drag/Submit hooks), UIEventListener, EventDelegate.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static Vector3 lastWorldPosition;
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    static Dictionary<string, MethodInfo> mMethods = new Dictionary<string, MethodInfo>();

    /// <summary>
    /// Host hook: a tap on go, as NGUI sends it.
    /// </summary>
    public static void Click(GameObject go)
    {
        Touch(go);
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }

    /// <summary>
    /// Host hook: a touch goes down on go, or comes up.
    /// </summary>
    public static void Press(GameObject go, bool pressed)
    {
        Touch(go);
        Notify(go, "OnPress", pressed);
    }

    /// <summary>
    /// Host hook: a drag that starts on go and moves by delta.
    /// </summary>
    public static void Drag(GameObject go, Vector2 delta)
    {
        Touch(go);
        Notify(go, "OnDragStart", null);
        lastWorldPosition += (Vector3)delta;
        currentTouch.pos += delta;
        Notify(go, "OnDrag", delta);
        Notify(go, "OnDragEnd", null);
    }

    /// <summary>
    /// Host hook: text typed into the UIInput on go and submitted; on a UIPopupList it picks the
    /// item that is or starts with text, on a UISlider it sets the parsed value.
    /// </summary>
    public static void Submit(GameObject go, string text)
    {
        UIInput input = go.GetComponent<UIInput>();
        UIPopupList popup = go.GetComponent<UIPopupList>();
        UISlider slider = go.GetComponent<UISlider>();
        try
        {
            if (input != null)
            {
                input.value = text;
                input.Submit();
            }
            else if (popup != null)
                popup.value = popup.items.Find(s => s == text) ?? popup.items.Find(s => s.StartsWith(text)) ?? text;
            else if (slider != null)
                slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static void Touch(GameObject go)
    {
        lastWorldPosition = go.transform.position;
        currentTouch.pos = new Vector2(lastWorldPosition.x, lastWorldPosition.y);
    }

    /// <summary>
    /// Calls the message on every MonoBehaviour of go, as SendMessage does: the method is found by
    /// name on the runtime type and its bases, any visibility, and may omit NGUI's argument.
    /// </summary>
    static void Notify(GameObject go, string message, object arg)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null) continue;
            MethodInfo m = Find(mb.GetType(), message, arg == null ? null : arg.GetType());
            if (m == null) continue;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    static MethodInfo Find(Type type, string name, Type argType)
    {
        string key = type.FullName + "." + name;
        MethodInfo found;
        if (mMethods.TryGetValue(key, out found)) return found;
        for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 || (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType)))
                {
                    found = m;
                    break;
                }
            }
        }
        mMethods[key] = found;
        return found;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDragStart;
    public VoidDelegate onDragEnd;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }

    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>
    /// The method is looked up by name on the target when the delegate first runs.
    /// </summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (mCallback == null && mTarget != null)
        {
            for (Type t = mTarget.GetType(); mCallback == null && t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
            }
        }
        bool destroyed = !ReferenceEquals(mTarget, null) && mTarget == null;
        if (mCallback != null && !destroyed) mCallback();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Runs a copy of the list, so a callback may clear or change the list itself.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray()) del.Execute();
    }
}
