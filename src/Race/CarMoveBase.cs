/*
 * Holds the movement state that car movers share: speed, acceleration, turn radius, nitro charge
 * and per-source speed bonuses, along with tuning values read from the car's CarInfo in the
 * constructor and again in updateParam. fixedUpate is the per-step entry point. For the player car
 * it first applies any live tuning overrides from the notification center. Then, unless the mover
 * is paused, it calls the subclass's moveForward, updateDirection and updateBlueFire in that
 * order. Subclasses supply the actual motion, drift and nitro rules. This class adds the speed,
 * direction, road-rate and nitro accessors, and an auto-steer helper that blends the body's
 * heading toward the track direction.
 */
using UnityEngine;


namespace Race
{
	public abstract class CarMoveBase
	{
        /// <summary>
        /// The parent of _static; position and rotation changes in the movers are applied to this
        /// transform.
        /// </summary>
        protected Transform _body;
        protected Transform _static;
        /// <summary>
        /// Heading of travel without external force; CarMoveNormal sets it to the body's forward on
        /// every grounded step.
        /// </summary>
        protected Vector3 _speed_dir;
        protected float _cur_speed;
        protected float _cur_acc;
        protected float _max_turn_time;
        protected float _turn_radio;
        protected float _drift_radio;
        protected int _nos_num;
        protected bool _isNOS;
        protected float _slope_rate;
        /// <summary>
        /// Running total of the entries in _speed_types, used as the factor (1 + _speed_addition)
        /// on the speed cap.
        /// </summary>
        protected float _speed_addition;
        protected float _acc_addition;
        protected int _move_dir;
        protected bool _move_pause;
        protected WP _wp_cache;
        protected Vector3 _gravityCache;
        protected CharacterController _moveCtrl;
        protected CarBase _car;
        protected float _maxSpeedDebug;
        protected float _maxAccDebug;
        protected float _max_speed = 40.0f;
        protected float _max_acc = 40.0f;
        protected float _acc_rate = 1.0f;
        protected float _min_radius = 1.0f;
        protected float _nos = 1f;
        protected float _max_nos = 100f;
        protected int _nos_bar_max_num = 1;
        protected float _max_speed_rate = 1;
        protected float _max_acc_rate = 1;
        protected float _min_radius_rate = 1;
        protected float _max_turn_time_rate = 1;
        /// <summary>
        /// Indexed by (int)SpeedType, so every SpeedType value must be below 10.
        /// </summary>
        protected float[] _speed_types = new float[10];
        protected float[] _acc_types = new float[10];
        protected float _radius = 200;     //当前转弯的半径
        /// <summary>
        /// Accumulated push that CarMoveNormal adds to each step's displacement and then multiplies
        /// by _collisionStrengthAttenuation.
        /// </summary>
        protected Vector3 _ext_force = Vector3.zero;
        /// <summary>
        /// Public tuning values read by the radius and turn-slowdown formulas in CarMoveNormal;
        /// names do not give the values, e.g. _const120 holds 110.
        /// </summary>
        public float _const120 = 110;
        public float _const0005 = 0.0025f;
        public float _const01 = 0.08f;
        public float _const150 = 140;
        public float _const0002 = 0.0022f;
        public float _const100 = 100;
        public float _collisionStrength = 2f;
        public float _collisionStrengthAttenuation = 0.8f;
        public float _const150Old = 40f;
        /// <summary>
        /// Scales the forward part of a turning step; moveForward sets it to 1 on any step where no
        /// drift is active.
        /// </summary>
        public float _dirRadio = 0.9f;
        /// <summary>
        /// This pair is passed to CarInfo.maxTurnTime and minTurnRadius on every call in these
        /// files.
        /// </summary>
        public float _constOpa6 = 3.5f;
        public float _constOpa1600 = 3050f;
        public float _const3 = 2f;
        public float _const2 = 5f;

