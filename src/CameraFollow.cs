/*
 * Each late frame, while PlayerManager's SelfPlayers list is non-empty, this moves the
 * orthographic camera to the centre of the player view. It also eases the camera size toward a
 * value derived from the view radius and publishes that size in static fields.
 */
using UnityEngine;
public class CameraFollow : MonoBehaviour {
    public static Camera selfCamera;
    public static float ScaleSize;
    public Vector3 Target;
    private float view;
    private float r;
    private Vector4 rect;
    public static float Size=0;
    // Use this for initialization
    void Start () {
        selfCamera = GetComponent<Camera>();
        selfCamera.farClipPlane = 1500f;
        selfCamera.nearClipPlane = -1500f;
    }
    void LateUpdate()
    {
        if (PlayerManager.instance.SelfPlayers != null && PlayerManager.instance.SelfPlayers.Count > 0)
        {
            GetOrthAndtarget();
            transform.position = Target;
            if (Mathf.Abs(view - selfCamera.orthographicSize) > 0.01f)
            {
                selfCamera.orthographicSize = Mathf.Lerp(selfCamera.orthographicSize, view, 5 * Time.deltaTime);
            }
            Size = selfCamera.orthographicSize;
            ScaleSize = Size * 0.0015f;
        }
    }

    private void GetOrthAndtarget()
    {

        rect = PlayerManager.instance.GetPlayerView();//获取玩家视野范围
        r = rect.w;
        // Example: r=4 gives 4*max(4,1.5)=16; r=64 gives 64*1.5=96; r=100 gives 150, which is
        // clamped to 100. Results always stay in 10..100.
        view = Mathf.Min(Mathf.Max(r * Mathf.Max(8 / Mathf.Sqrt(r), 1.5f), 10f), 100f);
        Target = new Vector3(rect.x, rect.y, 0);

    }
}
