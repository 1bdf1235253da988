// Stand-ins for Unity's animation, audio, particle and physics components. Nothing is simulated:
// Animator records the state it plays and runs its normalized time; Animator and Animation send
// their clips' events when a clip ends; AudioSource and
// ParticleSystem keep their play state; CharacterController.Move moves its transform by the
// vector; Physics.Raycast and the trigger messages test only BoxColliders (below).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string _name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return _name == name || (_name != null && _name.EndsWith("." + name)); }
    }

    public sealed class Animator : Behaviour
    {
        AnimatorStateInfo _state;
        bool _eventSent;
        // The clips' animation events, as the prefab holds them: "State:Method;State:Method". Each
        // is sent to the object's scripts when its state's clip ends.
        [SerializeField] string events = "";
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { _state = new AnimatorStateInfo { _name = stateName, normalizedTime = normalizedTime }; _eventSent = false; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return _state; }

        // Each state lasts one second.
        void Update()
        {
            if (_state._name == null) return;
            _state.normalizedTime += updateMode == AnimatorUpdateMode.UnscaledTime && Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : Time.deltaTime;
            if (_state.normalizedTime < 1f || _eventSent) return;
            _eventSent = true;
            SendEvents(gameObject, events, _state._name);
        }

        internal static void SendEvents(GameObject go, string events, string clip)
        {
            foreach (string e in events.Split(';'))
                if (e.StartsWith(clip + ":"))
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour) Messages.Send(c, e.Substring(clip.Length + 1));
        }
    }

    public sealed class AnimationState
    {
        internal float _start = float.NegativeInfinity;
        // Each clip lasts one second from its Play.
        public float normalizedTime { get { return Time.time - _start; } }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        // The clips' animation events, as the prefab holds them: "Clip:Method;Clip:Method". Each is
        // sent to the object's scripts when the clip played by name ends, unless it is stopped first.
        [SerializeField] string events = "";
        string _clip;
        public bool isPlaying { get; private set; }
        public AnimationState this[string name] { get { return _states.TryGetValue(name, out AnimationState s) ? s : _states[name] = new AnimationState(); } }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { isPlaying = true; this[animation]._start = Time.time; _clip = animation; return true; }
        public void Stop() { isPlaying = false; _clip = null; }

        void Update()
        {
            if (_clip == null || this[_clip].normalizedTime < 1f) return;
            string clip = _clip;
            _clip = null;
            Animator.SendEvents(gameObject, events, clip);
        }
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float spatialBlend { get; set; }

        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
    // A box in its transform's local space; the one shape Physics.Raycast and the triggers test.
    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }
    public sealed class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public sealed class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float skinWidth { get; set; } = 0.08f;
        public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
    }

    public sealed class Rigidbody : Component { }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public GameObject gameObject { get { return collider?.gameObject; } }
        public Transform transform { get { return collider?.transform; } }
    }

    // No simulation: a ray hits only the enabled BoxColliders of active objects on a layer in the mask
    // (a layout places them, e.g. a race track's road); the nearest hit within maxDistance is reported.
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool hit = false;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.Live || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go._components)
                {
                    BoxCollider box = c as BoxCollider;
                    if (box == null || !box.enabled) continue;
                    // Slab test in the box's local space; t stays a world distance along dir.
                    Matrix4x4 toLocal = go.transform.localToWorldMatrix.inverse;
                    Vector3 lo = toLocal.MultiplyPoint3x4(origin) - box.center, ld = toLocal.MultiplyVector(dir);
                    float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z }, half = { box.size.x * 0.5f, box.size.y * 0.5f, box.size.z * 0.5f };
                    float near = 0f, far = maxDistance;
                    int axis = -1;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        if (d[i] == 0f) { if (o[i] < -half[i] || o[i] > half[i]) near = far + 1f; continue; }
                        float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                        if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (near > far || axis < 0 || hit && near >= hitInfo.distance) continue;
                    float side = d[axis] > 0f ? -1f : 1f;
                    Vector3 n = axis == 0 ? new Vector3(side, 0f, 0f) : axis == 1 ? new Vector3(0f, side, 0f) : new Vector3(0f, 0f, side);
                    hitInfo = new RaycastHit { point = origin + dir * near, normal = go.transform.rotation * n, distance = near, collider = box };
                    hit = true;
                }
            }
            return hit;
        }

        static HashSet<(BoxCollider, BoxCollider)> s_touching = new HashSet<(BoxCollider, BoxCollider)>();

        // Run by the frame loop after FixedUpdate: two enabled BoxColliders of live objects that
        // overlap, one of them a trigger, send both objects' scripts OnTriggerEnter with the other
        // collider, then OnTriggerStay each step, and OnTriggerExit once they part.
        internal static void SendTriggers()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in Engine.AllObjects())
                if (go.Live)
                    foreach (Component c in go._components)
                        if (c is BoxCollider box && box.enabled) boxes.Add(box);
            HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j])) touching.Add((boxes[i], boxes[j]));
            foreach (var pair in touching) SendTrigger(pair, s_touching.Remove(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in s_touching)
                if (boxes.Contains(pair.Item1) && boxes.Contains(pair.Item2)) SendTrigger(pair, "OnTriggerExit");
            s_touching = touching;
        }

        static void SendTrigger((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (Component c in pair.a.gameObject._components.ToArray())
                if (c is MonoBehaviour) Messages.Send(c, message, pair.b);
            foreach (Component c in pair.b.gameObject._components.ToArray())
                if (c is MonoBehaviour) Messages.Send(c, message, pair.a);
        }

        // Separating-axis test of the two boxes in world space, along their faces' normals.
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3[] ca = Corners(a), cb = Corners(b);
            Matrix4x4 ma = a.transform.localToWorldMatrix, mb = b.transform.localToWorldMatrix;
            Vector3[] axes = { ma.MultiplyVector(Vector3.right), ma.MultiplyVector(Vector3.up), ma.MultiplyVector(Vector3.forward),
                mb.MultiplyVector(Vector3.right), mb.MultiplyVector(Vector3.up), mb.MultiplyVector(Vector3.forward) };
            foreach (Vector3 axis in axes)
            {
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                foreach (Vector3 p in ca) { float d = Vector3.Dot(p, axis); minA = Math.Min(minA, d); maxA = Math.Max(maxA, d); }
                foreach (Vector3 p in cb) { float d = Vector3.Dot(p, axis); minB = Math.Min(minB, d); maxB = Math.Max(maxB, d); }
                if (maxA < minB || maxB < minA) return false;
            }
            return true;
        }

        static Vector3[] Corners(BoxCollider box)
        {
            Matrix4x4 m = box.transform.localToWorldMatrix;
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = m.MultiplyPoint3x4(box.center + Vector3.Scale(box.size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1)));
            return corners;
        }
    }

    // Android's Java bridge: there is no Java side here, so a call is only logged and returns defaults,
    // but a string is answered as the desktop device info (stubs/Platform) gives it, never null: e.g.
    // getChannelId gives the RACE_CHANNEL setting.
    public class AndroidJavaClass : IDisposable
    {
        // The Java side's names for the device-info calls that the desktop device info names otherwise.
        static readonly Dictionary<string, string> s_desktopNames = new Dictionary<string, string> { { "getSDKVersion", "getAppVersion" },
            { "getOperateType", "getOperatorType" }, { "getSimCardIpAddress", "getIpAddress4G" }, { "getWifiIpAddress", "getIpAddressWifi" } };
        readonly string _className;
        public AndroidJavaClass(string className) { _className = className; }
        public void CallStatic(string methodName, params object[] args) { Debug.Log("java: " + _className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (typeof(T) != typeof(string)) return default(T);
            Type info = Type.GetType("Race.Platform.DesktopDeviceInfo, Race");
            System.Reflection.MethodInfo m = info.GetMethod(s_desktopNames.TryGetValue(methodName, out string name) ? name : methodName, Type.EmptyTypes);
            return (T)(m?.Invoke(Activator.CreateInstance(info), null) ?? string.Empty);
        }
        public void Dispose() { }
    }
}
