// Stand-in for Unity's UnityEngine.Object: names, instance ids, Instantiate (a deep copy of the
// GameObject tree), Destroy at the end of the frame and DestroyImmediate at once, and Unity's
// "destroyed equals null" comparison.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId = 1;
        /// <summary>
        /// Ids here count up from 1 for every object, whereas Unity gives objects made at run time
        /// negative ids and loaded assets positive ones.
        /// </summary>
        readonly int _instanceId = s_nextId++;
        internal bool _destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return _instanceId; }
        public override int GetHashCode() { return _instanceId; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsAlive(Object o) { return (object)o != null && !o._destroyed; }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aa = IsAlive(a), bb = IsAlive(b);
            if (!aa || !bb) return aa == bb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        internal virtual void OnDestroyInternal() { _destroyed = true; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj)) Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) obj.OnDestroyInternal(); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here; Unity refuses to destroy an asset unless
        /// that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy && go.GetComponent(typeof(T)) is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Clone(original, null, false, null);
            Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Dictionary<Object, Object> map)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy._destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            Engine.RegisterTree(clone);
            clone.ActivateTree();
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go._activeSelf = src._activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src._components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.name = c.name;
                go.AttachComponent(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform._children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly Assembly s_standInAssembly = typeof(Object).Assembly;

        // Unity copies serialized fields: every field for the stand-in's own components, public or
        // [SerializeField] fields for the game's. Other reference values keep their new defaults.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool standIn = t.Assembly == s_standInAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (t == typeof(Transform) || t == typeof(MonoBehaviour)) continue;
                    object v = f.GetValue(src);
                    if (TryMap(v, f.FieldType, map, out object mapped)) f.SetValue(dst, mapped);
                }
            }
            if (src is Behaviour sb) ((Behaviour)dst)._enabled = sb._enabled;
            if (src is Transform st) ((Transform)dst).CopyLocal(st);
        }

        /// <summary>
        /// Arrays and lists whose elements are not Objects, and plain class values, return false
        /// here and keep the clone's new defaults, whereas Unity's Instantiate also copies
        /// serializable ones such as int[] or List&lt;float&gt; fields.
        /// </summary>
        static bool TryMap(object v, Type type, Dictionary<Object, Object> map, out object mapped)
        {
            mapped = v;
            if (v == null) return !typeof(Delegate).IsAssignableFrom(type) && (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type));
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) mapped = m; return true; }
            if (v is AnimationCurve curve) { mapped = new AnimationCurve(curve.keys); return true; }
            if (v is string || type.IsPrimitive || type.IsEnum || (type.IsValueType && !(v is IEnumerable))) return true;
            if (v is Array arr && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) { TryMap(arr.GetValue(i), type.GetElementType(), map, out object e); copy.SetValue(e, i); }
                mapped = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) { TryMap(e, type.GetGenericArguments()[0], map, out object me); list.Add(me); }
                mapped = list;
                return true;
            }
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// Both arguments are discarded here; Unity keeps them as componentMenu and componentOrder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Only the one-type form exists here; Unity's RequireComponent also takes two or three
        /// types, kept in m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }

    /// <summary>
    /// Empty in this stub: it has no CreateInstance, which Unity's ScriptableObject provides for
    /// making instances.
    /// </summary>
    public class ScriptableObject : Object { }
    public class UnityException : Exception { public UnityException() { } public UnityException(string message) : base(message) { } }
}
