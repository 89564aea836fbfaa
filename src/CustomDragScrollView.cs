using UnityEngine;

/// <summary>
/// Hands a row's drag on to the CustomScrollView above it, as NGUI's UIDragScrollView does.
/// </summary>
public class CustomDragScrollView : MonoBehaviour
{
    public CustomScrollView scrollView;

    void OnDrag(Vector2 delta)
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<CustomScrollView>(gameObject);
        if (scrollView != null) scrollView.Drag(delta);
    }

    void OnDragEnd()
    {
        if (scrollView != null) scrollView.RestrictWithinBounds(false);
    }
}
