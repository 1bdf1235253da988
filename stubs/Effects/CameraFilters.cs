// Stand-ins for the camera image-effect components of the effect packs (the RGB-split collision
// filter and the vintage nitro filter) that the race camera carries: the game reaches them only
// through their interfaces. Nothing is drawn; they hold their values.
using UnityEngine;

namespace Race
{
    public class RGBSplitFilter : MonoBehaviour, IRGBSplitFilter
    {
        public float _amount;
        public void setEnable(bool isEnable) { enabled = isEnable; }
        public bool isEnable() { return enabled; }
        public void setAmount(float amount) { _amount = amount; }
        public float getAmount() { return _amount; }
    }

    public class VintageFastFilter : MonoBehaviour, IVintageFastFilter
    {
        public float _amount;
        public void setEnable(bool isEnable) { enabled = isEnable; }
        public void setAmount(float amount) { _amount = amount; }
    }
}
