/*
 * Collects the game's log messages into a deduplicated list with a count for each, and can draw
 * that list in a scrolling panel. Awake switches logging on. When EnabelTool is set, Start hooks
 * Unity's log callback and seeds the list with the last message PlayerPrefs kept from the previous
 * run. Each new message overwrites that saved copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLogTool : MonoBehaviour
{
    public class LogInfo
    {
        public string Text = string.Empty;

        public LogType type = LogType.Log;

        /// <summary>
        /// How many times the same formatted text has been logged; the first time counts as 1.
        /// </summary>
        public int Count = 1;

        public LogInfo()
        {
        }

        public LogInfo(string text, LogType typ)
        {
            Text = text;
            type = typ;
        }
    }

    public bool EnabelTool;

    private Dictionary<string, LogInfo> LogDic;

    private Vector2 scrollPosition;

    private bool inited;

    private void Awake()
    {
        Debuger.EnableLog = true;
    }

    private void Start()
    {
        // inited keeps the callback from being registered twice by this component.
        if (EnabelTool && !inited)
        {
            Debuger.EnableLog = true;
            LogDic = new Dictionary<string, LogInfo>();
            Application.RegisterLogCallback(HandleLog);
            inited = true;
            string lastLine = PlayerPrefs.GetString("LastDebug", string.Empty);
            // The saved line is shown as a warning. LogDic is still empty here, so this Add cannot
            // collide.
            LogDic.Add(lastLine, new LogInfo(lastLine, LogType.Warning));
        }
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        string text = "{0}:{1}";
        if (type == LogType.Error)
        {
            // Only LogType.Error puts the stack trace into the key. Exceptions and warnings are
            // keyed by message alone, e.g. "Warning:low memory".
            text = string.Format(text, type, logString + '\n' + stackTrace);
        }
        else
        {
            text = string.Format(text, type, logString);
        }
        // The saved copy carries a "Last" prefix, so at the next start it is a separate key from
        // the same message logged again.
        PlayerPrefs.SetString("LastDebug", "Last" + text);
        if (LogDic.ContainsKey(text))
        {
            LogDic[text].Count++;
        }
        else
        {
            LogDic.Add(text, new LogInfo(text, type));
        }
        CheckLog();
    }

    private void ProcessLog()
    {
        // Draws on the left half of the screen, with each line's colour set by its log type; the
        // last colour set stays on GUI.contentColor after the loop.
        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width * 0.5f, Screen.height));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition,
            GUILayout.Width(Screen.width * 0.5f), GUILayout.Height(Screen.height));
        Dictionary<string, LogInfo>.Enumerator enumerator = LogDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            switch (enumerator.Current.Value.type)
            {
                case LogType.Log:
                    GUI.contentColor = Color.black;
                    break;
                case LogType.Warning:
                    GUI.contentColor = Color.yellow;
                    break;
                case LogType.Error:
                case LogType.Exception:
                    GUI.contentColor = Color.red;
                    break;
                default:
                    GUI.contentColor = Color.white;
                    break;
            }
            GUILayout.Label(enumerator.Current.Key + "--- Count=" + enumerator.Current.Value.Count);
        }
        if (GUILayout.Button("清除"))
        {
            CleanLog();
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    private void CheckLog()
    {
    }

    private void CleanLog()
    {
        LogDic.Clear();
    }
}
