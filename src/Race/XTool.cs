/*
 * Delayed calls: DelayCall runs the callback after the given seconds, DelayCallEndOfFrame at the
 * end of the current frame. Both run as coroutines through CoroutineTool.
 */
using System.Collections;
using UnityEngine;

namespace Race
{
    public static class XTool
    {
        public delegate void DelayCallDelegate();

        public static void DelayCall(float seconds, DelayCallDelegate callback)
        {
            CoroutineTool.startCoroutine(delay(new WaitForSeconds(seconds), callback));
        }

        public static void DelayCallEndOfFrame(DelayCallDelegate callback)
        {
            CoroutineTool.startCoroutine(delay(new WaitForEndOfFrame(), callback));
        }

        private static IEnumerator delay(YieldInstruction wait, DelayCallDelegate callback)
        {
            yield return wait;
            callback();
        }
    }
}
