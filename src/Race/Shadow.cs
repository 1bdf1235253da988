/*
 * Keeps a car's shadow on the road. Each loop casts a ray from the car along gravity, places the
 * shadow just above the hit point and turns it toward the car's heading across the surface. If the
 * Shadow anchor is absent, the constructor stops early and loop does nothing.
 */
using UnityEngine;
using Assets.Scripts.PureMVC.Patterns;

namespace Race
{
    public class Shadow
    {
        private Transform _shadow;
        private Transform _carTrans;
        private Transform _model;
        private Transform _anim;
        private CarBase _car;

        public Shadow(Transform carTrans, CarBase car)
        {
            _shadow = carTrans.FindChild("body/model/Anim/Base/Effect/Shadow");
            if (_shadow == null)
            {
                return; 
            }
            // The first child gets an identity local transform, so the anchor alone carries the
            // placement that loop sets.
            GameObject go = _shadow.GetChild(0).gameObject;
            go.transform.parent = _shadow;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            _carTrans = carTrans;
            _car = car;
            _model = _carTrans.FindChild("body/model");
            _anim = _model.FindChild("Anim");
        }

        public void loop(Vector3 gravity, float dt)
        {
            if (_shadow == null)
            {
                return;
            }
            RaycastHit hit;
            CarHelper.rayCastRoad(_carTrans.position, out hit, gravity, false, _car._isReverse);
            // Lifting the shadow 0.05 units against gravity keeps it just off the road surface.
            _shadow.position = hit.point - gravity.normalized * 0.05f;
            Vector3 forward = Vector3.ProjectOnPlane(_anim.forward, hit.normal);
            _shadow.LookAt(_shadow.position + forward, hit.normal);
            Vector3 scale = _shadow.localScale;
            // Example: a heading 60 degrees from the surface normal projects to a length of about
            // 0.87, which becomes the z scale. A heading almost along the normal projects to near
            // 0 and is raised to 0.2.
            scale.z = forward.magnitude / 1;
            if (scale.z >= 0f && scale.z < 0.2f)
            {
                scale.z = 0.2f;
            }
            if (scale.z < 0f && scale.z > -0.2f)
            {
                scale.z = -0.2f;
            }
            _shadow.localScale = scale;
        }
    }
}
