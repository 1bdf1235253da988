/*
 * Runs coroutines for code that is not a MonoBehaviour, on the host that Launcher gave MainLoop.
 * stopCoroutine stops the coroutine that was started with that same enumerator object.
 */
using System.Collections;
using UnityEngine;

namespace Race
{
    public static class CoroutineTool
    {
        public static Coroutine startCoroutine(IEnumerator routine)
        {
            return Singleton<MainLoop>.Instance._host.StartCoroutine(routine);
        }

        public static void stopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Singleton<MainLoop>.Instance._host.StopCoroutine(routine);
            }
        }
    }
}
