/*
 * Keeps a static handle to the live instance and, while enabled, sends a native plugin event after
 * each frame finishes rendering, so decoding runs once per frame.
 */
using UnityEngine;
using System.Collections;


namespace MMT
{
    public class MobileMovieManager : MonoBehaviour
    {
        public static MobileMovieManager Instance;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void OnEnable()
        {
            // Started and stopped by name, so the string must match the coroutine method's name.
            StartCoroutine("DecodeCoroutine");
        }

        void OnDisable()
        {
            StopCoroutine("DecodeCoroutine");
        }

        private IEnumerator DecodeCoroutine()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();

                GL.IssuePluginEvent(7); // 解码
            }
        }
    }
}
