/*
 * Defines the shared state machine and pooling lifecycle for race items, plus distance-based
 * hiding of their renderers. alive makes an item IDLE. waitOneSecondCanBeUsed arms a countdown
 * that fixedUpdate turns into PREPARED. death sets EMPTY, hands the item back to ItemPool and
 * hides its target. Subclasses override pick, use and the can-be checks, and the delay only runs
 * in subclasses that call base.fixedUpdate. Intitialize must run before updateHideOutOf, which
 * toggles renderers when the camera distance crosses the threshold.
 */
using UnityEngine;
using System;
using Race;

namespace Race
{
    public class ItemBase : WPBinderObj
    {
        public const int STATE_EMPTY = 0;
        public const int STATE_IDLE = 1;
        public const int STATE_PREPARE = 2;
        public const int STATE_PREPARED = 3;
        public const int STATE_ACTIVE = 4;
        public const int STATE_DEATH = 5;
        public const short ITEM_RANDOMBOX = 1;
        public const short ITEM_NOS = 2;
        public const short ITEM_MISSILE = 3;
        public const short ITEM_PROTECT = 4;
        public const short ITEM_IMPRISON = 5;
        public const short ITEM_SHELTER = 6;
        public const short ITEM_LANDMINE = 7;
        public const short ITEM_ICE_ROAD = 8;
        public const short ITEM_AIRSHIP = 9;
        public const short ITEM_RANDOMITEMBOX = 10;
        public const short ITEM_ACCPROTECT = 11;
        public const short ITEM_ICE_ROAD_RIGHTNOW = 50;
        public const short ITEM_LANDMINE_FOR_BOX = 51;
        public const short ITEM_NOS_FOR_BOX = 52;
        public const short ITEM_IMPRISON_FOR_BOX = 53;
        public const short ITEM_MISSILE_RAGE = 54;
        public const short ITEM_LANDMINE_RAGE = 55;
        public const short ITEM_GHOST = 101;
        public const short ITEM_BOSSY = 102;
        public const short ITEM_RAGE = 103;
        [Obsolete]
        public const short ITEM_TOPSPEED = 1001;
        [Obsolete]
        public const short ITEM_CHALLENGE = 1002;

        protected short _id = 0;
        protected int _state = 0;
        protected Transform _item;
        protected Transform fb;
        /// <summary>
        /// Remaining seconds of the ACTIVE window; subclasses count it down in their own
        /// fixedUpdate.
        /// </summary>
        protected float _duration_time = 0;
        /// <summary>
        /// Seconds left before the item becomes usable; only positive values are counted down.
        /// </summary>
        protected float _unable_time = 0;
        public int _uniqueID;

        // protected member for HideOutOf
        protected Renderer[] _renderers;
        protected Transform _trans;
        protected Transform _camera;
        /// <summary>
        /// Squared hide distance, so the per-frame check can compare sqrMagnitude without a square
        /// root.
        /// </summary>
        protected float m_sqrDistMax;
        /// <summary>
        /// Starts false, so the first in-range frame turns the renderers on, while an item first
        /// seen out of range keeps whatever enabled state its renderers already had.
        /// </summary>
        private bool _lastVisable;

        protected RaceControllerBase fc;

        public ItemBase() : base()
        { }

        public ItemBase(RaceControllerBase ctrl)
        {
            this.fc = ctrl;
        }

        public override void update(float dt)
        {
        }

        public override void fixedUpdate(float dt)
        {
            // When the countdown crosses zero the state becomes PREPARED whatever it was before.
            // For example, 1 second at a dt of 0.02 takes 50 steps.
            if (_unable_time > 0f)
            {
                _unable_time -= dt;
                if (_unable_time <= 0)
                    _state = STATE_PREPARED;
            }
        }

        public int getState()
        {
            return _state;
        }

        public int getID()
        {
            return _id;
        }

        /// <summary>
        /// The base versions of pick, use and the can-be checks return null or false, so subclasses
        /// that chain to them pass those values on.
        /// </summary>
        public virtual ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
            return null;
        }

        public virtual bool use()
        {
            return false;
        }

        public virtual bool canBeUsed()
        {
            return false;
        }

        public virtual bool canBePicked()
        {
            return false;
        }

        public virtual bool onHit(CarBase c)
        {
            return false;
        }

        public virtual void alive()
        {
            _state = STATE_IDLE;
        }

        public virtual void forceRemove()
        {
            _state = STATE_DEATH;
        }

        /// <summary>
        /// ItemAccProtect and ItemIceRoad do their own cleanup before calling this, because
        /// afterwards the item is back in the pool with state EMPTY.
        /// </summary>
        public virtual void death()
        {
            _state = STATE_EMPTY;
            ItemPool.Instance.putItemBack(this);
            if (_target != null)
                _target.gameObject.SetActive(false);
        }

        public virtual void destroy()
        {
        }

        public virtual void waitOneSecondCanBeUsed()
        {
            _unable_time = 1f;
        }

        public virtual void setItemState(int state)
        {
        }

        public virtual bool attackItem()
        {
            return false;
        }

        public virtual void addDurationTime(float time)
        {
            _duration_time += time;
        }

        public virtual void IntitializeHideOutOf()
        {
            if (this._id == ITEM_RANDOMBOX)
            {
                Intitialize(150.0f);
            }
            else
            {
                Intitialize(150.0f);
            }
        }

        public virtual void Intitialize( float distance )
        {
            if (this._target != null)
            {
                _renderers = this._target.gameObject.GetComponentsInChildren<Renderer>(true);
            }
            // Example: a distance of 150 gives 22500, so renderers show while the camera is closer
            // than 150 units.
            m_sqrDistMax = distance * distance;
            _trans = this._target;
            if (Camera.main != null)
            {
                _camera = Camera.main.transform;//获取主摄像机
            }
        }

        public virtual void updateHideOutOf()
        {
            // Needs Intitialize to have filled _renderers; an item with no renderers skips the
            // distance check.
            if (_renderers.Length == 0)
            {
                return;
            }
            // Camera.main can be missing when Intitialize runs, so the camera is looked up again
            // here until one is found.
            if ((_camera == null) && (UnityEngine.Camera.main != null))
            {
                _camera = UnityEngine.Camera.main.transform;
            }
            if (_camera == null)
            {
                return;
            }
            float sqrDist = (_trans.position - _camera.position).sqrMagnitude;
            bool visable = sqrDist < m_sqrDistMax ? true : false;
            if (_lastVisable != visable)
            {
                _lastVisable = visable;
                for (int i = 0; i < _renderers.Length; i++)
                {
                    _renderers[i].enabled = visable;
                }
            }
        }

        public override bool bindTarget(Transform target)
        {
            // Every bound target starts hidden; items show it later through alive or use.
            bool bind = base.bindTarget(target);
            if (this._target != null)
            {
                this._target.gameObject.SetActive(false);
            }
            return bind;
        }

        public Vector3 getWorldPos()
        {
            return this._target.position;
        }
    }
}
