/*
 * The game's frame loop, driven by Launcher. It keeps the host MonoBehaviour (coroutines run on
 * it) and the live LoopBaseObjects, and each frame ticks those objects and the open views.
 * Objects may be added or recycled from inside a tick: an object added during a frame is first
 * ticked on the next frame, and a recycled one is not ticked again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class MainLoop : Singleton<MainLoop>
    {
        public MonoBehaviour _host { get; private set; }

        private List<LoopBaseObject> _objList = new List<LoopBaseObject>();

        public void init(MonoBehaviour host)
        {
            _host = host;
        }

        public void addObject(LoopBaseObject obj)
        {
            if (!_objList.Contains(obj))
            {
                _objList.Add(obj);
            }
        }

        public void removeObject(LoopBaseObject obj)
        {
            _objList.Remove(obj);
        }

        public void gameUpdate()
        {
            LoopBaseObject[] objs = _objList.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                if (_objList.Contains(objs[i]))
                {
                    objs[i].onUpdate();
                }
            }
            Singleton<ViewManager>.Instance.onUpdate();
        }

        public void gameFixedUpdate()
        {
            LoopBaseObject[] objs = _objList.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                if (_objList.Contains(objs[i]))
                {
                    objs[i].onFixedUpdate();
                }
            }
            Singleton<ViewManager>.Instance.onFixedUpdate();
        }

        public void gameLateUpdate()
        {
            Singleton<ViewManager>.Instance.onLateUpdate();
        }
    }
}
