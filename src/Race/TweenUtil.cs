using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    /// <summary>
    /// Fades every Graphic under a GameObject (inactive ones included) to an alpha.
    /// </summary>
    public static class TweenUtil
    {
        /// <summary>
        /// After delay seconds, moves each graphic's alpha linearly from its current value to
        /// toAlpha over duration seconds. With no delay and no duration the alpha is set at once.
        /// </summary>
        public static void fade(GameObject go, float toAlpha, float duration, float delay = 0f)
        {
            Graphic[] graphics = go.GetComponentsInChildren<Graphic>(true);
            if (duration <= 0f && delay <= 0f)
            {
                setAlpha(graphics, null, toAlpha, 1f);
                return;
            }
            CoroutineTool.startCoroutine(fadeRoutine(graphics, toAlpha, duration, delay));
        }

        private static IEnumerator fadeRoutine(Graphic[] graphics, float toAlpha, float duration, float delay)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            float[] from = new float[graphics.Length];
            for (int i = 0; i < graphics.Length; i++)
            {
                from[i] = graphics[i].color.a;
            }
            float time = 0f;
            while (time < duration)
            {
                setAlpha(graphics, from, toAlpha, time / duration);
                yield return null;
                time += Time.deltaTime;
            }
            setAlpha(graphics, from, toAlpha, 1f);
        }

        private static void setAlpha(Graphic[] graphics, float[] from, float toAlpha, float t)
        {
            for (int i = 0; i < graphics.Length; i++)
            {
                if (graphics[i] == null)
                {
                    continue;
                }
                Color c = graphics[i].color;
                c.a = from == null ? toAlpha : Mathf.Lerp(from[i], toAlpha, t);
                graphics[i].color = c;
            }
        }
    }
}
