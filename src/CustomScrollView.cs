using UnityEngine;

/// <summary>
/// Scroll view of CustomGrid, after NGUI's UIScrollView: the grid sets the bounds and the height of
/// its rows, and the view is kept between the first row and the last.
/// </summary>
public class CustomScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool disableDragIfFits;
    public Bounds bounds;
    public int TotalItemHeight;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>
    /// This view has no scroll bars.
    /// </summary>
    public void UpdateScrollbars(bool recalculateBounds) { }

    /// <summary>
    /// Moves the view back so that it shows rows only; true when it had to move.
    /// </summary>
    public bool RestrictWithinBounds(bool instant)
    {
        float y = transform.localPosition.y;
        float inside = Mathf.Clamp(y, 0f, Mathf.Max(0f, TotalItemHeight - panel.height));
        if (inside == y) return false;
        MoveRelative(new Vector2(0f, inside - y));
        return true;
    }

    /// <summary>
    /// Moves the rows by delta along the view's axis; with the spring they may overshoot until the drag ends.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (disableDragIfFits && TotalItemHeight <= panel.height) return;
        if (movement == Movement.Horizontal) delta.y = 0f;
        else if (movement == Movement.Vertical) delta.x = 0f;
        MoveRelative(delta);
        if (dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
    }

    private void MoveRelative(Vector2 delta)
    {
        transform.localPosition += (Vector3)delta;
        panel.clipOffset -= delta;
    }
}
