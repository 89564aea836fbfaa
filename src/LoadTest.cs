/*
 * Draws a column of IMGUI buttons that call into the DXLoad singleton and other panels, then shows
 * DXLoad.instance.curTexture beneath them. That texture is shared state: the crop button reads and
 * replaces it, and every OnGUI pass redraws it.
 */
using UnityEngine;

public class LoadTest : MonoBehaviour
{
    string nameurl = string.Empty;

    void Start()
    {

    }

    public void OnOk(Texture2D tex)
    {

    }



    /// <summary>
    /// Buttons are 12% of screen width and 10% of height, stacked in 10% steps, so the five buttons
    /// fill the top half.
    /// </summary>
    public void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, Screen.width * 0.12f, Screen.height * 0.1f), "拍照"))
        {
            DXLoad.instance.TakePhoto(OnOk);
        }

        if (GUI.Button(new Rect(0, Screen.height * 0.1f, Screen.width * 0.12f, Screen.height * 0.1f), "相册"))
        {
            DXLoad.instance.SelectPhoto(OnOk);
        }

        if (GUI.Button(new Rect(0, Screen.height * 0.2f, Screen.width * 0.12f, Screen.height * 0.1f), "上传"))
        {
            DXLoad.instance.DownLoadAudio(string.Empty, (string audioUrl, byte[] byts) => {
               DXUpload.Upload(byts, 10, (string str) => {  });
            });
        }

        if (GUI.Button(new Rect(0, Screen.height * 0.3f, Screen.width * 0.12f, Screen.height * 0.1f), "裁剪"))
        {
            // Replacing curTexture here makes the next OnGUI pass draw the cropped result.
            ClipTextureUIPanel.Show(DXLoad.instance.curTexture, (Texture2D tex) => {
                DXLoad.instance.curTexture = tex;
            });
        }

        if (GUI.Button(new Rect(0, Screen.height * 0.4f, Screen.width * 0.12f, Screen.height * 0.1f), "下载"))
        {
        }

        if (DXLoad.instance.curTexture != null)
        {
            // Drawn 30% of screen height tall with width scaled by aspect ratio; a 200x100 texture
            // on a 1000-pixel-high screen draws 600x300.
            GUI.DrawTexture(new Rect(0, Screen.height * 0.5f, Screen.height * 0.3f * DXLoad.instance.curTexture.width / DXLoad.instance.curTexture.height, Screen.height * 0.3f), DXLoad.instance.curTexture);
        }
    }
}
