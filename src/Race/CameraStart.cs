/*
 * Countdown camera: it collects numbered shot anchors under the tour target and listens for
 * countdown notification 13. For each count it restarts the matching anchor's "ani" clip, then
 * snaps the camera to that animated anchor on every fixed step. The manager calls init before any
 * countdown arrives and must call destroy to unregister.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
    public class CameraStart : CameraBase
    {
        /// <summary>
        /// Anchors come from children named "1" to "4", in that order, so index 0 is child "1"; a
        /// missing child is stored as null.
        /// </summary>
        List<Transform> _target_anis = new List<Transform>();
        Vector3 _camera_init_localposition;
        Vector3 _camera_init_localrotation;
        Transform _target_ani = null;
        Transform _target_countDown = null;

        private Camera _sceneCamera;
        private Camera _skyCamera;

        public override void init()
        {
            _camera_init_localposition = _camera.localPosition;
            _camera_init_localrotation = _camera.localRotation.eulerAngles;
            for(int i = 1; i <= 4; i++)
            {
                _target_anis.Add(_target.Find(i.ToString()));
            }

            // The same instance method is unregistered in destroy, so later countdowns do not
            // reach a discarded camera.
            NotificationCenter.getInstance().regNotify(13, switchTarget);

            _sceneCamera = _camera.GetComponent<Camera>();

            // The sky camera is optional; without a SkyCam child the field stays null.
            if (null != _camera.Find("SkyCam"))
            {
                _skyCamera = _camera.Find("SkyCam").GetComponent<Camera>();
            }
        }

        /// <summary>
        /// The countdown value picks the anchor with the same name: 3 uses child "3" (index 2), 2
        /// uses "2" and 1 uses "1". A count of 0 or any other value keeps the last shot. Always
        /// returns false.
        /// </summary>
        public bool switchTarget(int a,object countdown)
        {
            _target_ani = null;
            switch ((int)countdown)
            {
                case 3:
                    {
                        if (_target_anis.Count >= 1)
                        {
                            _target_countDown = _target_anis[2];
                            Animator ani = _target_anis[2].GetComponent<Animator>();
                            ani.Play("ani", 0, 0.0f);
                        }
                        break;
                    }
                case 2:
                    {
                        if (_target_anis.Count >= 2)
                        {
                            _target_countDown = _target_anis[1];
                            Animator ani = _target_anis[1].GetComponent<Animator>();
                            ani.Play("ani", 0, 0.0f);
                        }
                        break;
                    }
                case 1:
                    {
                        if (_target_anis.Count >= 3)
                        {
                            _target_countDown = _target_anis[0];
                            Animator ani = _target_anis[0].GetComponent<Animator>();
                            ani.Play("ani", 0, 0.0f);
                        }
                        break;
                    }
                case 0:
                    {
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// Until the first countdown notification the camera is left where it was.
        /// </summary>
        public override void fixedUpdate(float dt) 
        {
            if(_target_countDown != null)
            {
                _camera.position = _target_countDown.position;
                _camera.rotation = _target_countDown.rotation;
            }
        }
        public override void destroy()
        {
            base.destroy();
            NotificationCenter.getInstance().unregNotify(13, switchTarget);
        }
    }
}
