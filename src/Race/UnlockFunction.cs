using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// Unlocks the game's functions (FunctionData of GuideEnity._functionMap, where _isLock true
    /// means unlocked, as GuideBiz.isUnlockFunction reads it) once all their conditions hold.
    /// update checks the locked ones each frame; an unlock is saved with the guide state and the
    /// main view is told to redraw its locked buttons.
    /// </summary>
    public class UnlockFunction
    {
        /// <summary>
        /// Functions whose conditions are being checked: a condition on another function checks
        /// that one in turn, and this stops a loop of such conditions.
        /// </summary>
        private HashSet<FunctionData> _checking = new HashSet<FunctionData>();

        public void update()
        {
            List<FunctionData> functions = Singleton<EntityManager>.Instance._guideEnity._functionMap;
            for (int i = 0; i < functions.Count; i++)
            {
                if (!functions[i]._isLock)
                {
                    unlockFunction(functions[i]);
                }
            }
        }

        /// <summary>
        /// Unlocks the function when every one of its conditions holds.
        /// </summary>
        public void unlockFunction(FunctionData data)
        {
            if (data._isLock || !_checking.Add(data))
            {
                return;
            }
            bool met = true;
            if (data._conditions != null)
            {
                for (int i = 0; i < data._conditions.Count && met; i++)
                {
                    met = Singleton<BusinessManager>.Instance._guideBiz.unlock(data._conditions[i]);
                }
            }
            _checking.Remove(data);
            if (!met)
            {
                return;
            }
            data._isLock = true;
            Singleton<EntityManager>.Instance._guideEnity.save();
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, MainSceneConstant.EVT_REFRESH_UNLOCK_BTN_STATE));
        }
    }
}
