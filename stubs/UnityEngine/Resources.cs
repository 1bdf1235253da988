// Stand-in for Unity's Resources, TextAsset and SceneManagement. Resources are files under the
// "Resources" folder beside the program (RACE_RESOURCES names another): a ".layout" file becomes a
// GameObject tree, any other file a TextAsset; art that has no file is a blank placeholder named
// after its path. A scene is built from the layout file "Scenes/<name>".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset(byte[] bytes) { _bytes = bytes; }
        public byte[] bytes { get { return _bytes; } }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
    }

    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static string Root
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("RACE_RESOURCES");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }

        public static Object Load(string path, Type type)
        {
            if (s_loaded.TryGetValue(path, out Object o) && Object.IsAlive(o) && type.IsInstanceOfType(o)) return o;
            string file = FindFile(path);
            if (file != null && file.EndsWith(".layout")) o = Layout.Build(Path.GetFileName(path), File.ReadAllLines(file), true)[0];
            else if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) o = new TextAsset(File.ReadAllBytes(file));
            else o = Placeholder(type);
            if (o == null) return null;
            o.name = Path.GetFileName(path);
            return s_loaded[path] = o;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            string[] found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            return found.Length > 0 ? found[0] : null;
        }

        // Art is not shipped: a blank object of the asked type stands for it.
        static Object Placeholder(Type type)
        {
            if (type == typeof(Sprite)) return Sprite.Blank("");
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(4, 4);
            if (type == typeof(Material)) return new Material((Shader)null);
            if (type == typeof(Shader) || type == typeof(Cubemap) || type == typeof(AudioClip) || type == typeof(RuntimeAnimatorController) || type == typeof(Font))
                return (Object)Activator.CreateInstance(type, true);
            return null;
        }
    }

    /// <summary>Builds GameObject trees from layout files: one line per object, its path below the
    /// root ("." for the root) and its component type names; a leading '-' starts it inactive;
    /// "layer=Name" sets the object's layer, "pos=x,y,z" its local position and "scale=x,y,z" its local scale.</summary>
    public static class Layout
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static List<GameObject> Build(string rootName, string[] lines, bool asset)
        {
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
            List<GameObject> roots = new List<GameObject>();
            List<(GameObject, string[])> pending = new List<(GameObject, string[])>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // Split at spaces outside a component's braces, which may hold values with spaces.
                string[] parts = Regex.Split(line, @"\s+(?![^{]*})");
                int quote = line.IndexOf('"');
                if (quote >= 0 && quote <= 1)
                {
                    // A path with spaces is written in quotes: "a/Image (1)" Image
                    int end = line.IndexOf('"', quote + 1);
                    string[] rest = line.Substring(end + 1).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    parts = new string[rest.Length + 1];
                    parts[0] = line.Substring(0, quote) + line.Substring(quote + 1, end - quote - 1);
                    rest.CopyTo(parts, 1);
                }
                bool inactive = parts[0].StartsWith("-");
                string path = parts[0].TrimStart('-');
                bool rect = Array.IndexOf(parts, "RectTransform") > 0;
                GameObject go = Node(path, rootName, rect, asset, byPath, roots);
                go._activeSelf = !inactive;
                pending.Add((go, parts));
            }
            foreach ((GameObject go, string[] parts) in pending)
                for (int i = 1; i < parts.Length; i++)
                    if (parts[i].StartsWith("layer="))
                        go.layer = LayerMask.NameToLayer(parts[i].Substring(6));
                    else if (parts[i].StartsWith("pos="))
                        go.transform.localPosition = ParseVector3(parts[i].Substring(4));
                    else if (parts[i].StartsWith("scale="))
                        go.transform.localScale = ParseVector3(parts[i].Substring(6));
                    else if (parts[i] != "RectTransform" && parts[i] != "Transform")
                    {
                        int brace = parts[i].IndexOf('{');
                        Type t = FindType(brace < 0 ? parts[i] : parts[i].Substring(0, brace));
                        Component c = (Component)Activator.CreateInstance(t, true);
                        if (brace >= 0) SetFields(c, parts[i].Substring(brace + 1).TrimEnd('}'));
                        go.AttachComponent(c);
                        if (c is Camera && (roots.Contains(go) && go.name == "MainCamera" || go.transform.parent?.name == "MainCamera")) go.tag = "MainCamera";
                    }
            return roots;
        }

        // The object at a path, made with its missing parents when the file does not list them.
        static GameObject Node(string path, string rootName, bool rect, bool asset, Dictionary<string, GameObject> byPath, List<GameObject> roots)
        {
            if (byPath.TryGetValue(path, out GameObject found)) return found;
            int cut = path.LastIndexOf('/');
            string parentPath = path == "." ? null : cut < 0 ? (byPath.ContainsKey(".") ? "." : null) : path.Substring(0, cut);
            GameObject go = new GameObject(path == "." ? rootName : path.Substring(cut + 1), rect, false);
            go._isAsset = asset;
            if (parentPath == null) roots.Add(go);
            else go.transform.SetParent(Node(parentPath, rootName, rect, asset, byPath, roots).transform, false);
            return byPath[path] = go;
        }

        // A component's serialized fields, as a prefab holds them: "Type{Field=value|Field=value}"
        // (spaces only in a value), or its properties; an AnimationCurve value is its keys "time,value;time,value" (linear), a Vector3 "x,y,z".
        static void SetFields(Component c, string fields)
        {
            foreach (string pair in fields.Split('|'))
            {
                string[] kv = pair.Split('=', 2);
                FieldInfo f = c.GetType().GetField(kv[0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                PropertyInfo p = f == null ? c.GetType().GetProperty(kv[0]) : null;
                if (p != null) { p.SetValue(c, Convert.ChangeType(kv[1], p.PropertyType, CultureInfo.InvariantCulture)); continue; }
                if (f == null) throw new UnityException("Layout names an unknown field: " + c.GetType().Name + "." + kv[0]);
                if (f.FieldType == typeof(AnimationCurve))
                {
                    List<Keyframe> keys = new List<Keyframe>();
                    foreach (string k in kv[1].Split(';'))
                    {
                        string[] tv = k.Split(',');
                        keys.Add(new Keyframe(float.Parse(tv[0], CultureInfo.InvariantCulture), float.Parse(tv[1], CultureInfo.InvariantCulture), 0f, 0f));
                    }
                    f.SetValue(c, new AnimationCurve(keys.ToArray()));
                }
                else if (f.FieldType == typeof(Vector3))
                    f.SetValue(c, ParseVector3(kv[1]));
                else f.SetValue(c, Convert.ChangeType(kv[1], f.FieldType, CultureInfo.InvariantCulture));
            }
        }

        static Vector3 ParseVector3(string xyz)
        {
            string[] v = xyz.Split(',');
            return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
        }

        static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a))
                    if (typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
                        return s_types[name] = t;
            throw new UnityException("Layout names an unknown component: " + name);
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using System.IO;

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame: destroys the objects not kept with
        /// DontDestroyOnLoad and builds the objects of the layout file Scenes/&lt;name&gt;.</summary>
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        /// <summary>The same load; the operation is done once the scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { isDone = false };
            Engine.AtEndOfStep(() => { Load(sceneName); op.isDone = true; });
            return op;
        }

        static void Load(string sceneName)
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.transform.parent == null && !go._keepOnLoad) Object.DestroyImmediate(go);
            string file = Path.Combine(Resources.Root, "Scenes", sceneName + ".layout");
            if (!File.Exists(file)) throw new UnityException("Scene '" + sceneName + "' has no layout file " + file);
            List<GameObject> roots = Layout.Build(sceneName, File.ReadAllLines(file), false);
            foreach (GameObject go in roots) Engine.RegisterTree(go);
            foreach (GameObject go in roots) go.ActivateTree();
            Time.LevelLoaded();
        }
    }
}
