// Stand-in for the Unity player: builds the objects the game's scene holds, runs the frame loop,
// takes typed commands from standard input and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityHost;

public static class Program
{
    static GameObject uiRoot, ballRoot;

    public static int Main(string[] args)
    {
        uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIRoot>();
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = uiRoot.transform;
        uiCamera.AddComponent<Camera>().orthographic = true;
        uiCamera.AddComponent<UICamera>();
        ballRoot = new GameObject("BallRoot");
        new GameObject("Back").AddComponent<MeshRenderer>();
        GameObject main = new GameObject("Main Camera");
        main.AddComponent<Camera>().orthographic = true;
        main.AddComponent<Driver>();

        // Unlike the Unity player, which reads touch and mouse devices, this takes its input as
        // lines from standard input. A background thread reads them so the loop below is never
        // blocked while no line is waiting.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        // Each line that is taken is handled and then followed by one Engine.Frame. The process
        // returns 0 on quit, and also once standard input has closed and every queued line has
        // been taken, because IsCompleted needs both.
        while (true)
        {
            string line;
            if (lines.TryTake(out line))
            {
                if (!Execute(line.Trim()))
                    return 0;
                Engine.Frame();
            }
            else if (lines.IsCompleted)
                return 0;
            else
                Engine.Run(1f / 60f);
        }
    }

    static bool Execute(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
            return true;
        string[] parts = line.Split(new[] { ' ' }, 2);
        string cmd = parts[0];
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (cmd)
        {
            case "quit":
                return false;
            case "show":
                Show();
                break;
            case "wait":
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "key":
                HostInput.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                break;
            case "click":
            case "press":
            case "release":
                GameObject target = FindTarget(rest);
                if (target == null)
                    break;
                if (cmd == "click")
                    UICamera.Click(target);
                else
                    UICamera.Press(target, cmd == "press");
                break;
            case "drag":
                string[] d = rest.Split(' ');
                GameObject dragged = FindTarget(d[0]);
                if (dragged != null)
                    UICamera.Drag(dragged, new Vector2(float.Parse(d[1], CultureInfo.InvariantCulture), float.Parse(d[2], CultureInfo.InvariantCulture)));
                break;
            case "type":
                string[] t = rest.Split(new[] { ' ' }, 2);
                GameObject input = FindTarget(t[0]);
                if (input != null)
                    UICamera.Submit(input, t.Length > 1 ? t[1] : "");
                break;
            default:
                Console.WriteLine("unknown command: " + cmd);
                break;
        }
        Console.Out.Flush();
        return true;
    }

    /// <summary>
    /// The first active object under "UI Root" whose path ends with the given one; "PATH#N" is the
    /// N-th such object (rows cloned from one prototype share their path).
    /// </summary>
    static GameObject FindTarget(string path)
    {
        int hash = path.LastIndexOf('#'), skip = hash < 0 ? 0 : int.Parse(path.Substring(hash + 1)) - 1;
        string end = hash < 0 ? path : path.Substring(0, hash);
        foreach (KeyValuePair<string, Transform> node in Walk(uiRoot.transform, ""))
        {
            if ((node.Key == end || node.Key.EndsWith("/" + end)) && skip-- == 0)
                return node.Value.gameObject;
        }
        Console.WriteLine("not found: " + path);
        return null;
    }

    static IEnumerable<KeyValuePair<string, Transform>> Walk(Transform parent, string prefix)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeInHierarchy)
                continue;
            string path = prefix + child.name;
            yield return new KeyValuePair<string, Transform>(path, child);
            foreach (KeyValuePair<string, Transform> sub in Walk(child, path + "/"))
                yield return sub;
        }
    }

    static void Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, Transform> node in Walk(uiRoot.transform, ""))
        {
            GameObject go = node.Value.gameObject;
            StringBuilder line = new StringBuilder();
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
                line.Append(" label=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
                line.Append(" sprite=").Append(sprite.spriteName);
            UIInput input = go.GetComponent<UIInput>();
            if (input != null)
                line.Append(" input=\"").Append(input.value).Append('"');
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle != null)
                line.Append(" toggle=").Append(toggle.value ? "on" : "off");
            UITexture texture = go.GetComponent<UITexture>();
            if (texture != null && texture.enabled && texture.mainTexture != null)
                line.Append(" texture=").Append(!string.IsNullOrEmpty(texture.mainTexture.name) ? texture.mainTexture.name : texture.mainTexture.width + "x" + texture.mainTexture.height);
            UISlider slider = go.GetComponent<UISlider>();
            if (slider != null)
                line.Append(" slider=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            if (line.Length > 0)
                sb.Append(node.Key).Append(line).Append('\n');
        }
        // The balls on the field that carry a name tag (empty when anonymous): where they are and how big.
        foreach (Transform ball in ballRoot.transform)
        {
            // Inactive balls are skipped. GetComponentInChildren also checks the ball itself
            // before its children, so a label on the ball counts.
            UILabel name = ball.gameObject.activeInHierarchy ? ball.GetComponentInChildren<UILabel>() : null;
            if (name != null)
                sb.AppendFormat(CultureInfo.InvariantCulture, "BallRoot/{0} label=\"{1}\" at={2:0.##},{3:0.##} size={4:0.##}\n", ball.name, name.text, ball.position.x, ball.position.y, ball.localScale.x);
        }
        Console.Write(sb.Append("--\n").ToString());
    }
}
