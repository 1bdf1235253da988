/*
 * Finds the vintage filter among the main camera's children and switches it on or off from the
 * quality setting, once, at construction.
 */
using UnityEngine;
using Assets.Scripts.PureMVC.Patterns;
using Framework;
using Race;

namespace Race
{
    public class VintageScreen:ArtBase
    {

        IVintageFastFilter _vintageFastFilter = null;

        public VintageScreen(Transform car, CarArtManager artManager)
            : base(car, artManager)
        {
            _vintageFastFilter = Camera.main.GetComponentInChildren<IVintageFastFilter>();
            _vintageFastFilter.setEnable(QualityManager.Instance._isOpenFilter);
        }
    }
}
