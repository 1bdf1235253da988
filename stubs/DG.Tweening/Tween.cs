// Stand-in for DOTween: the local-rotation tween the game uses, run each frame by a hidden runner object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal float delay;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal TweenCallback onComplete;

        // Advances the tween by dt; returns false once it has finished or its target is gone.
        internal abstract bool Update(float dt);
    }

    public abstract class Tweener : Tween
    {
    }

    // DOLocalRotate in RotateMode.Fast: the start angles are read when the delay ends, each axis
    // turns the short way round, with DOTween's default OutQuad ease.
    internal class LocalRotateTweener : Tweener
    {
        private readonly Transform _target;
        private readonly Vector3 _end;
        private Vector3 _start;
        private Vector3 _change;

        internal LocalRotateTweener(Transform target, Vector3 endValue, float duration)
        {
            _target = target;
            _end = endValue;
            this.duration = duration;
        }

        internal override bool Update(float dt)
        {
            if (_target == null)
                return false;
            elapsed += dt;
            if (elapsed < delay)
                return true;
            if (!started)
            {
                started = true;
                _start = _target.localEulerAngles;
                _change = new Vector3(Shortest(_end.x - _start.x), Shortest(_end.y - _start.y), Shortest(_end.z - _start.z));
            }
            float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            float eased = -t * (t - 2f);
            _target.localEulerAngles = _start + _change * eased;
            if (t < 1f)
                return true;
            if (onComplete != null)
                onComplete();
            return false;
        }

        private static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
                angle -= 360f;
            else if (angle < -180f)
                angle += 360f;
            return angle;
        }
    }

    // The hidden object that DOTween keeps across scenes to update its tweens each frame.
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner _instance;
        private readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _instance = go.AddComponent<TweenRunner>();
            }
            if (!_instance._tweens.Contains(tween))
                _instance._tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!tween.Update(Time.deltaTime))
                    _tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        // Tweens start playing on their own, as DOTween's autoPlay default does.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener tween = new LocalRotateTweener(target, endValue, duration);
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started)
                t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            TweenRunner.Add(t);
            return t;
        }
    }
}
