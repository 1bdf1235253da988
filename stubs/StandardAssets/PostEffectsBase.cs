// Stand-in for Unity Standard Assets' PostEffectsBase: the base of camera image effects (no rendering here).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
    }
}