		/// <summary>
		/// static_part must have a parent, which becomes _body and receives a new
		/// CharacterController each time a mover is constructed.
		/// </summary>
		public CarMoveBase( Transform  static_part, CarBase car)
		{
			_car = car;
            _static = static_part;//真正做运动的物体旋转与变换
			_body = _static.parent;
            _moveCtrl = _body.gameObject.AddComponent<CharacterController>();
            _moveCtrl.radius = 1.0f;
            _moveCtrl.height = 0.0f;
            _moveCtrl.skinWidth = 0.0f;
            _speed_dir = _body.forward;
            CarInfo info = car.getCarInfo();
            _max_speed = info._maxSpeed;
            _max_acc = info._maxAcc;
            _maxSpeedDebug = info._maxSpeedDebug;
            _maxAccDebug = info._maxAccDebug;
            // _cur_speed is still zero here, so turn time and minimum radius are the standstill
            // values; updateParam recomputes them with the current speed.
            _max_turn_time = info.maxTurnTime(_cur_speed, _constOpa6, _constOpa1600);
            _min_radius = info.minTurnRadius(_cur_speed, _constOpa6, _constOpa1600);
            _acc_rate = info._accRatio;
            _turn_radio = info._turnRatio;
            _drift_radio = info._driftRatio;
		}

        //当前落在哪个地形
        public int _currentRoadLayer
        {
            get;
            protected set;
        }

        //当前停车状态
        public bool _stall 
        {
            get;
            protected set;
        }

        public bool _isBlueFire
        {
            get;//蓝火
            set;
        }
        /// <summary>
        /// Set to 2 when nitro runs out and counted down to 0 by updateBlueFire.
        /// </summary>
        public float _nosEndTimer;

        protected abstract void moveForward(float dt);

        public abstract void move(Vector3 ds, float dt);

        protected abstract void updateDirection(float dt);

        protected abstract void updateBlueFire(float dt);

        public abstract void startDrift();

        public abstract float stopDrift();

        public virtual void init()
		{
		}

        /// <summary>
        /// Only the sign of move_dir is used downstream: it picks the side of the turning circle,
        /// and 0 means straight.
        /// </summary>
        public virtual void turn(int move_dir)
		{
            _move_dir = move_dir;
		}

        public virtual void fixedUpate(float dt)
		{
            if (_car.isPlayer())
            {
                updateCarEquation();            //更新方程式
                updateRaceConfig(dt);
            }

			// Tuning overrides above still run while paused; only the movement steps are skipped.
			if (_move_pause) return;
			// moveForward runs first because it caches the waypoint and gravity that
			// updateDirection reads in the same step.
			moveForward(dt);
			updateDirection(dt);
            updateBlueFire(dt);
		}

        public void updateRaceConfig(float dt)
        {
            // Overwrites the five tuning values only when the message comes back as TestData;
            // otherwise the current values stay.
            TestData data = NotificationCenter.getInstance().recvMessage(401) as TestData;
            if (data != null)
            {
                _max_speed = data._maxSpeed;
                _max_acc = data._maxAcc;
                _acc_rate = data._accRatio;
                _turn_radio = data._turnRatio;
                _drift_radio = data._driftRatio;
            }
        }

        public void updateCarEquation ()
        {
        }

        /// <summary>
        /// 获取当前速度
        /// </summary>
		public virtual float getSpeed()
		{
			return _cur_speed;
		}

        /// <summary>
        /// 设置当前速度
        /// </summary>
		public virtual void setSpeed(float speed)
		{
            _cur_speed = speed;
		}

        /// <summary>
        /// 获取当前速度 km/h
        /// </summary>
        public virtual float getFactionSpeed()
        {
            // Treats _cur_speed as metres per second: 20 becomes 72.
            return _cur_speed * 3.6f;
        }

        /// <summary>
        /// 获取当前速度方向
        /// </summary>
		public virtual Vector3 getTargetSpeedDir()
		{
            return _speed_dir;
		}

