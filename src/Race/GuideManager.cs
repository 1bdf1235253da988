/*
 * Creates the tutorial flow and the function-unlock tracker and advances both each frame. The flow
 * exists only when GuideProcess.IS_HAS_GUIDE is true, while the unlock tracker is always built.
 * init runs one update right away, and after that the owner must call update every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    /// <summary>
    /// 引导管理类
    /// </summary>
    public class GuideManager : Singleton<GuideManager>
    {
        /// <summary>
        /// 引导流程管理类
        /// </summary>
        public GuideProcess _process;
        /// <summary>
        /// 功能解锁管理类
        /// </summary>
        public UnlockFunction _function;

        /// <summary>
        /// 初始化
        /// </summary>
        public void init()
        {
            if (GuideProcess.IS_HAS_GUIDE)
            {
                _process = new GuideProcess();
            }
            _function = new UnlockFunction();
            update();
        }

        /// <summary>
        /// 每帧都要更新
        /// </summary>
        public void update()
        {
            // The null check is what lets the tutorial be switched off, since with IS_HAS_GUIDE
            // false only the unlock tracker is updated.
            if (_process != null)
            {
                _process.update();
            }
            if (_function != null)
            {
                _function.update();
            }
        }

        public void addNextProcess()
        {
        }
    }
}
