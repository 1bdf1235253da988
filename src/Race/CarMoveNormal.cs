/*
 * Implements grounded and airborne car motion through a CharacterController. Each step,
 * moveForward derives the speed and acceleration caps from base values, road rates, slope and
 * bonuses. It then advances the speed and turns the body along a circle whose radius radiusUpdate
 * shrinks the longer a direction is held. Falling and external-force displacement are added before
 * the controller moves. updateDirection then casts down to the road, snaps the body onto it,
 * decides whether the car is airborne, and realigns the body and visual part to the surface normal
 * or to gravity. Starting and stopping a drift switches the radius rules and feeds the nitro
 * charge, which useNos drains.
 */
using UnityEngine;

namespace Race
{
    public class CarMoveNormal : CarMoveBase
    {
        /// <summary>
        /// Fall velocity accumulated while airborne; cleared on every grounded step and on
        /// take-off.
        /// </summary>
        protected Vector3 _gravitySpeed = Vector3.zero;
        /// <summary>
        /// Multiplier on gravity while airborne; a jump board sets it to its own rate, and it
        /// returns to 1 on landing.
        /// </summary>
        private float _gravityRate = 1f;
        protected float _block = 0.5f;
        /// <summary>
        /// Previous step's steering, compared with _move_dir to tell whether a turn is still being
        /// held.
        /// </summary>
        protected float _last_move_dir;
        /// <summary>
        /// Fraction removed from the speed cap while steering; radiusUpdate recomputes it each
        /// step.
        /// </summary>
        protected float _turn_speed_radio;
        protected float _turn_speed_reduce_rate;
        protected float _drift_speed_reduce_rate;
        /// <summary>
        /// When hasBuff reports this mask, moveForward divides the road and slope factors back out
        /// of the caps, and radiusUpdate skips the road turn rates.
        /// </summary>
        protected uint _void_speed_mask;
        /// <summary>
        /// 1 while airborne, 0 on the road; only updateDirection changes it.
        /// </summary>
        protected int _fly_flag = 0;
        protected float _drift_length = 0;
        /// <summary>
        /// Last non-zero steering, so a drift keeps turning after the input is released.
        /// </summary>
        protected int _dir_cache;

        public CarMoveNormal(Transform o, CarBase car)
            : base(o, car)
        {
            _void_speed_mask = BuffBase.GetMask(BuffBase.BUFF_ADDSPEED) | BuffBase.GetMask(10) | BuffBase.GetMask(BuffBase.BUFF_ACCLV1) | BuffBase.GetMask(BuffBase.BUFF_NOSADDSPEED);
        }

