// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the link to the GameObject, the
// enabled flag with OnEnable/OnDisable, coroutines, Invoke/CancelInvoke and the message calls
// (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy) found by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject?.transform; } }
        public override string name { get { return _gameObject?.name; } set { if (_gameObject != null) _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string t) { return _gameObject.CompareTag(t); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal virtual void DestroyComponent()
        {
            if (_destroyed) return;
            if (this is Behaviour b && b._awake) Messages.Send(this, "OnDestroy");
            _destroyed = true;
            _gameObject._components.Remove(this);
        }

        internal override void OnDestroyInternal()
        {
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform component and logs an error instead.
            if (this is Transform) { _gameObject.OnDestroyInternal(); return; }
            if (this is Behaviour b && b._onEnableSent) b.Deactivate();
            DestroyComponent();
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awake, _started, _onEnableSent;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_gameObject == null || !_gameObject.Live) return;
                if (value) Activate(); else Deactivate();
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.Live; } }

        internal void Activate()
        {
            if (!_awake) { _awake = true; Engine.Register(this); Messages.Send(this, "Awake"); }
            if (_enabled && !_onEnableSent && !_destroyed && _gameObject.Live) { _onEnableSent = true; Messages.Send(this, "OnEnable"); }
        }

        internal void Deactivate()
        {
            if (_onEnableSent) { _onEnableSent = false; Messages.Send(this, "OnDisable"); }
            if (this is MonoBehaviour mb && !_gameObject.Live) mb.StopAllCoroutines();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            return Engine.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator e = (IEnumerator)Messages.Find(GetType(), methodName)?.Invoke(this, null);
            return e == null ? null : Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.Root == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }
}
