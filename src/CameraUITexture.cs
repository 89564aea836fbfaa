using UnityEngine;

/// <summary>
/// Shows what mCamera sees in the UITexture on the same object, through a render texture of the
/// UITexture's size.
/// </summary>
public class CameraUITexture : MonoBehaviour
{
    public Camera mCamera;
    private RenderTexture mTexture;

    void Start()
    {
        UITexture view = GetComponent<UITexture>();
        mTexture = new RenderTexture(view.width, view.height, 24);
        mCamera.targetTexture = mTexture;
        view.mainTexture = mTexture;
    }

    void OnDestroy()
    {
        if (mCamera != null) mCamera.targetTexture = null;
        Destroy(mTexture);
    }
}
