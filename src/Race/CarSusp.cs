/*
 * Drives the car body's suspension pose and wheel animation. Each fixedUpate takes yaw from
 * SuspensionY, pitch from SuspensionX and roll from SuspensionZ, adds special-road shake offsets,
 * and then updates CarWheel steering. Yaw goes to the whole body; pitch and roll go only to the
 * part without wheels. Drift and ice-road phases share _isDrift through driftBegin/driftEnd.
 * update(dt) spins the wheels using the speed stored by the last fixedUpate. Every event handler
 * returns false.
 */
using UnityEngine;

namespace Race {
    public class CarSusp : IEvent
    {
        /// <summary>  移动的物体变换  this.transform  </summary>
        protected Transform _moveTrans;
        /// <summary>  悬浮的物体变换  </summary>
        protected Transform _suspTrans_whole;
        protected Transform _suspTrans_except_wheel;

		protected CarWheel _carWheel;

        protected SuspensionX _susX;
        protected SuspensionY _susY;
        protected SuspensionZ _susZ;

        /// <summary>  遇到某几种地形，车体震动  </summary>
        protected SuspSpeicalRoad _speicalRoad;

        /// <summary>  漂移中  </summary>
        protected bool _isDrift;

        /// <summary>
        /// Two pose buffers: the whole body receives only yaw, the wheel-less part only pitch and
        /// roll.
        /// </summary>
        private Vector3 _susEuler_whole = Vector3.zero;
        private Vector3 _susEuler_except_wheel = Vector3.zero;
        private int _curDir;
        private float _curSpeed;
        private float _curDeltaTime;
        /// <summary>
        /// Timing values passed to SuspensionY; replaced by the parameters of drift or ice begin
        /// and end.
        /// </summary>
        private float _driftBackWheelTime = 1.0f;
        private float _exitDriftTime = 1.0f;
        /// <summary>  震动开关  </summary>
        private bool _shake_flag;
        /// <summary>  随机震动  </summary>
        private float _random_shake;
        private float _shake_during;
        
        /// <summary> 过冰面 </summary>
        private bool _isIceRoad;
        private float _enterIceRoadDt;

        public CarSusp(Transform moveTrans, Transform suspTrans, float susHardness, float maxSpeed) {
            _moveTrans = moveTrans;
            // suspTrans must contain "body" and "body/model/Anim/Base"; CarWheel resolves its
            // wheel paths under "body".
            _suspTrans_whole = suspTrans.FindChild("body");
            _suspTrans_except_wheel = suspTrans.FindChild("body/model/Anim/Base");
			_carWheel = new CarWheel(_suspTrans_whole);

			_susX = new SuspensionX(moveTrans, _suspTrans_whole, susHardness, maxSpeed);
			_susY = new SuspensionY(moveTrans, _suspTrans_whole, susHardness);
            _susZ = new SuspensionZ(moveTrans, _suspTrans_except_wheel, susHardness);
            _speicalRoad = new SuspSpeicalRoad();
        }
        /// <summary>
        /// Only the X and Z suspensions take the new hardness; Y keeps its constructor value.
        /// </summary>
        public void updateSuspParam(float param) {
            _susX.updateSusParam(param);
            _susZ.updateSusParam(param);
        }
        public void update(float dt) {
            // Uses the speed saved by the last fixedUpate, so before the first one it is 0.
            _carWheel.rollWheel(_curSpeed, dt);
        }
        public virtual void fixedUpate(int dir, float speed, float deltaTime) {
            // On ice, _curDir stays at the -1 set by iceRoadBegin, so steering input does not
            // affect yaw; roll still uses the raw dir.
            if (!_isIceRoad) {
                _curDir = dir;
            } else {
                updateIceRoad(deltaTime);
            }
            _curSpeed = speed;
            _curDeltaTime = deltaTime;
            _susEuler_whole.y = _susY.updateY(_curDir, speed, _isDrift, _exitDriftTime, _driftBackWheelTime, deltaTime);
            float x = _susX.updateX(speed, deltaTime);
            float z = _susZ.updateZ(dir, deltaTime);
            float extraX = 0;
            float extraZ = 0;
			// Special-road offsets are added on top of pitch and roll, with shaking controlled by
			// _shake_flag.
			_speicalRoad.onSpeicalRoad(ref extraX, ref extraZ, _shake_flag, speed, deltaTime);
			_susEuler_except_wheel.x = x + extraX;
			_susEuler_except_wheel.z = z + extraZ;
			_suspTrans_whole.localEulerAngles = _susEuler_whole;
			_suspTrans_except_wheel.localEulerAngles = _susEuler_except_wheel;
            // During a drift the wheels take the negated body yaw computed above.
            _carWheel.wheelUpdate(dir, speed, _isDrift, _susEuler_whole.y, deltaTime);
        }
        /// <summary> 漂移或冰面过程开始 </summary>
        protected void driftBegin(float driftBackWheelTime) {
            _isDrift = true;
            _driftBackWheelTime = driftBackWheelTime;
        }
        /// <summary> 漂移或冰面过程结束 </summary>
        protected void driftEnd(float exitDriftTime) {
            _isDrift = false;
            _exitDriftTime = exitDriftTime;
            //更新车体
            fixedUpate(_curDir, _curSpeed, _curDeltaTime);
        }
        public void iceRoadBegin(float driftBackWheelTime) {
            _curDir = -1;
            _isIceRoad = true;
            _enterIceRoadDt = 0;
            driftBegin(driftBackWheelTime);
        }
        public void iceRoadEnd(float exitDriftTime) {
            _isIceRoad = false;
            _enterIceRoadDt = 0;
            driftEnd(exitDriftTime);
        }
        public void updateIceRoad(float dt) {
            _enterIceRoadDt += dt;
            // The ice-road timer wraps to 0 every time it passes 0.2 s.
            if (_enterIceRoadDt > 0.2f) {
                _enterIceRoadDt = 0;
            }
        }

        #region 消息响应
        public virtual bool onStart(int eventId, int param) {
            return false;
        }
        public virtual bool onStart(int eventId, float param) {
            switch (eventId) {
                case Event.DRIFT: //漂移
                    driftBegin(param);
                    break;
            }
            return false;
        }
        public virtual bool onStart(int eventId, Collision param) {
            switch (eventId) {
				case Event.CAR_COLLISION_DETECT: //碰撞检测
                    _susX.onStart(eventId, param);
                    break;
            }
            return false;
        }
        public virtual bool onStart(int eventId, Collider param) {
            return false;
        }
        public virtual bool onStart(int eventId) {
            switch (eventId) {
                case Event.SHAKE:
					_shake_flag = true; break;
				case Event.DEMAGE:
				case Event.SPEED_UP:
                case Event.NOSBAR:
                case Event.DEAD:
                    _susX.onStart(eventId);
                    break;
            }
            return false;
        }
        public virtual bool onExit(int eventId, Collider param) {
            return false;
        }
        public virtual bool onExit(int eventId) {
            return false;
        }
        public virtual bool onExit(int eventId, int param) {
            return false;
        }
        public virtual bool onExit(int eventId, float param) {
            switch (eventId) {
                case Event.DRIFT: //漂移
                    driftEnd(param);
                    // Ending a drift also turns off any shake started by driftLoop.
                    _shake_flag = false;
                    break;
            }
            return false;
        }
        public virtual bool onExit(int eventId, Collision param) {
            return false;
        }
        public void setShake(bool shake) {
            _shake_flag = shake;
        }        
        public virtual bool onEvent(int eventId, Collision param) {
            return false;
        }

        #endregion
    }
}
