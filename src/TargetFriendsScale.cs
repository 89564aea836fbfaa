/*
 * Keeps a friend marker at a steady size relative to the camera and shows it only while its ball's
 * scale exceeds 1.2.
 */
using UnityEngine;

public class TargetFriendsScale : MonoBehaviour {
    public UIWidget widget;
    public Transform Parent;
    public float Scale = 0.02f;
    public float Key = 0.002f;
    private void Start()
    {
        Parent = transform.parent;
        transform.localPosition = new Vector3(0, 0.5f, -0.05f);
        widget = GetComponent<UIWidget>();
        widget.alpha = 0f;
    }
    private void Update()
    {
        // Dividing by the parent's scale cancels the ball's growth. With CameraFollow.Size 10 and
        // parent scale 2 the result is 0.01; parent scale 0.5 gives 0.04, clamped to 0.017.
        transform.localScale = Vector3.one * Mathf.Clamp(CameraFollow.Size * Key / Parent.localScale.x, 0.001f, 0.017f);
        if (transform.parent.localScale.x > 1.2f)
        {
            widget.alpha = 1;
        }
        else
        {
            widget.alpha = 0f;
        }
    }
}