        protected override void moveForward(float dt)
        {
            Vector3 detMove = Vector3.zero;
            // Floored at 1 so later divisions by the cap stay finite, e.g. 40 * 1 * (1 - 0) * (1 +
            // 0.5) = 60.
            float maxSpeed = Mathf.Max(_max_speed * _max_speed_rate * (1 - _slope_rate) * (1 + _speed_addition), 1f);
            float maxAcc = _max_acc * _max_acc_rate * (1 - _slope_rate) * (1 + _acc_addition);
            _wp_cache = _car.getCurrentWP();
            _gravityCache = _wp_cache.getGravity();       // 等效重力加速度

            if (_car.hasBuff(_void_speed_mask))
            {
                // With _max_speed 40 and road rate 0.5, the cap is 20; dividing by 0.5 * 1 * (1 +
                // 0) restores 40, so these buffs ignore slowing road rates.
                maxSpeed /= _max_speed_rate * (1 - _slope_rate) * (1 + _maxSpeedDebug);
                maxAcc /= _max_acc_rate * (1 - _slope_rate) * (1 + _maxAccDebug);
            }
            
            maxSpeed *= 1 - _turn_speed_radio;

            maxSpeed = Mathf.Max(maxSpeed, 1f);
            // A stall forces the cap to 0, which sends the next branch into deceleration.
            if (_stall) maxSpeed = 0f;
            if (_cur_speed > maxSpeed || maxSpeed <= 0f)
            {
                // Above the cap, speed decays at 0.4 of itself per second: at 50 this gives -20.
                _cur_acc = -0.4f * _cur_speed; //冲高时的处理
            }
            else
            {
                // Acceleration falls as speed nears the cap. At 20 of 40 with _acc_rate 1 it is
                // half of maxAcc; a larger _acc_rate keeps it high for longer.
                _cur_acc = (1 - Mathf.Pow(_cur_speed / maxSpeed, _acc_rate)) * maxAcc;
            }

            // While airborne, speed and heading are left unchanged.
            if (_fly_flag == 0)
            {
                _cur_speed += _cur_acc * dt;
                _speed_dir = _body.forward;
                if (_car.isPlayer())
                {
                    var c = (_car as CarPlayer);
                    c.getStatistics().addValue(StageConstant.ConditionType.MAX_SPEED, _cur_speed);
                }
            }

            var det_s = _cur_speed * dt;

            radiusUpdate(dt);
            if (_stall) _move_dir = 0;
            if (_move_dir != 0 || (_dir_cache != 0 && _begin_drift)) 
            {
                float rotation = 0;
                int move_dir = _move_dir != 0 ? _move_dir : _dir_cache;
				// Arc angle in radians is distance over radius: 1 unit at radius 100 turns 0.01
				// rad.
				rotation = (det_s / _radius);

				Vector3 center_pos = _body.position;
				// Centre of the turning circle, one radius to the right or left of the body.
				Vector3 target = _body.right * _radius * move_dir + center_pos;

                var forward = _body.forward;
                if (!_begin_drift) _dirRadio = 1f;

				// For a quarter turn or more in one step the tangent would blow up, so a fixed
				// offset of one radius forward from the centre is used instead.
				if (rotation >= Mathf.PI / 2f)
				{
					detMove = (target + forward.normalized * _dirRadio * _radius - center_pos);
				}
				else
				{
					// Steps tan(angle) * radius ahead, then pulls that point back onto the circle,
					// so the displacement is the chord of the arc.
					Vector3 linear_forward = Mathf.Tan(rotation) * _radius * forward.normalized * _dirRadio + center_pos;
					Vector3 forward_target = (linear_forward - target).normalized * _radius + target;
					detMove = (forward_target - center_pos);
				}

				// Adds extra yaw at low speed: 60 degrees per second at speed 0, fading to none at
				// speed 45 and above.
				float r = rotation * Mathf.Rad2Deg + (1 - Mathf.Min(1, _cur_speed / 45f)) * 60 * dt;
                if (_fly_flag > 0) r *= 0.2f;
                Quaternion quaternion = Quaternion.AngleAxis(r * move_dir, _body.up);	// 绕body的up轴旋转
				_body.rotation = quaternion * _body.rotation;
			}
            else
            {
                detMove = det_s * _speed_dir;
            }

            if(_begin_drift)
            {
                _drift_length += det_s;
                if (_car.getStatistics() != null)
                    _car.getStatistics().runtimeDriftDis(det_s);
            }

            if (_fly_flag > 0)
            {
                // Velocity grows by gravity * 9.8 * dt, and displacement is v * dt + 4.9 * g *
                // dt², the constant-acceleration step.
                Vector3 gravitySpeed = _gravityCache * _gravityRate;
                _gravitySpeed += gravitySpeed * 9.8f * dt;
                Vector3 det = _gravitySpeed * dt + 4.9f * gravitySpeed * dt * dt;
                detMove += det;
            }

            detMove += _ext_force * dt;
			// With the default 0.8, a push loses a fifth of its strength every step.
			_ext_force *= _collisionStrengthAttenuation;

            move(detMove, dt);

            //加Nos
            if (_car._race._raceData._raceType != StageConstant.CompetitionType.ITEM)
            {
                addNos(_cur_speed, dt);
            }
            
            this._last_move_dir = _move_dir;
        }

