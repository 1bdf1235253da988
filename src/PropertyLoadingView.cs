/*
 * Registers a race-scene loading panel under the MATCH view id, bound to the shared 2D UI root.
 */
using UnityEngine;

public class PropertyLoadingView : Race.FirstBaseView
{

    public override void init()
    {
        base.init();
        _viewID = Race.ViewConstant.ViewId.MATCH;
        bindTarget("UIPrefab/RaceScene/PropertyLoading", Race.Singleton<Race.ViewManager>.Instance._UIRoot2D);
    }
}
