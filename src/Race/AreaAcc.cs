/*
 * Boost zone: constructing one instantiates the Item/Acc prefab from Resources and keeps its
 * transform; the enter, stay and exit hooks do nothing here and are virtual.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 氮气加速区域
    /// </summary>
    public class AreaAcc
    {
        protected Transform _target;

        public AreaAcc()
        {
            _target = (GameObject.Instantiate(Resources.Load("Item/Acc")) as GameObject).transform;
        }
        public virtual void onEnter()
        {
        }

        public virtual void onStay()
        {
        }
        public virtual void onExit()
        {

        }
    }
}
