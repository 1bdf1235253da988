// Stand-in for Unity's GameObject: components, active state, tag and layer, Find by name among
// active objects, and the Awake/OnEnable/OnDisable messages when it is added or (de)activated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _keepOnLoad;
        internal bool _isAsset;
        internal bool _registered;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, true) { }
        internal GameObject(string name, bool rect, bool register)
        {
            this.name = name;
            AttachComponent(rect ? new RectTransform() : new Transform());
            if (register) Engine.RegisterTree(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                    if (!t.gameObject._activeSelf) return false;
                return true;
            }
        }
        // Whether the frame loop sends messages to this object: live scene objects only.
        internal bool Live { get { return !_destroyed && !_isAsset && _registered && activeInHierarchy; } }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool wasLive = Live;
            _activeSelf = value;
            if (wasLive && !Live) DeactivateTree();
            else if (!wasLive && Live) ActivateTree();
        }

        internal void ActivateTree()
        {
            if (!Live) return;
            foreach (Component c in _components.ToArray())
                if (c is Behaviour b) b.Activate();
            foreach (Transform child in _transform._children.ToArray()) child.gameObject.ActivateTree();
        }

        internal void DeactivateTree()
        {
            foreach (Component c in _components.ToArray())
                if (c is Behaviour b) b.Deactivate();
            foreach (Transform child in _transform._children.ToArray())
                if (child.gameObject._activeSelf) child.gameObject.DeactivateTree();
        }

        internal void AttachComponent(Component c)
        {
            c._gameObject = this;
            if (c is Transform t) _transform = t;
            _components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform) && !(_transform is RectTransform)) SwapTransform(new RectTransform());
            // Asking for a second Transform returns the existing one in this stub, unlike Unity,
            // which refuses the component and returns null.
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (c is Behaviour b && Live) b.Activate();
            return c;
        }

        // Unity replaces a Transform by the RectTransform added in its place.
        void SwapTransform(Transform t)
        {
            Transform old = _transform;
            t.CopyLocal(old);
            _components[_components.IndexOf(old)] = t;
            t._gameObject = this;
            _transform = t;
            t._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = t;
            foreach (Transform c in old._children) { c._parent = t; t._children.Add(c); }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public Component GetComponentInChildren(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(type, false, list);
            return list.Count > 0 ? list[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), includeInactive, list);
            return list.ConvertAll(c => (T)(object)c).ToArray();
        }

        void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in _transform._children)
                child.gameObject.Collect(type, includeInactive, list);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t._parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (parts.Length == 1 || t._parent == null)) return go;
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // This stub gives every primitive except Sphere a BoxCollider, and no mesh. Unity
            // gives Capsule and Cylinder a CapsuleCollider and Plane and Quad a MeshCollider.
            go.AddComponent(type == PrimitiveType.Sphere ? typeof(SphereCollider) : typeof(BoxCollider));
            return go;
        }

        internal override void OnDestroyInternal()
        {
            if (_destroyed) return;
            if (Live) DeactivateTree();
            foreach (Transform child in _transform._children.ToArray()) child.gameObject.OnDestroyInternal();
            foreach (Component c in _components.ToArray()) c.DestroyComponent();
            _transform.SetParent(null, false);
            _destroyed = true;
            Engine.Unregister(this);
        }
    }
}
