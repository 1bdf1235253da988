// Stand-ins for Unity's animation, audio, particle and physics components. Nothing is simulated:
// Animator records the state it plays and runs its normalized time; AudioSource and
// ParticleSystem keep their play state; CharacterController.Move moves its transform by the
// vector; Physics.Raycast hits nothing.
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
            foreach (string e in events.Split(';'))
                if (e.StartsWith(_state._name + ":"))
                    foreach (Component c in gameObject._components.ToArray())
                        if (c is MonoBehaviour) Messages.Send(c, e.Substring(_state._name.Length + 1));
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
        public bool isPlaying { get; private set; }
        public AnimationState this[string name] { get { return _states.TryGetValue(name, out AnimationState s) ? s : _states[name] = new AnimationState(); } }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { isPlaying = true; this[animation]._start = Time.time; return true; }
        public void Stop() { isPlaying = false; }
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
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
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

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
    }

    // Android's Java bridge: on a desktop player there is no Java side, so calls return defaults.
    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void Dispose() { }
    }
}
