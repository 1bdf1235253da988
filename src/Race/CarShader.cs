/*
 * Once at start, posts the inspector-set near and far cubemap speeds as message 411 so that
 * listeners can apply them to car reflections.
 */
using UnityEngine;

namespace Race
{
    public class CarShader : MonoBehaviour
    {
        public float _farCubemapSpeed;
        public float _closeCubemapSpeed;

        // Use this for initialization
        void Start()
        {
            CarShaderData flowData = new CarShaderData();
            flowData._closeCubemapSpeed = _closeCubemapSpeed;
            flowData._farCubemapSpeed = _farCubemapSpeed;

            NotificationCenter.getInstance().postMessage(411, flowData);
        }
    }
}
