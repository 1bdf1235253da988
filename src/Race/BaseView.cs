/*
 * Base of every screen. ViewManager creates the view, sets _viewID and _bundleData and calls
 * init, which binds the prefab (bindTarget) and looks up its children. The manager then ticks the
 * open view (onStart once, onUpdate, onFixedUpdate, onLateUpdate), EventCenter hands it the events
 * sent to its id (onReceive), and close tears it down.
 */
using System.Collections;
using UnityEngine;

namespace Race
{
    public class BaseView
    {
        public ViewConstant.ViewId _viewID;
        public Bundle _bundleData;
        /// <summary>
        /// Root of the instantiated prefab, set by bindTarget.
        /// </summary>
        public Transform _viewObj;

        private bool _isStarted = false;
        private bool _isClosed = false;

        public BaseView()
        {
        }

        public bool isClosed
        {
            get { return _isClosed; }
        }

        /// <summary>
        /// Instantiates the prefab at prefabPath under parent, with a reset local transform.
        /// </summary>
        public void bindTarget(string prefabPath, Transform parent)
        {
            GameObject obj = MonoSingleton<PrefabPool>.Instance.getObject(prefabPath);
            _viewObj = obj.transform;
            UIHelper.setParent(_viewObj, parent);
        }

        /// <summary>
        /// Binds the prefab under the 2D UI root.
        /// </summary>
        public void bindTarget(string prefabPath)
        {
            bindTarget(prefabPath, Singleton<ViewManager>.Instance._UIRoot2D);
        }

        protected Coroutine startCoroutine(IEnumerator routine)
        {
            return CoroutineTool.startCoroutine(routine);
        }

        public virtual void init()
        {
        }

        /// <summary>
        /// Runs once, before the first onUpdate.
        /// </summary>
        protected virtual void onStart()
        {
        }

        public virtual void onUpdate()
        {
        }

        public virtual void onFixedUpdate()
        {
        }

        public virtual void onLateUpdate()
        {
        }

        public virtual void onReceive(ViewEvent e)
        {
        }

        /// <summary>
        /// Called by ViewManager once the view is open, after init (and after the delay that the
        /// "delayTime" bundle key asks for).
        /// </summary>
        public virtual void finish()
        {
        }

        public virtual void RefreshView()
        {
        }

        /// <summary>
        /// Lets go of events, notifications and callbacks the view registered; called by close.
        /// </summary>
        public virtual void unrefEvent()
        {
        }

        public virtual void show()
        {
            if (_viewObj != null)
            {
                _viewObj.gameObject.SetActive(true);
            }
        }

        public virtual void hide()
        {
            if (_viewObj != null)
            {
                _viewObj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Tears the view down: unrefEvent, destroy the prefab instance and leave the first-level
        /// slot if this view holds it. A second call does nothing.
        /// </summary>
        public virtual void close()
        {
            if (_isClosed)
            {
                return;
            }
            _isClosed = true;
            unrefEvent();
            if (_viewObj != null)
            {
                Object.Destroy(_viewObj.gameObject);
            }
            Singleton<ViewManager>.Instance._firstViewManager.removeView(this);
        }

        internal void tickUpdate()
        {
            if (_isClosed)
            {
                return;
            }
            if (!_isStarted)
            {
                _isStarted = true;
                onStart();
                if (_isClosed)
                {
                    return;
                }
            }
            onUpdate();
        }

        internal void tickFixedUpdate()
        {
            if (!_isClosed && _isStarted)
            {
                onFixedUpdate();
            }
        }

        internal void tickLateUpdate()
        {
            if (!_isClosed && _isStarted)
            {
                onLateUpdate();
            }
        }
    }
}