        /// <summary>
        /// Radius is max(min, C - (C - min) * (t / T)^k), with C = _const100, T the turn time and k
        /// the turn ratio. For example, with min 20, T 2, k 1 and t 1, the radius is 100 - 80 * 0.5
        /// = 60, reaching min at t = T.
        /// </summary>
        protected virtual void radiusUpdate(float dt)
        {
            float max_turn_time = _car.getCarInfo().maxTurnTime(_cur_speed, _constOpa6, _constOpa1600);
            float min_radius = _car.getCarInfo().minTurnRadius(_cur_speed, _constOpa6, _constOpa1600);

            float driftRatio = _drift_radio;
            float turnRatio = _turn_radio;
            if (_car.hasBuff(BuffBase.GetMask(BuffBase.BUFF_ICE_ROAD)))
            {
                var b = _car.findBuff(BuffBase.BUFF_ICE_ROAD) as BuffIceRoad;
                driftRatio *= b._driftRate;
            }
            if (!_car.hasBuff(_void_speed_mask))
            {
                max_turn_time *= _max_turn_time_rate;
                min_radius *= _min_radius_rate;
            }

            if (_move_dir != 0)
            {
                _dir_cache = _move_dir;
            }

            if (_last_move_dir == _move_dir && _last_move_dir != 0)
            {
                // While drifting, hold time advances at driftRatio times real time, so the radius
                // shrinks faster or slower.
                _t += _begin_drift ? dt * driftRatio : dt;
            }
            else
            {
                // Any change of steering restarts the shrink from the starting radius.
                this._t = 0;
                this._radius = _const100;
            }

            if (_begin_drift)
            {
                if (_car._isDirt)
                {
                    _block -= dt;
                    // On dirt the progress is multiplied by _const3, reaching the minimum sooner;
                    // on other roads below it is divided, reaching it later.
                    _radius = Mathf.Max(min_radius, _const100 - (_const100 - min_radius) / (Mathf.Pow(max_turn_time, turnRatio)) * Mathf.Pow(_t, turnRatio) * _const3);
                }
                else
                {
                    _radius = Mathf.Max(min_radius, _const100 - (_const100 - min_radius) / (Mathf.Pow(max_turn_time, turnRatio)) * Mathf.Pow(_t, turnRatio) / _const3);
                }
                // At radius 100 this is 0.1 + 40 * 0.0022 = 0.188 of the cap removed.
                _turn_speed_radio = 0.1f + (_const150 - _radius)*_const0002;    //这种情况下会重新计算一个减速比
            }
            else
            {
                _block = max_turn_time*0.5f / driftRatio;
                _radius = Mathf.Max(min_radius, _const100 - (_const100 - min_radius) / (Mathf.Pow(max_turn_time, turnRatio)) * Mathf.Pow(_t, turnRatio));

                // At radius 60 this is 50 * 0.0025 = 0.125; a radius above 110 makes it negative,
                // raising the cap.
                _turn_speed_radio = (_const120 - _radius)*_const0005;
            }
            if (_move_dir == 0)
                _turn_speed_radio = 0;
        }

        /// <summary>
        /// CharacterController.Move applies the displacement with collision, so the car can end
        /// short of ds.
        /// </summary>
        public override void move(Vector3 ds, float dt)
        {
            _moveCtrl.Move(ds);
        }

        protected override void updateDirection(float dt)
        {
			Vector3 up;
            Vector3 forward;
            Vector3 speedDir;
            Vector3 gravity = _gravityCache * -1;
            forward = _body.forward;
            if (_car._isAutoDrive && !_car._isAutoDriveNearWall)
            {
                forward = autoDrive(dt);
            }
            speedDir = forward;
            Vector3 position = _body.position;

            Vector3 p = position;
            int flyFlag = 0; 
            bool fly = false;
            RaycastHit hit;
            var b = true;
            // A miss while grounded teleports the car to the current waypoint and ends the step; a
            // miss while airborne reuses the last road hit.
            if (!CarHelper.rayCastRoad(p, out hit, _gravityCache, !(_fly_flag == 0), _car._isReverse))    //射线检测
            {
				bool info = _fly_flag == 0;
                
                if (info)
                {
                    this._body.position = _car.getWpTrack().getCurWP()._position;
                    this._body.forward = _car.getWpTrack().getCurWP()._forward;
                    return;
                }
                else
                {
                    fly = true;
                    b = false;
                }
            }
            if (!b)
            {
                hit = _hitRoadCache;
            }
            else
                _hitRoadCache = hit;

            _currentRoadLayer = hit.collider.gameObject.layer;
            var isJumpBoard = _car.hasBuff(BuffBase.GetMask(BuffBase.BUFF_JUMP_BOARD));
            var board = _car.findBuff(BuffBase.BUFF_JUMP_BOARD) as BuffJumpBoard;

            Vector3 v3 = hit.point - p;
            // The hit offset is projected on gravity and clamped to [-1, 1], so a single step's
            // snap is at most one unit along gravity.
            float dot = Mathf.Clamp(Vector3.Dot(v3, _gravityCache), -1f, 1f);
            v3 = dot * _gravityCache;
           
            // The car goes airborne when the road lies at least 0.4 below along gravity, outside
            // cling ways, jump boards and reverse driving.
            if (dot > 0 && v3.magnitude >= 0.4f && !_wp_cache.clingWay() && !isJumpBoard && !_car._isCollJumpBoard && !_car._isReverse)
            {
                flyFlag = 1;
            }
            else if(isJumpBoard && !_car._isReverse)
            {
                _car._isCollJumpBoard = false;
                flyFlag = 1;
                // On a jump board the car lands once it is within 0.4 of the road, or below when
                // the ray missed.
                if(v3.magnitude < 0.4f)
                {
                    flyFlag = 0;
                    gravity = _hitRoadCache.normal;
                    p = p + v3;
                    _gravitySpeed = Vector3.zero;
                    _gravityRate = 1f;
                }
                else
                {
                    _gravityRate = board._gravityRate;
                }
                if (fly)
                {
                    flyFlag = 0;
                    gravity = _hitRoadCache.normal;
                    p = p + v3;
                    _gravitySpeed = Vector3.zero;
                    _gravityRate = 1f;
                }
            }
            else if(_car._isCollJumpBoard || _car._isReverse)
            {
                gravity = _hitRoadCache.normal;
                p = p + v3;
                _gravitySpeed = Vector3.zero;
                _gravityRate = 1f;
                flyFlag = 0;
            }
            else
            {
                gravity = _hitRoadCache.normal;
                p = p + v3;
                _gravitySpeed = Vector3.zero;
                _gravityRate = 1f;
                flyFlag = 0;
            }

            // Only a change of state notifies the car, and landing also disables the jump board
            // buff.
            if (_fly_flag != flyFlag)
            {
                _fly_flag = flyFlag;
                if (_fly_flag == 1)
                {
                    _gravitySpeed = Vector3.zero;
                    _car.onStart(10);
                }
                else
                {
                    _car.onExit(10);
                    if (null != board)
                    {
                        board.disable();
                    }
                }
            }

            position = p;

            if (_fly_flag == 0)
            {
                // A blend of 1.0 takes the surface normal at once, while _tmp_last_up follows it
                // by a tenth per step for the visual part.
                up = Vector3.Lerp(_lastUp, gravity, 1.0f);
                _tmp_last_up = Vector3.Lerp(_tmp_last_up, gravity, 0.1f).normalized;
                // Projects the heading into the surface plane so the body stays parallel to the
                // road.
                forward = forward - Vector3.Project(forward, up);
                forward = forward.normalized;
                speedDir = speedDir.normalized - Vector3.Project(speedDir.normalized, _tmp_last_up.normalized);
                speedDir = speedDir.normalized;
            }
            else
            {
				var flyGravity = _gravityCache * -1;
				// In the air, the body's up eases 30% per step toward the inverse of gravity.
				up = Vector3.Lerp(_lastUp, flyGravity, 0.3f);
				_tmp_last_up = Vector3.Lerp(_tmp_last_up, flyGravity, dt*5);
                // The visual part points along the combined flight velocity.
                speedDir = (forward * _cur_speed + _gravitySpeed).normalized;
            }
            _body.position = position;

            _body.LookAt(forward + position, up);
            // The body faces its heading, while the visual part faces speedDir, so the two can
            // differ.
            if (_static != null)
                _static.transform.LookAt(position + speedDir, up);

            _lastUp = up;
            _lastForward = forward;
        }