        /// <summary>
        /// 获取当前速度方向
        /// </summary>
        public virtual Vector3 getSpeedDir()
        {
            // Blends the heading with the external push, e.g. heading (0,0,1) at speed 10 plus
            // push (5,0,0) gives (5,0,10), which normalizes to about (0.447,0,0.894).
            return (_speed_dir * _cur_speed + _ext_force).normalized;
        }

        /// <summary>
        /// 获取当前的重力
        /// </summary>
        /// <returns></returns>
        public virtual Vector3 getGravity()
        {
            return _gravityCache;
        }

        /// <summary>
        /// 加速改变速度
        /// </summary>
		public virtual void addExtSpeed(Vector3 speed)
		{
			// Pushes are ignored while paused or when speed is at or below 0.01.
			if (_move_pause || _cur_speed <= 0.01f) return;

            if (speed != Vector3.zero)
            {
                // Subtracts the part of the push along the gravity axis, so the push stays in the
                // road plane.
                if(_gravityCache != Vector3.zero)
                    speed -= Vector3.Project(speed, _gravityCache * -1);
            }

            // Only the player accumulates the push; for other cars the call has no effect.
            if (_car.isPlayer())
                _ext_force += speed;
        }

        /// <summary>
        /// 立即设置速度
        /// </summary>
		public virtual void addSpeedImmediate(float speed)
		{
            _cur_speed += speed;
            // The floor of 1 means speed never drops below 1 through this call: 30 plus -30 gives
            // 0, which becomes 1.
            _cur_speed = Mathf.Max(_cur_speed,1f);
		}

        /// <summary>
        /// 改变位置
        /// </summary>
		public virtual void resetPosition(Vector3 pos, Vector3 forward)
		{
			_body.position = pos;
            _body.forward = forward;
            // Because of that floor, a reset leaves the car at speed 1, not 0.
            addSpeedImmediate(-getSpeed());
		}

		public virtual void pause()
		{
			_move_pause = true;
		}

		public virtual void resume()
		{
			_move_pause = false;
		}

        /// <summary>
        /// Pauses and zeroes speed; calling resume afterwards restarts motion from zero speed.
        /// </summary>
        public virtual void stop()
        {
            this.pause();
            _cur_speed = 0;
        }

        public virtual void setStall(bool enable)
        {
            _stall = enable;
        }

        /// <summary>
        /// Replaces the bonus stored for one source and moves the total by the difference. For
        /// example, setting a type to 0.2 and then 0.5 changes the total by +0.2 and then +0.3.
        /// Setting 0 removes that source.
        /// </summary>
        public virtual float setSpeedAddition(SpeedType type, float speed)
		{
            int index = (int)type;
            float del = speed - _speed_types[index];
            _speed_types[index] = speed;

            _speed_addition += del;
            return _speed_addition;
		}

        public virtual float setAccAddition(SpeedType type, float speed)
		{
            int index = (int)type;
            float del = speed - _acc_types[index];
            _acc_types[index] = speed;

            _acc_addition += del;
            return _acc_addition;
		}

        public float getSpeedAddition(SpeedType type)
        {
            return _speed_types[(int)type];
        }

        /// <summary>
        /// The four arguments map, in order, to the speed cap, acceleration cap, minimum radius and
        /// turn time rates.
        /// </summary>
        public void setRoadTypeSpeed(float v, float a, float r, float t)
		{
			setMaxSpeedRate(v);
			setMaxAccRate(a);
			setMinRadiusRate(r);
			setMaxTurnTimeRate(t);
		}

		public void setMaxSpeedRate(float v)
		{
            _max_speed_rate = v;
		}

		public float getMaxSpeedRate()
		{
			return _max_speed_rate;
		}

        public float getSlope_rate()
        {
            return _slope_rate;
        }

