/*
 * Chase camera for the race car. init() captures the rig's start pose, reads the car's trailing
 * distance and subscribes to nitro, fly, drift, collision and view-change notifications, which
 * destroy() removes. Each fixedUpdate updates the speed estimate and FOV, waits out a start delay,
 * then blends from the start pose onto the car along an animation curve. After that it follows the
 * car, turns the rig toward the track or car heading, and either keeps the camera off the ground
 * with speed shake or animates the first-person switch. setTrack() must supply the WPTrack before
 * following begins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	public class CameraFollow:CameraBase
	{

		// 镜头位置
		private Vector3 _camera_prefab_pos = new Vector3 (0f, 2.0f, -5.2f);
		//镜头旋转
		private Quaternion _camera_prefab_rot = Quaternion.Euler (new Vector3 (2.5f, 0f, 0f));
		// 最大速度
		private float _car_max_speed = 200.0f;
		// 地面检测射线
		public float min = 100000f;
		// 重置耗时
		private float _resetCD = 0.5f;
		// 速度记录
		private List<Vector3> m_speed_list = new List<Vector3>(20);
		// 记录长度
		private int m_list_lengt = 10;
		//_WPTrack
		private WPTrack _WPTrack;
		//金牌开始时候动画
		private Transform _driverTran;
		private Transform _obj;

		/// <summary>
		/// These are Slerp rates per second for the rig rotation in changeAnglePosition, used while
		/// drifting and otherwise. A waypoint's _lerpSpeed or this class's _lerpSpeed overrides
		/// either one.
		/// </summary>
		private float _driftSpeed = 5f;
		private float _notDriftSpeed = 2f;
		/// <summary>
		/// Sets how many waypoints ahead the drift heading looks; the drift blend runs between
		/// waypoints _forwardCount-1 and _forwardCount.
		/// </summary>
		private int _forwardCount = 2;
		/// <summary>
		/// Loaded in init() except in license races, where it and _followTime stay 0 so following
		/// starts at once.
		/// </summary>
		private float _delayTime;

		//高度
		private float _height = 0.5f;
		/// <summary>
		/// _height is the clearance above the road that PreventTheGround keeps; _minHeight raises
		/// the push-up rate when the camera dips below it.
		/// </summary>
		private float _minHeight = 0.3f;
		//金牌镜头
		private float _followTime;
		/// <summary>
		/// Start poses of the rig root and camera, captured in init() as the starting ends of the
		/// delayReset blend.
		/// </summary>
		private Vector3 _startPosition;
		private Quaternion _startRoatation;
		private Quaternion _cameraStartRoatation;
		private AnimationCurve _animationCurve;

		private Camera _scene_camera;
		private Camera _sky_camera;

		private float _shake_speed_x = 600;//震动速度x
		private float _shake_speed_y = 500;//震动速度y
		private float _shake_speed_z = 400;//震动速度z
		private float _shake_size_x = 0.3f;//震动大小x
		private float _shake_size_y = 0.4f;//震动大小y
		private float _shake_size_z = 0.2f;//震动大小z
		private float _fly_time = 0.4f; //持续时间 s
		private float _fly_speed_x = 3000;//x轴加速度
		private float _fly_speed_y = 500;//y轴加速度
		private float _fly_speed_z = 500;//z轴加速度
		private float _fly_size_x = 4.0f;//震动大小x
		private float _fly_size_y = 1.5f;//震动大小y
		private float _fly_size_z = 1.5f;//震动大小z
		private float _hit_time = 0.4f; //持续时间 s
		private float _hit_speed_x = 1000;//x轴加速度
		private float _hit_speed_y = 2000;//y轴加速度
		private float _hit_speed_z = 1000;//z轴加速度
		private float _hit_size_x = 1.0f;//震动大小x
		private float _hit_size_y = 2.0f;//震动大小y
		private float _hit_size_z = 1.0f;//震动大小z

		private float m_return_acc_cd = 1.5f;//，加速减速镜头变化时间
		private float m_acc_unstop = 1.0f;//unstop技能齿轮镜头变化时间
		private float m_acc_nos = 0.2f;//金刚nos变化时间
		/// <summary>
		/// changeFov never goes below m_min_fov. Its speed floor reaches m_max_normal_fov at
		/// _car_max_speed, and boosting aims for m_max_fov.
		/// </summary>
		private float m_min_fov = 45;//镜头变化最小值
		private float m_max_normal_fov = 60;//镜头变化最大值
		private float m_max_fov = 80;//镜头变化最大值

		private Vector3 targetLocalRo = Vector3.zero;
		private float maxTime = 1.0f;
		private float shakeScaleX = 5;
		private float shakeScaleY = 3;

		private float flyShakeCD = 0.8f;
		private float flyShakeTimer = 0;
		private bool isDown = false;

		private bool isFinishMove = true;

		private float flyTimeCD = 5f;
		private float returnTimeCD = 0.2f;
		private Vector3 targetVec = new Vector3(-0.03f,3f,-12.5f);
		/// <summary>
		/// Length of the first-person/chase transition; _moveTimer counts down from it.
		/// </summary>
		public float _cd = 0.7f;//移动时间
		public CameraFollow()
		{
		}

		public override void init ()
		{
			// License races skip both the start delay and the intro blend.
			if(Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.LICENSE)
			{
				_delayTime = RaceControllerBase.s_camera_follow_delay;
				_followTime = RaceControllerBase.s_camera_follow_time;
			}
			_startPosition = _camera_root.position;
			_startRoatation = _camera_root.rotation;
            _cameraStartRoatation = _camera.localRotation;

            // Only z comes from car data, so each car sets its own trailing distance while the
            // height stays 2.0.
            _camera_prefab_pos = new Vector3(_camera_prefab_pos.x, _camera_prefab_pos.y, Singleton<BusinessManager>.Instance._mountBiz.getCarDataById(Singleton<BusinessManager>.Instance._raceBiz._carId)._cameraParam);

            // Needs an ICurve component on the rig root; the curve shapes delayReset's blend.
            _animationCurve = _camera_root.GetComponent<ICurve>().returnPositionCurve();
            _obj = new GameObject().transform;
            _obj.name = "just4Camera";
            _scene_camera = _camera.GetComponent<Camera>();
            if (_camera.Find("SkyCam") != null)
            {
                _sky_camera = _camera.Find("SkyCam").GetComponent<Camera>();
            }
            // destroy() unregisters these same five ids.
            NotificationCenter.getInstance().regNotify(NotificationId.RACE_NOS, new NotificationCenter.func_notify(setFOV));
            NotificationCenter.getInstance().regNotify(NotificationId.RACE_FLY, new NotificationCenter.func_notify(flyEvent));
            NotificationCenter.getInstance().regNotify(NotificationId.RACE_DRIFT, new NotificationCenter.func_notify(setDrift));
            NotificationCenter.getInstance().regNotify(NotificationId.RACE_COLLISION, new NotificationCenter.func_notify(hitEvent));
            NotificationCenter.getInstance().regNotify(NotificationId.CHANGE_CAMERA_VIEW, new NotificationCenter.func_notify(changeCameraView));

            // Snaps the rig onto the car and seeds m_car_last_position, so the first speed sample
            // is near zero rather than the car's offset from the origin.
            initPosition();
            // Starts in chase view with no switch running, so fixedUpdate takes the ground and
            // shake branch.
            _isFirst = false;
            _isFinishMove = true;
        }


		public void setTrack(WPTrack WPTrack,Transform driverTrans)
		{
			_WPTrack = WPTrack;
			_driverTran = driverTrans;
		}

		private void setCameraFov(float fov)
		{
			_scene_camera.fieldOfView = fov;
			// Keeps the optional sky camera's FOV in step with the scene camera.
			if (_sky_camera != null) {
				_sky_camera.fieldOfView = fov;
			}
		}

		private  void initPosition()
		{
			if (_target && _camera_root)
			{
				_camera_root.position = _target.position;
				_camera_root.eulerAngles = _target.eulerAngles;
				m_car_last_position = _target.position;
			}
		}

		public override void destroy()
		{
			NotificationCenter.getInstance().unregNotify(NotificationId.RACE_NOS, new NotificationCenter.func_notify(setFOV));
            NotificationCenter.getInstance().unregNotify(NotificationId.RACE_FLY, new NotificationCenter.func_notify(flyEvent));
            NotificationCenter.getInstance().unregNotify(NotificationId.RACE_DRIFT, new NotificationCenter.func_notify(setDrift));
            NotificationCenter.getInstance().unregNotify(NotificationId.RACE_COLLISION, new NotificationCenter.func_notify(hitEvent));
            NotificationCenter.getInstance().unregNotify(NotificationId.CHANGE_CAMERA_VIEW, new NotificationCenter.func_notify(changeCameraView));

        }

        /// <summary>
        /// When positive, _lerpSpeed overrides every other rotation rate in changeAnglePosition.
        /// _isFirst marks first-person view, and _isFinishMove is false while a view switch is
        /// animating.
        /// </summary>
        public float _lerpSpeed;
        public bool _isFirst;
        public bool _isFinishMove;
        public override void fixedUpdate (float dt)
		{
			// These two run every tick, even during the delay and the intro, so speed and FOV are
			// current when following starts.
			updataState (dt);
            changeFov(dt);

            // The start delay counts down first, then the intro blend runs, and normal following
            // begins only after both reach zero.
            if (_delayTime  > 0f)
			{
				_delayTime  -= dt;
				return;
			}


            if (_followTime > 0f)
			{
				_followTime -= dt;
				delayReset ();
				return;
			}

			// A zero or negative step leaves the rig where it is.
			if (dt <= 0f)
			{
				return;
			}

			positionState (dt);
            changeAnglePosition(dt);
			
			// The ground check and shake own the camera's local pose only in settled chase view;
			// in first-person or mid-switch, updateAngleOfView sets the pose instead.
			if (!_isFirst && _isFinishMove)
			{
				PreventTheGround (dt);
				sportShake (dt);
			}
			else
			{
                updateAngleOfView(dt);
			}

            

            UpdataCamerData();
		}

		public void delayReset()
		{
			// The blend value is taken from the curve as _followTime falls. With a 2 s follow time
			// and 0.5 s left, the curve is read at 0.75. The 1.05 factor can push the value past
			// 1, but Lerp clamps it, so the end pose simply holds.
			float percent = _animationCurve.Evaluate(1 - _followTime /  RaceControllerBase.s_camera_follow_time) * 1.05f;
			_camera_root.position = Vector3.Lerp(_startPosition, _target.position, percent);
			_camera_root.rotation = Quaternion.Lerp(_startRoatation, _target.rotation, percent);
			// _startPositon is set only in reset(). Before any reset it is the zero vector, so the
			// camera blends out from the rig origin.
			_camera.localPosition = Vector3.Lerp(_startPositon,_camera_prefab_pos,percent);
            _camera.localRotation = Quaternion.Lerp(_cameraStartRoatation, _camera_prefab_rot, percent);
        }

		private bool _isReset;
		private float _resetTimer;
		private Vector3 _startPositon;
		private Quaternion _startRotation;

		public override void reset ()
		{
			base.reset ();
			_isReset = true;
			_resetTimer = RaceControllerBase.s_camera_follow_time;
			// Stores the camera's current local pose as the start point for the next intro blend.
			_startPositon = _camera.localPosition;
			_startRotation = _camera.localRotation;
		}

		private void updateReset (float dt)
		{
			_isReset = false;
			D.c ("完成");
		}

		/// <summary>
		/// Counts active boosts, from nitro or flight, that are feeding setFOV.
		/// </summary>
		private int cameraLvl = 0;

		private Vector3 m_car_last_position;
		private float m_average_speed = 0;
		public float m_angle = 0f;
		private bool isDrift = false;

		private int _type = 0;
		/// <summary>
		/// Remaining time of a hit or fly shake; _type 1 is the light hit and 2 is the fly/landing
		/// shake.
		/// </summary>
		public float _shakeTimer = 0;
		private float shakeSize;

		/// <summary>
		/// FOV transition state. setFOV raises m_ischange_fov and sets the target, and changeFov
		/// then runs a timed Lerp from the current FOV.
		/// </summary>
		private bool m_ischange_fov;
		private float m_timer;
		private float m_acc_cd;
        private float m_cd;
		private float m_target_fov;
		private float m_start_fov;
		private bool m_isacc;
		private float rotationZ;
		private float rotationX;
		private float rotationY;
		private float leftTime = 0;
		private float rightTime = 0;

		public float max;

		public float _far;
		public Vector3 _startPos;
		public Quaternion _startRoa;
		public Vector3 _endPos;
		public float _moveTimer;

		/// <summary>
		/// Nitro handler; o is a bool. Only the first overlapping boost starts a widen to m_max_fov
		/// over m_acc_nos. The return to m_min_fov starts only after every boost has ended, and
		/// extra "off" events clamp the count back to 0.
		/// </summary>
		public bool setFOV (int a, System.Object o)
		{
			m_ischange_fov = true;
			if ((bool)o)
			{
				if (cameraLvl == 0)
				{
					m_acc_cd = m_acc_nos;
					m_target_fov = m_max_fov;
					m_isacc = true;
				}
				cameraLvl++;
			}
			else
			{
				cameraLvl--;
				if (cameraLvl <= 0)
				{
					m_target_fov = m_min_fov;
					m_isacc = false;
					cameraLvl = 0;
				}
			}
			return false;
		}

		private void changeFov(float dt)
		{
			float fov = m_min_fov;
            // A pending request restarts the transition from the current FOV, with its length
            // picked by direction.
            if (m_ischange_fov )
            {
				if(m_isacc)
				{
					m_timer = m_acc_cd;
					m_cd = m_acc_cd;
				}
				else
				{
					m_cd = m_return_acc_cd;
					m_timer = m_return_acc_cd;
				}
				m_start_fov = _scene_camera.fieldOfView;
				m_ischange_fov = false;
			}
			if (m_timer > 0)
			{
				m_timer -= dt;
				// For example, start 50, target 80, m_cd 0.2 and 0.1 s left give 65.
				float changeFov = Mathf.Lerp(m_start_fov, m_target_fov, 1 - (m_timer / m_cd));
				fov = fov > changeFov ? fov : changeFov;
			}
			else
			{
				fov = fov > m_target_fov ? fov : m_target_fov;
			}
			// Speed floor: at 100 of a 200 max, FOV cannot drop below 45 + 15 × 0.5 = 52.5.
			float max = m_min_fov + (m_max_normal_fov - m_min_fov) * Mathf.Clamp01(m_average_speed / _car_max_speed);
			//限制fov变化的最小值
			fov = fov > max ? fov : max;
			setCameraFov (fov);
		}
	

        /// <summary>
        /// Ignored during the intro blend. Going airborne counts as a boost for the FOV, and
        /// landing also triggers the MAX shake through hitEvent.
        /// </summary>
        private bool flyEvent(int i, System.Object o)
		{
			if (_followTime > 0f)
			{
				return false;
			}
			isFly = (bool)o;
			setFOV (NotificationId.RACE_NOS, isFly);
			flyInit();
			if (!isFly) 
			{
				hitEvent (0, CarAlphaSystem.AlphaHit.MAX);
			}
			return false;
		}

		public bool setDrift(int a,System.Object o)
		{
			// Drift is on only while the shader state is kDrift; any other state clears it.
			isDrift = ((CarAlphaSystem.AlphaShader)o) == CarAlphaSystem.AlphaShader.kDrift ? true : false;
			return false;
		}


		/// <summary>
		/// MIN selects the light hit shake and MAX the fly shake. A shake already running keeps its
		/// remaining time, though _type switches. shakeSize is at least 0.4: 50 of 200 gives 0.4,
		/// and 150 gives 0.75. sportShake recomputes it each tick.
		/// </summary>
		public  bool hitEvent (int a, System.Object o)
		{
			if (_followTime > 0f)
			{
				return false;
			}

			CarAlphaSystem.AlphaHit hit = (CarAlphaSystem.AlphaHit)o;

			if (hit == CarAlphaSystem.AlphaHit.MIN)
			{
				_type = 1;
				_shakeTimer = _shakeTimer > 0 ? _shakeTimer : _hit_time;
			}
			else if (hit == CarAlphaSystem.AlphaHit.MAX)
			{
				_type = 2;
				_shakeTimer = _shakeTimer > 0 ? _shakeTimer : _fly_time;
			}
			shakeSize = Mathf.Clamp(m_average_speed / _car_max_speed, 0.4f, 1);
			return false;
		}
        /// <summary>
        /// 第一人称与车尾视角相切换
        /// </summary>
        public bool changeCameraView(int a,object o)
        {
            // Toggles the view and starts a _cd-long move. _startPos is kept in the car's local
            // space, so the move travels with the car.
            _isFinishMove = false;
            _isFirst = !_isFirst;
            _startPos = _target.InverseTransformPoint(_scene_camera.transform.position);
            _moveTimer = _cd;
            if (_isFirst)
            {
                // The first-person end point comes from common config entry 42, and the left
                // button is hidden until chase view returns. _startRoa is taken in world space
                // because only the first-person branch of updateAngleOfView reads it.
                _endPos = XDParseUtil.parseVector3(Singleton<DaoManager>.Instance._commonDao._commonDic[42]);
                NotificationCenter.getInstance().notify(NotificationId.SHOW_GAME_LEFT_BTN, false);
                //如果是第一人称，就旋转顺滑一下
                _startRoa = _scene_camera.transform.rotation;
            }
            else
            {
                _endPos = _camera_prefab_pos;
                _startRoa = _scene_camera.transform.localRotation;
            }
		
			return false;
		}



		private bool isFly = false;
		private Vector3 m_fly_start_local;
		private float m_fly_timer;


		public void updataState(float dt)
		{
				// Signed yaw gap in degrees between the rig and the car.
				m_angle = Mathf.DeltaAngle (_camera_root.rotation.eulerAngles.y, _target.rotation.eulerAngles.y);
			// 记录速度
			m_speed_list.Add (_target.position - m_car_last_position);

			// Keeps the last m_list_lengt (10) per-tick displacements as a sliding window.
			while (m_speed_list.Count > m_list_lengt)
			{
				m_speed_list.RemoveAt (0);
			}

			Vector3 speed = Vector3.zero;
			for (int i = 0; i < m_speed_list.Count; ++i)
			{
				speed += m_speed_list[i];
			}
				
			// Averages the summed displacement per tick, then multiplies by 50 ticks per second
			// and by 3.6 for m/s to km/h. Ten samples of 0.5 forward give 0.5 × 50 × 3.6 = 90.
			m_average_speed = speed.magnitude / m_speed_list.Count * 50 * 3.6f;
			m_car_last_position = _target.position;

		}

		//position status
		public void positionState(float dt)
		{
			// The rig sits exactly on the car; only its rotation is smoothed.
			_camera_root.position = _target.position;
		}

		public void changeAnglePosition(float dt)
		{
			
			// rightTime and leftTime rise by dt while steering that way and fall otherwise,
			// clamped to 0 to maxTime.
			if (m_dir == -1) 
			{
				rightTime += dt;
			} 
			else 
			{
				rightTime -= dt;
			}

			if (m_dir == 1)
			{
				leftTime += dt;
			}
			else 
			{
				leftTime -= dt;
			}
			rightTime = Mathf.Clamp(rightTime, 0, maxTime);
			leftTime = Mathf.Clamp(leftTime, 0, maxTime);

			WP wp = null;
			Quaternion targetRot = Quaternion.identity;
			float speed = 3f;

			// The drift heading applies only when drifting along the current waypoint's direction
			// (positive dot) and that waypoint sets neither _far nor its own lerp speed. Otherwise
			// the rig follows the car's rotation.
			if (isDrift && Vector3.Dot(_WPTrack.getCurWP()._forward,_target.forward)>0 &&  _WPTrack.getCurWP()._far <= 0 && _WPTrack.getCurWP()._lerpSpeed <=0 )
			{ 
				//漂移修正镜头
				WP wp1 = wp = _WPTrack.getWP4CameraByCount(Mathf.Clamp(this._forwardCount-1,0,this._forwardCount));
				_obj.forward = wp._forward;
				_obj.up = wp._up;
				Quaternion q1 = Quaternion.LookRotation(wp1._forward, wp1._up);

				WP wp2 = wp = _WPTrack.getWP4CameraByCount(_forwardCount);
				_obj.forward = wp._forward;
				_obj.up = wp._up;
				Quaternion q2 = Quaternion.LookRotation(wp2._forward, wp2._up);

				{
					// Blends the two look-ahead waypoints by progress along the current one: 3 of
					// 10 units gives 30% toward the farther one.
					float percent = Mathf.Clamp01(_WPTrack.getForward() / _WPTrack.getCurWP()._length);
					targetRot = Quaternion.Slerp(q1, q2,percent);
				}
				speed = _driftSpeed;

			}
			else
			{
				targetRot = _target.rotation;
				speed = _notDriftSpeed;
			}

			// Rate precedence is this class's _lerpSpeed first, then the waypoint's, then the
			// drift or non-drift default.
			float lerpspeed = _WPTrack.getCurWP()._lerpSpeed;
			if (lerpspeed > 0)
			{
				speed = lerpspeed;
			}

			if (_lerpSpeed > 0)
			{
				speed = _lerpSpeed;
			}

			// Track state updates after the queries above, so they read the previous tick's
			// waypoint.
			_WPTrack.update(_camera_root.position, _camera_root.forward, dt);
			//旋转填值
			Vector3 rotation = _camera_root.rotation.eulerAngles;

			// Slerp by speed × dt: at 2 per second and a 0.02 s tick, the rig closes 4% of the gap
			// each tick.
			_camera_root.rotation = Quaternion.Slerp(_camera_root.rotation, targetRot, speed * dt);
		}

		public void PreventTheGround(float dt)
		{
			RaycastHit hit_info = default(RaycastHit);
			// Casts up to 50 units from the camera along the waypoint's gravity, against road
			// layers only.
			bool Isvalid = Physics.Raycast(_camera.position, _WPTrack.getCurWP().getGravity().normalized, out hit_info, 50, LayerManager.MASK_ALL_ROAD);

			Vector3 newPosition = _camera_prefab_pos;
            float changeSpeed = 2.5f;
            float distance = _WPTrack.getCurWP()._far;
			Vector3 toGround = _camera.position - hit_info.point;
			// height is the camera's clearance opposite gravity. On a miss hit_info stays default,
			// so the push-up below is gated on Isvalid.
			float height = Vector3.Dot(toGround, -_WPTrack.getCurWP().getGravity());

			Debug.DrawLine(_camera.position, hit_info.point,Color.red);
			if (Isvalid)
			{
				Debug.DrawLine(_camera.position, _camera.position + _WPTrack.getCurWP().getGravity()*10, Color.green);
			}
			// A waypoint _far above 0, or a clearance under _height, replaces the normal ease back
			// to the prefab offset.
			if (distance > 0 || height < _height)
			{
				if (distance > 0) {
					// The waypoint's _far sets the trailing distance: _far 8 pulls the camera
					// toward z = -8.
					newPosition = new Vector3 (newPosition.x, newPosition.y, -distance);
					var oldp = _camera.localPosition;
					// With equal clamp bounds, the rate works out to a constant 0.5 per second.
					var sp = Mathf.Clamp (Mathf.Abs (-oldp.z - distance), 0.01f, 0.01f) * 50;
					_camera.localPosition = Vector3.Lerp (_camera.localPosition, newPosition, sp * dt);
				}
				if (height < _height) {
					if (Isvalid) {
						newPosition = _camera.localPosition + _camera.InverseTransformDirection((_height - height)*(-_WPTrack.getCurWP ().getGravity ()).normalized);
						// The push-up rate grows as clearance drops, clamped to 0.03–1 and then ×
						// 50, and never falls below 2.5. At height 0.2, -(0.2 - 0.5 - 0.3) / 0.5 =
						// 1.2, which clamps to 1 and gives 50.
						var sp2 = Mathf.Clamp (-(height - _height - _minHeight) / _height, 0.03f, 1f)*50;
						changeSpeed = changeSpeed > sp2 ? changeSpeed : sp2;
						_camera.localPosition = Vector3.Lerp (_camera.localPosition, newPosition, changeSpeed * dt);
					}
				}
				return;
			}
			// Otherwise the camera eases back to the prefab offset at 2.5 per second.
			_camera.localPosition = Vector3.Lerp(_camera.localPosition, newPosition, changeSpeed * dt);
		}

		private void sportShake(float dt)
		{
			// Fixed at 0.02, so the sine phases and the shake countdown do not depend on the real
			// tick length.
			dt = 0.02f;
			// Idle shake scales from 0 at standstill to 1 at _car_max_speed, and during a hit
			// shake it is at least 0.4.
			shakeSize = Mathf.Clamp((m_average_speed / _car_max_speed), _shakeTimer > 0 ? 0.4f : 0, 1);

			float shakeX;
			float shakeY;
			float shakeZ;
			// Each axis swings around the prefab tilt; x runs at 600 × 0.02 = 12 radians per
			// second of game time.
			shakeX = _camera_prefab_rot.eulerAngles.x + Mathf.Sin (Time.time * (_shake_speed_x) * dt % (2f * Mathf.PI)) * _shake_size_x * shakeSize;
			shakeY =_camera_prefab_rot.eulerAngles.y + Mathf.Sin (Time.time * (_shake_speed_y) * dt % (2f * Mathf.PI)) * _shake_size_y * shakeSize;
			shakeZ = _camera_prefab_rot.eulerAngles.z + Mathf.Sin (Time.time * (_shake_speed_z) * dt % (2f * Mathf.PI)) * _shake_size_z*shakeSize;

			if (_shakeTimer <= 0)
			{
			}
			else
			{
				// The extra shake fades linearly with the time left: a fly shake with 0.2 of 0.4 s
				// left adds half its full amplitude.
				this._shakeTimer -= dt;
				if (_type == 2)
				{
					shakeX += Mathf.Sin (Time.time * (_fly_speed_x) * dt % (2f * Mathf.PI)) * _fly_size_x* (_shakeTimer / _fly_time)*shakeSize;
					shakeY += Mathf.Sin (Time.time * (_fly_speed_y) * dt % (2f * Mathf.PI)) * _fly_size_y* (_shakeTimer / _fly_time)*shakeSize;
					shakeZ += Mathf.Sin (Time.time * (_fly_speed_z) * dt % (2f * Mathf.PI)) * _fly_size_z* (_shakeTimer / _fly_time)*shakeSize;

				}
				else if (_type == 1)
				{
					shakeX += Mathf.Sin (Time.time * (_hit_speed_x) * dt % (2f * Mathf.PI)) * _hit_size_x* (_shakeTimer / _hit_time)*shakeSize;
					shakeY += Mathf.Sin (Time.time * (_hit_speed_y) * dt % (2f * Mathf.PI)) * _hit_size_y* (_shakeTimer / _hit_time)*shakeSize;
					shakeZ += Mathf.Sin (Time.time * (_hit_speed_z) * dt % (2f * Mathf.PI)) * _hit_size_z* (_shakeTimer / _hit_time)*shakeSize;
				}
			}

			// Overwrites the local rotation every tick, so the result is always the prefab tilt
			// plus the current shake.
			_camera.localRotation = Quaternion.Euler(new Vector3(shakeX , shakeY , shakeZ ));
		}


		private void InitFlyShake() {
			isDown = true;
			flyShakeTimer = flyShakeCD;
		}
		private void rotationCamera(float dt) {
			if (isDrift)
			{
				rotationZ = -this.rightTime + this.leftTime*5;
			}
			else
			{
				rotationZ = -this.rightTime + this.leftTime;
			}
			if (isDown) {
				flyShakeTimer -= dt;
				rotationX = Mathf.Lerp (0, shakeScaleX, flyShakeTimer / flyShakeCD) * Mathf.Sin ((flyShakeCD- flyShakeTimer)*80);
				rotationY = Mathf.Lerp (0, shakeScaleY, flyShakeTimer / flyShakeCD) * Mathf.Sin ((flyShakeCD- flyShakeTimer)*60);
				if (flyShakeTimer <= 0) {
					isDown = false;
				}

			} else {
				rotationX = 0;
				rotationY = 0;
			}

			targetLocalRo	= new Vector3(rotationX ,rotationY ,  rotationZ);
			_camera.localRotation = Quaternion.Lerp(_camera.localRotation, Quaternion.Euler(targetLocalRo), dt*5);
			_camera.RotateAround (_camera.position, _camera.forward, rotationY);
		}

		private void flyInit() {
			isFinishMove = false;
			// Airborne arms a 5 s move out; landing arms a 0.2 s move back and starts the fly
			// shake. Both remember the current local offset.
			if (this.isFly) {
				m_fly_timer = flyTimeCD;
				m_fly_start_local = _camera.localPosition;
			}
			else
			{
				InitFlyShake ();
				m_fly_timer = returnTimeCD;
				m_fly_start_local = _camera.localPosition;
			}
		}

		private void moveCamera(float dt) {
			Vector3 targetPos = Vector3.zero;
			if (!isFinishMove)
			{
				m_fly_timer -= dt;
				if (m_fly_timer < 0)
				{
					isFinishMove = true;
				}
			}

			if (isFly)
			{
				targetPos += Vector3.Lerp(m_fly_start_local - _camera_prefab_pos, targetVec - _camera_prefab_pos, 1f - m_fly_timer / flyTimeCD);
			}
			else
			{
				targetPos += Vector3.Lerp(m_fly_start_local - _camera_prefab_pos, Vector3.zero, 1f - m_fly_timer / returnTimeCD);
			}

			_camera.localPosition = Vector3.Lerp(_camera.localPosition,_camera_prefab_pos+targetPos,0.1f);

        }


		public void UpdataCamerData() {
		}

		/// <summary>
		/// 镜头和行进方向镜头切换
		/// </summary>
		public void updateAngleOfView(float dt)
		{
            // During a switch the camera moves from _startPos to _endPos in the car's frame by 1 -
            // _moveTimer / _cd. With _cd 0.7 and 0.35 s left, it is halfway.
            if (!_isFinishMove)
            {
                _scene_camera.transform.position = _target.TransformPoint(Vector3.Lerp(_startPos, _endPos, 1 - _moveTimer / _cd));
                if (_isFirst)
                {
                    _scene_camera.transform.rotation = Quaternion.Lerp(_startRoa, _target.rotation, 1 - _moveTimer / _cd);
                }
                else
                {
                    _scene_camera.transform.localRotation = Quaternion.Lerp(_scene_camera.transform.localRotation, _camera_prefab_rot, 1 - _moveTimer / _cd);
                }
                _moveTimer -= dt;
                if (_moveTimer <= 0)
                {
                    _isFinishMove = true;
                    // The left button reappears only when the switch ends in chase view.
                    if (!_isFirst)
                    {
                        NotificationCenter.getInstance().notify(NotificationId.SHOW_GAME_LEFT_BTN, true);
                    }

                }
            }
            else
            {
                // Reached only in first-person, since fixedUpdate sends settled chase view
                // elsewhere. The camera is pinned to _endPos in the car's frame and takes the
                // car's rotation.
                _scene_camera.transform.position = _target.TransformPoint(_endPos);
                _scene_camera.transform.rotation = _target.rotation;

            }

        }  

	}
}
