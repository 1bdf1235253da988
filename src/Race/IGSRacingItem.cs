/*
 * Declares the same init, update and teardown calls as IFirRacingItem.
 */
using UnityEngine;

namespace Race
{
    public interface IGSRacingItem
    {
        void init(FirRacingViewBase m_view);
        void update(float dt);
        void destroyObj();
        void destroyEvent();
    }
}
