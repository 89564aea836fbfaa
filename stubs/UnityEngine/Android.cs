// Stand-in for the Unity engine: AndroidJavaClass/AndroidJavaObject, reaching a plain stand-in of the game's Android activity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// Only calls on the object named by currentActivity go anywhere, to the plain activity below;
    /// every other call, field read and static call does nothing and gives the type's default,
    /// unlike Unity, where each reaches a real Java object or class.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        bool IsActivity { get { return className == UnityHost.AndroidActivity.ClassName; } }
        public void Call(string methodName, params object[] args) { if (IsActivity) UnityHost.AndroidActivity.Call(methodName, args); }
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // An empty string comes back for string and the default for other types, not the Java
            // method's return value.
            return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
        }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(UnityHost.AndroidActivity.ClassName);
            return default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityHost
{
    // The game's Android activity: records and logs each call; TakePhoto and recording answer as the Java side would,
    // by a message to the active GameObjects on the main thread during the next frame.
    public static class AndroidActivity
    {
        internal const string ClassName = "currentActivity";
        public static readonly List<string> Calls = new List<string>();
        static readonly Queue<KeyValuePair<string, string>> answers = new Queue<KeyValuePair<string, string>>();
        static string recordPath;
        static float recordStart, recordLimit;

        internal static void Call(string method, object[] args)
        {
            string call = method + "(" + string.Join(",", args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")";
            lock (Calls) Calls.Add(call);
            Debug.Log("Android activity: " + call);
            if (method == "TakePhoto" && args.Length >= 4)
            {
                string name = "photo" + DateTime.Now.Ticks + ".jpg";
                Directory.CreateDirectory((string)args[3]);
                File.WriteAllBytes(Path.Combine((string)args[3], name), new Texture2D(Convert.ToInt32(args[1]), Convert.ToInt32(args[2])).EncodeToJPG());
                Send("SelectPhotoOK", name);
            }
            else if (method == "StartRecording" && args.Length >= 2)
            {
                recordLimit = Convert.ToSingle(args[0]);
                recordPath = (string)args[1];
                recordStart = Time.realtimeSinceStartup;
            }
            else if (method == "StopRecording") EndRecording();
        }

        // The recording ends on StopRecording or when its time is up; the file is AMR with silent (no-data) frames.
        static void EndRecording()
        {
            if (recordPath == null) return;
            int seconds = (int)Math.Min(Time.realtimeSinceStartup - recordStart, recordLimit);
            byte[] amr = new byte[6 + seconds * 50];
            "#!AMR\n".Select(c => (byte)c).ToArray().CopyTo(amr, 0);
            for (int i = 6; i < amr.Length; i++) amr[i] = 0x7C;
            Directory.CreateDirectory(Path.GetDirectoryName(recordPath));
            File.WriteAllBytes(recordPath, amr);
            Send("RecordOver", recordPath + "|" + seconds);
            recordPath = null;
        }

        static void Send(string method, string arg) { lock (answers) answers.Enqueue(new KeyValuePair<string, string>(method, arg)); }

        internal static void Deliver()
        {
            if (recordPath != null && Time.realtimeSinceStartup - recordStart >= recordLimit) EndRecording();
            KeyValuePair<string, string>[] due;
            lock (answers) { due = answers.ToArray(); answers.Clear(); }
            foreach (KeyValuePair<string, string> a in due) Engine.Broadcast(a.Key, a.Value);
        }
    }
}
