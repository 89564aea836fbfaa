/*
 * Keeps a marker below its ball at a steady size relative to the camera. Unlike the other markers,
 * only ShowHide sets its visibility, never ball size.
 */
using UnityEngine;

public class TargetMicScale : MonoBehaviour
{
    public UIWidget widget;
    public Transform Parent;
    public float Scale = 0.02f;
    public float Key=0.002f;

    void Awake()
    {
        widget = GetComponent<UIWidget>();
        // Starts hidden until ShowHide(true) is called.
        widget.alpha = 0;
    }
    void Start()
    {
        Parent = transform.parent;
        transform.localPosition = new Vector3(0, -0.8f, -0.05f);
    }
    void Update()
    {
        transform.localScale = Vector3.one * Mathf.Clamp(CameraFollow.Size * Key / Parent.localScale.x, 0.001f, 0.017f);
    }

    public void ShowHide(bool show)
    {
        if (widget != null)
        {
            if (show)
            {
                widget.alpha = 1;
            }
            else
            {
                widget.alpha = 0;
            }
        }
    }
}
