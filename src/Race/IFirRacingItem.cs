/*
 * Declares the lifecycle of a race item: init with a view, a per-frame update, then teardown.
 */
using UnityEngine;

namespace Race
{
    public interface IFirRacingItem
    {
        void init(FirRacingViewBase _view);
        void update(float dt);
        void destroyObj();
        void destroyEvent();
    }
}
