/*
 * Posts photos and voice clips as multipart forms to the upload URLs held by NetworkUpdater, with
 * the session cookie appended to the query string. On first use, the static Upload overloads
 * create a GameObject holding one DXUpload to run the coroutines. While a request runs, a progress
 * window shows. The server's reply text reaches onOk only when its ErrCode is 0, and network
 * errors show a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class DXUpload : MonoBehaviour
{
    //上传质量从0~100
    public int Quality = 80;
    static DXUpload instance;

    static void Init()
    {
        // Unity's null check is also true once the object is destroyed, so a destroyed runner is
        // replaced on the next upload.
        if (instance == null)
        {
            GameObject obj = new GameObject("DXUpload");
            instance = obj.AddComponent<DXUpload>();
        }
    }

    public static void Upload(Texture2D texture, Action<string> onOk = null)
    {
        // A null texture returns at once and onOk is never called; the audio overload does the
        // same for null data.
        if (texture == null)
        {
            return;
        }
        Init();
        instance.StartCoroutine(instance.UploadTexture(texture, onOk));
    }

    public static void Upload(byte[] audioDatas, int time, Action<string> onOk = null)
    {
        if (audioDatas == null)
        {
            return;
        }
        Init();
        instance.StartCoroutine(instance.UploadAudio(audioDatas, time, onOk));
    }

    /// <summary>
    /// 上传图片
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="onOk"></param>
    /// <returns></returns>
    IEnumerator UploadTexture(Texture2D texture, Action<string> onOk = null)
    {
        yield return new WaitForEndOfFrame();
        WWWForm form = new WWWForm();
        form.AddField("enctype", "multipart/form-data");
        // The texture is encoded to JPEG at Quality and sent as the uploadfile field, named after
        // the texture.
        form.AddBinaryData("uploadfile", texture.EncodeToJPG(Quality), texture.name + ".jpg", "image/jpeg");
        WWW www = new WWW(NetworkUpdater.UploadTextureURL + "&" + UnityNetwork.HttpClient.SelfCookie["Cookie"], form);
        Debug.Log(NetworkUpdater.UploadTextureURL);
        UploadProgressUI.Show(www);
        yield return www;
        // onOk fires only when the reply parses as JSON and ErrCode is 0; any other body counts as
        // a failed upload, and the steps below still run.
        if (www.error == null && www.text != null)
        {
            Debuger.Log(www.text);
            if (onOk != null && ReadErrCode(www.text) == 0)
            {
                Debuger.Log("图片上传成功！");
                onOk(www.text);
            }
        }

        UploadProgressUI.Close();
        // Only the image upload unloads ResManager resources once it finishes.
        ResManager.Unload();
        // A network error shows the text for key "1781" and logs it; a reply with a non-zero
        // ErrCode shows nothing.
        if (www.error != null)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1781"), PopMessageUIItem.PopType.Success);
            Debuger.Log(www.error);
        }
    }

    IEnumerator UploadAudio(byte[] audioDatas, int time, Action<string> onOk = null)
    {
        yield return new WaitForEndOfFrame();
        WWWForm form = new WWWForm();
        form.AddField("enctype", "multipart/form-data");
        // The recording time is sent as its own form field beside the clip.
        form.AddField("time", time.ToString());
        // No MIME type is given, so WWWForm uses its default binary type.
        form.AddBinaryData("uploadfile", audioDatas, "audio.amr");
        WWW www = new WWW(NetworkUpdater.UploadAudioURL + "&" + UnityNetwork.HttpClient.SelfCookie["Cookie"], form);
        UploadProgressUI.Show(www);
        Debug.Log(NetworkUpdater.UploadAudioURL);
        yield return www;
        if (www.error == null && www.text != null)
        {
            Debuger.Log(www.text);
            if (onOk != null && ReadErrCode(www.text) == 0)
            {
                Debuger.Log("音频上传成功！");
                onOk(www.text);
            }
        }
        UploadProgressUI.Close();
        if (www.error != null)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1781"), PopMessageUIItem.PopType.Success);
            Debuger.Log(www.error);
        }
    }

    /// <summary>
    /// The reply's ErrCode, or -1 when the reply is not JSON or has none.
    /// </summary>
    static int ReadErrCode(string text)
    {
        try
        {
            return int.Parse(JsonMapper.ToObject(text)["ErrCode"].ToString());
        }
        catch (Exception e)
        {
            Debuger.Log(e.Message);
            return -1;
        }
    }
}
