using System;
using UnityEngine;
using Config;
using Config.ConfigObj;

/// <summary>
/// Shares through the platform's share sheet (reached, like the other device calls, through the
/// Android activity) and draws the QR code of the invite link, which carries the player's id.
/// </summary>
public class ShareTool : MonoBehaviour
{
    public const int QRSize = 300;
    public static ShareTool Instance;
    public string shareContent = string.Empty;
    public string QRShareUrl = string.Empty;
    public Texture2D CurrTexture2D;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// After a login: the link and picture of the last player are dropped.
    /// </summary>
    public void QRInit()
    {
        CurrTexture2D = null;
        CheckShareUrl();
    }

    public void CheckShareUrl()
    {
        QRShareUrl = ConfigManager.Instance.GetGameConfig("APPLICATION_DOWNLOAD_URL_ANDROID").Config + "?id=" + LocalDataManager.ID;
    }

    /// <summary>
    /// A new QRSize square texture of the link; keep makes it CurrTexture2D.
    /// </summary>
    public void GetQRPic(Action<Texture2D> done, bool keep)
    {
        CheckShareUrl();
        com.google.zxing.common.ByteMatrix matrix = new com.google.zxing.qrcode.QRCodeWriter().encode(QRShareUrl, com.google.zxing.BarcodeFormat.QR_CODE, QRSize, QRSize);
        Color[] pixels = new Color[QRSize * QRSize];
        for (int y = 0; y < QRSize; y++)
        {
            for (int x = 0; x < QRSize; x++)
            {
                // Texture rows go up from the bottom, the matrix's down from the top.
                pixels[y * QRSize + x] = matrix.get(x, QRSize - 1 - y) == 1 ? Color.black : Color.white;
            }
        }
        Texture2D texture = new Texture2D(QRSize, QRSize);
        texture.SetPixels(pixels);
        texture.Apply();
        if (keep)
        {
            CurrTexture2D = texture;
        }
        if (done != null)
        {
            done(texture);
        }
    }

    public void ShowShareView(ShareUIButton.ButtonType target, int endType)
    {
        ShareConfig config = ShareTextTool.GetConfig(endType);
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("ShowShareView", target.ToString(), config == null ? string.Empty : config.Title, shareContent, QRShareUrl);
    }
}
