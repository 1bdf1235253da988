/*
 * Abstract base for race objects that are updated with a frame delta and may own one scene
 * Transform, with update and fixedUpdate left to subclasses.
 */
using System;
using UnityEngine;

namespace Race
{
    public abstract class GameObj
    {
        protected Transform _target;

        public abstract void update(float dt);

        public abstract void fixedUpdate(float dt);

        protected GameObj()
        {
        }

        public virtual void init()
        {
        }

        /// <summary>
        /// Binds only once: a second call keeps the first target and returns false.
        /// </summary>
        public virtual bool bindTarget(Transform target)
        {
            if (_target == null)
            {
                _target = target;
                return true;
            }
            return false;
        }

        public virtual Transform getTarget()
        {
            return _target;
        }

        /// <summary>
        /// Destroys the bound GameObject but leaves _target set, so getTarget still returns the
        /// destroyed reference.
        /// </summary>
        public virtual void destroy()
        {
            if (_target != null)
            {
                UnityEngine.Object.Destroy(_target.gameObject);
            }
        }
    }
}