        private Vector3 _lastUp;
        private Vector3 _tmp_last_up;
        private Vector3 _lastForward;

        public override void startDrift()
        {
            _begin_drift = true;
            _drift_length = 0;
        }

        /// <summary>
        /// Returns the distance covered since startDrift and sets the radius back to 100.
        /// </summary>
        public override float stopDrift()
        {
            _begin_drift = false;
            this._radius = 100f;
            return _drift_length;
        }

        public override bool isMaxNos()
        {
            return _nos >= 100f;
        }

        /// <summary>
        /// Drifting adds speed * 0.25 * dt, e.g. 40 * 0.25 * 0.02 = 0.2 per step, doubled with blue
        /// fire. Every call adds 0.083 while below the maximum; the checks come before the adds, so
        /// the charge can pass the maximum slightly.
        /// </summary>
        private void addNos(float s, float dt)
        {
            if (_begin_drift && _radius != 0 && _nos < _max_nos)
            {
                _nos += s * 0.25f * dt * (_isBlueFire ? 2 : 1);
            }

            if (_nos < _max_nos)
                _nos += 0.083f;
        }

        /// <summary>
        /// Each call drains 1 / _nosDuringRatio. At zero it removes the nitro buff, clears the flag
        /// and starts the 2-second end timer.
        /// </summary>
        public override void useNos()
        {
            base.useNos();
            if (_nos > 0)
                _nos -= 1 / _car.getCarInfo()._nosDuringRatio;
            if (_nos <= 0)
            {
                _nos = 0;
                _car.removeNosBuff();
                setIsNos(false);
                _nosEndTimer = 2f;
            }
        }
        /// <summary>
        /// Counts the end timer down and holds it at 0.
        /// </summary>
        protected override void updateBlueFire(float dt)
        {
            if (_nosEndTimer > 0)
            {
                _nosEndTimer -= dt;
            }
            if (_nosEndTimer <= 0)
            {
                _nosEndTimer = 0;
            }
        }
        public override void driftNos(bool isDriftNos)
        {
            base.driftNos(isDriftNos);
            _isDriftNos = isDriftNos;
        }

        #region private
        private RaycastHit _hitRoadCache;
        protected bool _begin_drift;
        protected float _t;
        private bool _isDriftNos;
        #endregion
    }
}
