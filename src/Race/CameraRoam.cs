/*
 * Intro fly-over camera: while the Roam animator state plays, each fixed step pins the camera root
 * to the car and copies the animated Roam child's pose onto the camera.
 */
using UnityEngine;


namespace Race
{
    public class CameraRoam : CameraBase
    {
        Animator _ani;
        Transform _trans;
        public Transform _car;
        public RaceCameraManager _m;
        public override void init()
        {
            _trans = _target.Find("Roam");
            _ani = _trans.GetComponent<Animator>();
        }
        public override void fixedUpdate(float dt)
        {
            // Once the clip leaves its Roam state, the manager switches to the chase camera.
            if(!_ani.GetCurrentAnimatorStateInfo(0).IsName("Roam"))
            {
                _m.changeState(CameraState.Racing);
                return;
            }
            _camera_root.position = _car.position;
            _camera_root.rotation = _car.rotation;
            _camera.position = _trans.position;
            _camera.rotation = _trans.rotation;
        }
    }
}
