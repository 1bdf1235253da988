/*
 * Implements IFirRacingItem for the item race with its constructor and all four interface methods
 * empty, so it adds no per-frame work and nothing to release.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 道具赛
    /// </summary>
    public class FirRacingViewItem : IFirRacingItem
    {
        public FirRacingViewItem()
        {

        }  

        // @Override
        public void destroyEvent()
        {
        }
        // @Override
        public void destroyObj()
        {
        }
        // @Override
        public void init(FirRacingViewBase m_view)
        {
        }
        // @Override
        public void update(float dt)
        {
        }
    }
}
