// Stand-in for the Unity engine: Resources.Load from Assets/Resources (text assets, images, prefab views, blank art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
    /// <summary>
    /// Serves Resources.Load from files under Application.dataPath/Resources and caches each result
    /// by requested type and path: prefabs are read by Prefab, text and image files become
    /// TextAsset and Texture2D, and a few other asset types get blank objects.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".xml", ".txt", ".bytes", ".json", ".csv" }, imageExt = { ".png", ".jpg", ".jpeg" };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object o;
            lock (loaded)
            {
                if (loaded.TryGetValue(key, out o) && o != null) return o;
                o = LoadFile(path, type);
                if (o != null) { if (!(o is Shader)) o.name = Path.GetFileName(path); loaded[key] = o; }
            }
            return o;
        }

        /// <summary>
        /// Does nothing and returns null, whereas Unity unloads unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static Object UnloadUnusedAssets() { return null; }

        static string Existing(string path, string[] exts)
        {
            // Only the one Resources folder at the top of the data path is searched, whereas Unity
            // looks in every folder named Resources under Assets.
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            return exts.Select(e => basePath + e).FirstOrDefault(File.Exists);
        }

        static Object LoadFile(string path, Type type)
        {
            string file;
            bool any = type == typeof(Object);
            if ((any || type == typeof(GameObject)) && (file = Existing(path, new[] { ".prefab" })) != null) return Prefab.Load(file);
            if ((any || type == typeof(TextAsset)) && (file = Existing(path, textExt)) != null) return new TextAsset { data = File.ReadAllBytes(file) };
            if (any || type == typeof(Texture2D) || type == typeof(Texture))
            {
                file = Existing(path, imageExt);
                if (file != null) { Texture2D t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); return t; }
                // A texture path with no image file still yields a blank 2×2 texture, whereas
                // Unity's Resources.Load returns null.
                if (!any) return new Texture2D(2, 2);
            }
            // Materials, fonts and audio clips are made for any path, with or without a file,
            // whereas Unity returns null for a path that holds no asset.
            if (type == typeof(Material)) return new Material();
            if (type == typeof(Font)) return new Font();
            if (type == typeof(Shader)) return Shader.Find(path);
            if (type == typeof(AudioClip)) return AudioClip.Create(path, 1, 1, 44100, false, false);
            return null;
        }
    }

    // Reads a prefab view: nested <GameObject name=".." active="false"> elements; any other element is a component
    // whose attributes set its public fields
    // or properties (an asset-typed member names a resource). The result is an inactive template outside the scene.
    static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            List<Action<GameObject>> links = new List<Action<GameObject>>();
            GameObject root = Build(doc.DocumentElement, null, links);
            foreach (Action<GameObject> link in links) link(root);
            return root;
        }

        static GameObject Build(XmlElement e, Transform parent, List<Action<GameObject>> links)
        {
            GameObject go = new GameObject(e.GetAttribute("name"), parent == null);
            if (parent != null) go.transform.SetParent(parent, false);
            go.activeSelfFlag = e.GetAttribute("active") != "false";
            foreach (XmlElement c in e.ChildNodes.OfType<XmlElement>())
            {
                if (c.Name == "GameObject") { Build(c, go.transform, links); continue; }
                Type type = FindType(c.Name);
                if (type == null) { Debug.LogError("Prefab " + e.OwnerDocument.BaseURI + ": no component type " + c.Name); continue; }
                Component comp = go.components.FirstOrDefault(x => x.GetType() == type) ?? go.AddComponent(type);
                foreach (XmlAttribute a in c.Attributes) Set(comp, a.Name, a.Value, links);
            }
            return go;
        }

        static Type FindType(string name)
        {
            lock (types)
            {
                Type t;
                if (types.TryGetValue(name, out t)) return t;
                Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
                t = asms.Select(a => a.GetType(name)).FirstOrDefault(x => x != null)
                    ?? asms.Select(a => a.GetType("UnityEngine." + name)).FirstOrDefault(x => x != null);
                if (t != null && !typeof(Component).IsAssignableFrom(t)) t = null;
                return types[name] = t;
            }
        }

        static void Set(Component comp, string member, string text, List<Action<GameObject>> links)
        {
            const BindingFlags pub = BindingFlags.Public | BindingFlags.Instance;
            FieldInfo f = comp.GetType().GetField(member, pub);
            PropertyInfo p = f == null ? comp.GetType().GetProperty(member, pub) : null;
            Type type = f != null ? f.FieldType : p != null && p.CanWrite ? p.PropertyType : null;
            if (type == null) { Debug.LogError("Prefab: " + comp.GetType().Name + " has no member " + member); return; }
            Action<object> assign = v => { if (f != null) f.SetValue(comp, v); else p.SetValue(comp, v); };
            Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                links.Add(root => assign(Resolve(root, text, type)));
            else if (typeof(Object).IsAssignableFrom(type))
                assign(Resources.Load(text, type));
            else if (elem != null && typeof(Object).IsAssignableFrom(elem))
                links.Add(root =>
                {
                    string[] paths = text.Length == 0 ? new string[0] : text.Split(';');
                    IList list = type.IsArray ? (IList)Array.CreateInstance(elem, paths.Length) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < paths.Length; i++)
                        if (type.IsArray) list[i] = Resolve(root, paths[i], elem); else list.Add(Resolve(root, paths[i], elem));
                    assign(list);
                });
            else assign(Parse(type, text));
        }

        static Object Resolve(GameObject root, string path, Type type)
        {
            Transform t = path == "" || path == "." ? root.transform : root.transform.Find(path);
            if (t == null) { Debug.LogError("Prefab " + root.name + ": no object at " + path); return null; }
            return type == typeof(GameObject) ? (Object)t.gameObject : t.GetComponent(type);
        }

        static object Parse(Type type, string s)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type == typeof(bool)) return bool.Parse(s);
            float[] n = s.Split(',').Select(x => float.Parse(x.Trim(), inv)).ToArray();
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            return Convert.ChangeType(s, type, inv);
        }
    }
}
