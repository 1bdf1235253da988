/*
 * Award-scene camera. init() snaps the camera to the target's pose, sets the scene camera and any
 * SkyCam child to a 60 FOV, and limits rendering to the finish-car, world and accel-board layers.
 * It then parents the camera under the target, and fixedUpdate() copies the camera's pose back
 * onto the target each tick.
 */
using UnityEngine;
using DG.Tweening;

namespace Race
{
	public class CameraAward : CameraBase
	{
		private float _fov;
		private Camera m_scene_camera;
		private Camera m_sky_camera;
		private float timer;
		private float m_timer;
		private float _cd = 10;
		private int _dir = 1;

		public CameraAward ()
		{
			
		}

		public override void init ()
		{
			_camera.position = _target.position;
			_camera.rotation = _target.rotation;
			m_scene_camera = _camera.GetComponent<Camera> ();
			_fov = m_scene_camera.GetComponent<Camera> ().fieldOfView;
			if (_camera.Find("SkyCam")!=null) {
				m_sky_camera = _camera.Find( "SkyCam").GetComponent<Camera>();
				m_sky_camera.fieldOfView = 60;
			}
			m_scene_camera.fieldOfView = 60;//设置fov
            _camera.position = _target.position;
            _camera.rotation = _target.rotation;
            m_scene_camera.cullingMask = LayerManager.MASK_FINISH_CAR | LayerManager.MASK_WORLD | LayerManager.MASK_ACCBOARD;
			_camera.SetParent(_target);
		}

		public override void fixedUpdate (float dt)
		{
			_target.position = _camera.position;
			_target.rotation = _camera.rotation;
		}

	}
}