        public void setSlopeRate(float slope)
        {
            // The slope is taken in degrees and divided by 8 before the sine. For example, 16
            // degrees gives sin(2°) ≈ 0.035, which trims both caps by about 3.5%.
            _slope_rate = Mathf.Sin(Mathf.Deg2Rad * slope / 8f);
        }

        public void setMaxAccRate(float v)
		{
            _max_acc_rate = v;
        }

		public float getMaxAccRate()
		{
			return _max_acc_rate;
		}

		public void setMinRadiusRate(float v)
		{
			_min_radius_rate = v;
		}

		public float getMinRadiusRate()
		{
			return _min_radius_rate;
		}

		public void setMaxTurnTimeRate(float v)
		{
			_max_turn_time_rate = v;
		}

		public float getMaxTurnTimeRate()
		{
			return _max_turn_time_rate;
		}

        /// <summary>
        /// 获取现在的nos
        /// </summary>
        /// <returns></returns>
        public float getCurrentNosRate()
        {
            // Fraction of the maximum: 50 of 100 gives 0.5.
            return _nos / _max_nos;
        }

        public float getCurrentNosLevel()
        {
            return _nos_num;
        }

		public bool isNos()
		{
			return _isNOS;
		}

		public void setIsNos(bool isEfect)
		{
			_isNOS = isEfect;
		}

        public bool isCanUseNOS()
        {
            // Nitro becomes usable once the charge reaches a tenth of the maximum, which is 10
            // with the default 100.
            if (_nos >= _max_nos * 0.1)
            {
                return true;
            }
            return false;
        }

        public virtual void useNos() { }

        public virtual void driftNos(bool isDriftNos) { }

        public virtual bool isMaxNos() { return false; }

        public virtual void destroy()
		{
		}

        /// <summary>
        /// Repeats the constructor's CarInfo reads, but uses the current speed for turn time and
        /// minimum radius.
        /// </summary>
        public void updateParam()
        {
            CarInfo info = _car.getCarInfo();
            _max_speed = info._maxSpeed;
            _max_acc = info._maxAcc;
            _max_turn_time = _car.getCarInfo().maxTurnTime(_cur_speed, _constOpa6, _constOpa1600);
            _min_radius = _car.getCarInfo().minTurnRadius(_cur_speed, _constOpa6, _constOpa1600);
            _acc_rate = info._accRatio;
            _turn_radio = info._turnRatio;
            _drift_radio = info._driftRatio;
        }

        /// <summary>
        /// Returns an unnormalized heading blended from the body's forward toward the track
        /// direction. The blend factor is 1 - dot(forward, target), clamped to 0..1, times 0.95,
        /// plus a base. For example, when aligned and central, the factor is 0 + 0.8 = 0.8. When
        /// perpendicular, it is 0.95 + 0.8 = 1.75, and LerpUnclamped then overshoots past the
        /// target.
        /// </summary>
        public virtual Vector3 autoDrive(float dt)
		{
            Vector3 target = Vector3.zero;

            float f = 0.8f;

            Vector3 v = Vector3.zero;

            // When the target's offset from the left is under 3, the target is nudged by
            // body.right * 0.1 and the base blend drops to 0.1; the right-side case nudges the
            // other way.
            if (_car._track.getOffsetByLeft(_car.getTarget().position) < 3)
            {
                f = 0.1f;
                v = _body.right * 0.1f;
            }
            else if (_car._track.getOffsetByRight(_car.getTarget().position) < 3)
            {
                f = 0.1f;
                v = _body.right * -0.1f;
            }

            float factor = 1 - Vector3.Dot(_body.forward, _car._track.getForwardDir() + v);
            target = _car._track.getForwardDir() + v;
            factor = Mathf.Clamp(factor, 0, 1) * 0.95f + f;

            Vector3 forward = Vector3.LerpUnclamped(_body.forward, target, factor);

            return forward;
		}
	}
}
