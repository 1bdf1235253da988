using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Base of a car's visual effects. CarArtManager creates one per effect id around the car's
    /// transform and ticks it through loop. The objects in _gameObject and obj are shown and
    /// hidden, the systems in _particle are played and stopped, and _animator serves the effects
    /// driven by animator states.
    /// </summary>
    public class ArtBase
    {
        protected CarArtManager _artManager;
        protected List<GameObject> _gameObject = new List<GameObject>();
        protected List<ParticleSystem> _particle = new List<ParticleSystem>();
        protected GameObject obj;
        protected Animator _animator;

        public ArtBase(Transform car, CarArtManager artManager)
        {
            _artManager = artManager;
        }

        /// <summary>
        /// Called every tick by CarArtManager.loop; gives the effect its chance to recycle
        /// finished objects.
        /// </summary>
        public virtual void loop(float dt)
        {
            checkRecycle();
        }

        /// <summary>
        /// Effects whose objects outlive a stop (trails left on the road) hide them here once they
        /// have faded.
        /// </summary>
        public virtual void checkRecycle()
        {
        }

        public virtual bool playParticle(bool isPlay, ArtPlayMode playMode)
        {
            if (playMode == ArtPlayMode.Immediately)
            {
                return playParticleImmediately(isPlay);
            }
            return playParticleNormal(isPlay);
        }

        /// <summary>
        /// Playing shows the objects and plays the particles. Stopping hides the objects but only
        /// stops the particles' emission, so what was emitted fades out.
        /// </summary>
        public virtual bool playParticleNormal(bool isPlay)
        {
            return playParticles(isPlay, false);
        }

        /// <summary>
        /// Like playParticleNormal, but stopping also hides the particles at once.
        /// </summary>
        public virtual bool playParticleImmediately(bool isPlay)
        {
            return playParticles(isPlay, true);
        }

        private bool playParticles(bool isPlay, bool hideOnStop)
        {
            showObjects(isPlay);
            for (int i = 0; i < _particle.Count; i++)
            {
                ParticleSystem p = _particle[i];
                if (p == null)
                {
                    continue;
                }
                if (isPlay)
                {
                    p.gameObject.SetActive(true);
                    p.Play();
                }
                else
                {
                    p.Stop();
                    if (hideOnStop)
                    {
                        p.gameObject.SetActive(false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shows or hides the effect's objects without touching the particles.
        /// </summary>
        public virtual void playIsShow(bool isShow)
        {
            showObjects(isShow);
        }

        /// <summary>
        /// Plays the named state on _animator; the callers show the object first where needed.
        /// </summary>
        public virtual bool playAnimatorByName(string name)
        {
            if (_animator == null)
            {
                return false;
            }
            _animator.Play(name);
            return true;
        }

        /// <summary>
        /// Effects that sit on car anchors override this to move between the car and the art root.
        /// </summary>
        public virtual void attach(bool isAttach)
        {
        }

        /// <summary>
        /// Places every object and particle of the effect at pos, facing forward.
        /// </summary>
        public virtual void setPosAndForward(Vector3 pos, Vector3 forward)
        {
            for (int i = 0; i < _gameObject.Count; i++)
            {
                if (_gameObject[i] != null)
                {
                    _gameObject[i].transform.position = pos;
                    _gameObject[i].transform.forward = forward;
                }
            }
            for (int i = 0; i < _particle.Count; i++)
            {
                if (_particle[i] != null)
                {
                    _particle[i].transform.position = pos;
                    _particle[i].transform.forward = forward;
                }
            }
        }

        /// <summary>
        /// Resets a transform to its parent's origin, unrotated and at unit scale.
        /// </summary>
        protected void restTransform(Transform t)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }

        private void showObjects(bool isShow)
        {
            if (obj != null)
            {
                obj.SetActive(isShow);
            }
            for (int i = 0; i < _gameObject.Count; i++)
            {
                if (_gameObject[i] != null)
                {
                    _gameObject[i].SetActive(isShow);
                }
            }
        }
    }
}
