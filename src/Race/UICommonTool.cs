using UnityEngine;

namespace Race
{
    public static class UICommonTool
    {
        /// <summary>
        /// Puts the rect at its parent's origin, unrotated and at unit scale.
        /// </summary>
        public static void ResetZero(RectTransform rt)
        {
            rt.localPosition = Vector3.zero;
            rt.localRotation = Quaternion.identity;
            rt.localScale = Vector3.one;
        }
    }
}
