/*
 * Crops a square from a source image: the user drags and pinches the image behind a fixed 640-unit
 * frame, and the cropped texture goes to a callback. Start shrinks very large sources, fits the
 * image so its shorter side covers the frame, and derives the scale limits. Update follows touches
 * and, when nothing touches the screen, eases scale and position back inside those limits through
 * Clamp. SelectButton snaps to the limits, converts the frame to source pixels, copies them, and
 * downsizes results larger than 840 pixels. Show passes the source straight to the callback.
 */
using UnityEngine;

public class ClipTextureUIPanel : BasePanel
{
    /// <summary>
    /// Side of the square crop frame, in UI units.
    /// </summary>
    const int MinSize = 640;
    /// <summary>
    /// Largest side the output keeps; larger crops are resampled down to this size.
    /// </summary>
    const int CutSize = 840;
    static ClipTextureUIPanel instance = null;
    UITexture ShowTexture;
    Transform ShowTF;
    public Texture2D SourceTex;
    public Texture2D TargetTex;
    System.Action<Texture2D> OnOk;
    /// <summary>
    /// Creates the panel once from its prefab. After the GameObject is destroyed, Unity's null
    /// check on instance is true again, so the next call builds a new one.
    /// </summary>
    static void Creat()
    {
        if (instance == null)
        {
            var prefeb = ResManager.GetGameObj("ClipTextureUIPanel");
            prefeb.transform.parent = UICenter.instance.Root;
            prefeb.transform.localPosition = Vector3.zero;
            prefeb.transform.localScale = Vector3.one;
            instance = prefeb.AddComponent<ClipTextureUIPanel>();
            LanguageManager.FilterUILable(prefeb.transform);
        }
    }
    void Awake()
    {
        var refe = GetComponent<UIReference>();
        if (refe != null)
        {
            ShowTexture = refe.ObjectList[0].GetComponent<UITexture>();
            ShowTF = refe.ObjectList[0].GetComponent<Transform>();
            refe.ObjectList[1].AddComponent<UIEventListener>().onClick += CancelButton;
            refe.ObjectList[2].AddComponent<UIEventListener>().onClick += SelectButton;
            refe.ObjectList[3].AddComponent<UIEventListener>().onClick += RotaButton;
        }
    }
    public static void Show(Texture2D source, System.Action<Texture2D> onok)
    {
        onok(source);
    }
    void Start()
    {
        // Only sources whose shorter side exceeds 1600 are shrunk, and then the longer side
        // becomes 1600: 3200 x 2000 becomes 1600 x 1000.
        if (Mathf.Min(SourceTex.width, SourceTex.height) > 1600)
        {
            int w, h;
            if (SourceTex.width > SourceTex.height)
            {
                w = 1600;
                h = (int)(SourceTex.height * 1f / SourceTex.width * w);
            }
            else
            {
                h = 1600;
                w = (int)(SourceTex.width * 1f / SourceTex.height * h);
            }
            SourceTex = ResizeTex(w, h, SourceTex);
        }
        SWidth = SourceTex.width;
        SHeight = SourceTex.height;
        ShowTexture.mainTexture = SourceTex;
        ShowTexture.width = SourceTex.width;
        ShowTexture.height = SourceTex.height;
        ShowTF.localPosition = Vector3.zero;

        // Smallest scale at which the shorter side still fills the frame; for 1600 x 1000 it is
        // 640 / 1000 = 0.64.
        MinScale = MinSize * 1f / Mathf.Min(SWidth, SHeight);
        // Starts at half that scale, so the image opens smaller than the frame and Clamp grows it
        // once no finger is touching.
        ShowTF.localScale = Vector3.one * MinScale * 0.5f;
        // Scale 1 means one source pixel per UI unit, which is as far as the user can zoom in.
        MaxScale = 1.0f;
        MinMoveX = (SWidth * MinScale - MinSize) * 0.5f;
        MinMoveY = (SHeight * MinScale - MinSize) * 0.5f;
        MaxMoveX = (SWidth * MaxScale - MinSize) * 0.5f;
        MaxMoveY = (SHeight * MaxScale - MinSize) * 0.5f;
    }
    int SWidth;
    int SHeight;
    float MinScale;
    float MaxScale;
    float MinMoveX;
    float MinMoveY;
    float MaxMoveX;
    float MaxMoveY;
    void Update()
    {
        if (Input.touchCount == 0)
        {
            // Eases back toward the limits at a rate of five times the frame time.
            Clamp(Time.deltaTime * 5);
        }
        else if (Input.touchCount == 1)
        {
            // Converts the finger's pixel movement to UI units using the root's active height,
            // then moves the image 1.1 times as far.
            Vector3 movepos = Input.GetTouch(0).deltaPosition * UIRoot.list[0].activeHeight * 1f / Screen.height;
            ShowTF.localPosition += movepos * 1.1f;
        }
        else if (Input.touchCount == 2)
        {
            Vector2 fingerGap = Input.GetTouch(0).position - Input.GetTouch(1).position;
            // Rebuilds the previous gap from this frame's deltas: (p0 - d0) - (p1 - d1).
            Vector2 lastFingerGap = fingerGap - Input.GetTouch(0).deltaPosition + Input.GetTouch(1).deltaPosition;

            // Scales by the ratio of current to previous finger distance, smoothed by a lerp; the
            // limits apply only after the fingers lift.
            ShowTF.localScale = Vector3.Lerp(ShowTF.localScale, ShowTF.localScale * (fingerGap.magnitude / lastFingerGap.magnitude), Time.deltaTime * 50);
        }
    }
    void Clamp(float lerp = 1)
    {
        Vector3 scale = ShowTF.localScale;
        Vector3 pos = ShowTF.localPosition;
        if (scale.x > MaxScale)
        {
            ShowTF.localScale = Vector3.Lerp(ShowTF.localScale, MaxScale * Vector3.one, lerp);
        }
        else if (scale.x < MinScale)
        {
            ShowTF.localScale = Vector3.Lerp(ShowTF.localScale, MinScale * Vector3.one, lerp);
        }
        // The allowed offset is half of how far the scaled image overhangs the frame, using the
        // scale read before this call's lerp. For width 1600 at 0.64, (1024 - 640) / 2 = 192, so x
        // stays within ±192.
        float mintempx = (SWidth * scale.x - MinSize) * 0.5f;
        float mintempy = (SHeight * scale.x - MinSize) * 0.5f;
        // On an axis where the image is narrower than the frame, the image is held at the center.
        if (mintempx < 0) mintempx = 0;
        if (mintempy < 0) mintempy = 0;
        pos.x = Mathf.Clamp(pos.x, -mintempx, mintempx);
        pos.y = Mathf.Clamp(pos.y, -mintempy, mintempy);
        ShowTF.localPosition = Vector3.Lerp(ShowTF.localPosition, pos, lerp);
    }
    void CancelButton(GameObject go)
    {
        Destroy(instance.gameObject);
    }
    void SelectButton(GameObject go)
    {

        // Snaps fully to the limits so the math below sees a valid scale and position.
        Clamp(1);
        //截取区域的宽度
        int cropSize = (int)(MinSize / ShowTF.localScale.x);
        //计算截取区域相对图片中心的位移
        int posx = (int)(ShowTF.localPosition.x / ShowTF.localScale.x);
        int posy = (int)(ShowTF.localPosition.y / ShowTF.localScale.x);
        // With width 1600, scale 0.64 and x 192: the crop is 1000, posx is 300, and startx is
        // (1600 - 1000) / 2 - 300 = 0, the left edge.
        int startx = (int)((SWidth - cropSize) * 0.5f - posx);
        int starty = (int)((SHeight - cropSize) * 0.5f - posy);

        // The clamp keeps a request from exceeding the image. Start values are only floored at 0,
        // so GetPixels needs startx+cropSize and starty+cropSize to stay within the texture.
        cropSize = Mathf.Clamp(cropSize, 1, Mathf.Min(SWidth, SHeight));
        if (startx < 0)
            startx = 0;
        if (starty < 0)
            starty = 0;

        Color[] cors = SourceTex.GetPixels(startx, starty, cropSize, cropSize, 0);
        // The output is uncompressed RGB24, without mipmaps, and marked linear.
        TargetTex = new Texture2D(cropSize, cropSize, TextureFormat.RGB24, false, true);
        TargetTex.SetPixels(cors);
        TargetTex.Apply(false);
        // A 1000-pixel crop is resampled to 840 x 840, and the full-size copy is destroyed.
        if (cropSize > CutSize)
        {
            Texture2D full = TargetTex;
            TargetTex = ResizeTex(CutSize, CutSize, TargetTex);
            Destroy(full);
        }
        if (OnOk != null)
        {
            OnOk(TargetTex);
        }
        // The panel destroys itself after the callback, whether or not one was set.
        Destroy(instance.gameObject);
    }
    void RotaButton(GameObject go)
    {
    }
    
    /// <summary>
    /// Resamples by bilinear lookups at each target pixel's normalized position and builds an RGB24
    /// texture without mipmaps; the source is left untouched.
    /// </summary>
    Texture2D ResizeTex(int width, int height, Texture2D texture)
    {
        Color[] colors = new Color[width * height];

        for (int i = 0; i < height; ++i)
        {
            for (int j = 0; j < width; ++j)
            {
                colors[i * width + j] = texture.GetPixelBilinear((float)(j) / width, (float)(i) / height);
            }
        }
        Texture2D newtexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        newtexture.SetPixels(colors);
        newtexture.Apply(false);
        return newtexture;
    }
}
