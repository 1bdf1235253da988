/*
 * Produces X-axis (pitch) offsets for the car body. SuspSpeicalRoad rolls a random wobble that
 * rises to a goal offset and falls back over a travelled distance. SuspensionX turns collision and
 * boost events from its IEvent handlers into timed angle curves. The handlers choose the state and
 * capture the starting angle; updateX advances the timers each frame and keeps the result as the
 * next starting point.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 感觉扎出去比较远.
    /// </summary>
    public class SuspSpeicalRoad
    {
        /// <summary>
        /// Distance left in the current wobble; zero or below means a new wobble is rolled on the
        /// next call.
        /// </summary>
        private float _shortDistance;
        private float _halfShortDistance;

        //中间点
        private float _goalX;
        private float _goalZ;

        public SuspSpeicalRoad()
        {

        }

        /// <summary>
        /// A call that rolls a new wobble leaves curX and curZ untouched. Otherwise the first half
        /// ramps from 0 to the goal and the second half back to 0, then the distance shrinks by
        /// speed times deltaTime. Example with distance 4 (half 2) and goal 0.4: at 4 the output is
        /// 0, at 3 it is 0.2, at 2 the second branch gives 0.4, and at 1 it is 0.2.
        /// </summary>
        public void onSpeicalRoad(ref float curX, ref float curZ, bool shakeFlag, float speed, float deltaTime)
        {
            if (_shortDistance <= 0)
            {
                if (shakeFlag)
                {
                    // With shaking, the wobble lasts 2 to 5 units and each goal is 0.2 to 0.5 in
                    // size with a random sign. Otherwise it lasts 8 to 15 units and the goals are
                    // positive.
                    _shortDistance = Random.Range(2f, 5f);
                    _halfShortDistance = _shortDistance * 0.5f;

                    //中间点
                    _goalX = Random.Range(0.2f, 0.5f) * ((Random.Range(0f, 1f) > 0.5f) ? 1 : -1);
                    _goalZ = Random.Range(0.2f, 0.5f) * ((Random.Range(0f, 1f) > 0.5f) ? 1 : -1);
                }
                else
                {
                    _shortDistance = Random.Range(8f, 15f);
                    _halfShortDistance = _shortDistance * 0.5f;

                    //中间点
                    _goalX = Random.Range(0.1f, 0.2f);
                    _goalZ = Random.Range(0.2f, 0.4f);
                }

            }
            else
            {
                if (_shortDistance > _halfShortDistance)
                {
                    curX = Mathf.Lerp(0, _goalX, (_halfShortDistance * 2 - _shortDistance) / _halfShortDistance);
                    curZ = Mathf.Lerp(0, _goalZ, (_halfShortDistance * 2 - _shortDistance) / _halfShortDistance);
                }
                else
                {
                    curX = Mathf.Lerp(_goalX, 0, (_halfShortDistance - _shortDistance) / _halfShortDistance);
                    curZ = Mathf.Lerp(_goalZ, 0, (_halfShortDistance - _shortDistance) / _halfShortDistance);
                }

                _shortDistance -= speed * deltaTime;
            }
        }
    }

    /// <summary>
    /// 车的悬挂，X轴,根本没有用到过多余的接口.
    /// </summary>
    public class SuspensionX : IEvent
    {
        //车子的x轴角度
        private float _angleX;

        //角色的节点
        private Transform _suspTransExceptWheel;

        //碰撞时间
        private float _collisionTime = 1f;
        //碰撞状态
        private bool _isCollisionState;
        //碰撞前面
        private bool _isCollisionFront = true;
        //向前加速时间
        private float _accTime = 2f;
        //向前加速状态
        private bool _isAccState;
        //碰撞力度,按速度比
        private float _collisionPower = 0;

        //保存相关参数
        private float _maxSpeed;
        private float _maxAngleX;
        /// <summary>
        /// Pitch captured at the moment of a front collision or of a lean start, used as the
        /// starting point of the collision ramp or of the lean ramp.
        /// </summary>
        private float _curAnglex;

        /// <summary>
        /// 更新硬度带下的参数.
        /// </summary>
        public void updateSusParam(float param)
        {
            // Mathf.Lerp clamps its factor, so the angle limit stays between 0 and 5 degrees for
            // any input. A running curve picks up the new value on its next frame.
            _maxAngleX = Mathf.Lerp(0, 5, param);
        }

        public SuspensionX(Transform moveTrans, Transform suspTrans_except_wheel, float susHardness, float maxSpeed)
        {
            _maxAngleX = Mathf.Lerp(0, 5, susHardness);
            _suspTransExceptWheel = suspTrans_except_wheel;
            _maxSpeed = maxSpeed;
        }

        public bool onEvent(int eventId, Collision param)
        {

            return false;
        }

        public float updateX(float speed, float deltaTime)
        {
            _angleX = CalcX(speed, deltaTime);
            return _angleX;
        }

        /// <summary>
        /// Starts from the last returned angle, so the angle holds when no state is active. The
        /// boost block runs after the collision block and would win if both were set, though each
        /// start handler clears the other state.
        /// </summary>
        private float CalcX(float speed, float deltaTime)
        {
            float anglex = _angleX;
            if (_isCollisionState)
            {
                //碰撞力度
                if (_collisionPower == 0)
                {
                    // Computed once per collision from the speed on its first frame, with factor 1
                    // for a front hit and -0.4 for a rear hit. Example: speed 50 of max 100 with a
                    // limit of 5 gives a peak of 2.5 front or -1 rear. A speed of zero leaves the
                    // power at 0, so it is computed again next frame.
                    _collisionPower = speed / _maxSpeed * ((_isCollisionFront) ? 1f : -0.4f);
                }

                _collisionTime -= deltaTime;

                // Over the one-second timer, the first 0.1 s ramps from _curAnglex to the peak and
                // the remaining 0.9 s eases back to 0.
                if (_collisionTime < 0.9f)
                {
                    anglex = Mathf.Lerp(_maxAngleX * _collisionPower, 0, (0.9f - _collisionTime) / 0.9f);
                }
                else
                {
                    anglex = Mathf.Lerp(_curAnglex, _maxAngleX * _collisionPower, (0.1f - (_collisionTime - 0.9f)) / 0.1f);
                }

                if (_collisionTime <= 0)
                {
                    _collisionTime = 1f;
                    _isCollisionState = false;
                    _collisionPower = 0;
                }

            }
            if (_isAccState)
            {
                _accTime -= deltaTime;

                // Over two seconds, the first 0.3 s moves to -30% of the limit and the next 1.7 s
                // returns to 0; with a limit of 5, the dip reaches -1.5 degrees.
                if (_accTime < 1.7f)
                {
                    anglex = Mathf.Lerp(-_maxAngleX * 0.3f, 0, (1.7f - _accTime) / 1.7f);
                }
                else
                {
                    anglex = Mathf.Lerp(_curAnglex, -_maxAngleX * 0.3f, (0.3f - (_accTime - 1.7f)) / 0.3f);
                }

                if (_accTime <= 0)
                {
                    _accTime = 2f;
                    _isAccState = false;
                }
            }

            return anglex;
        }

        #region IEvent

        public virtual bool onStart(int eventId, int param)
        {
            return false;
        }

        public virtual bool onStart(int eventId, float param)
        {
            return false;
        }

        public virtual bool onStart(int eventId, Collision param)
        {
            switch (eventId)
            {
                case EventIDDefine.EVENT_COL_START:
                    _isCollisionState = true;
                    _isAccState = false;
                    _accTime = 2f;

                    // The contact's direction from the body is dotted with the body's forward
                    // axis, and a positive result marks a front hit. contacts[0] requires at least
                    // one contact point.
                    Vector3 dir = param.contacts[0].point - _suspTransExceptWheel.position;
                    //用碰撞法线算也不对啊!
                    //用param.contacts[0].normal和_sustrans_12面的forward要方向相同
                    float dot = Vector3.Dot(dir.normalized, _suspTransExceptWheel.forward);
                    if (dot > 0)
                    {
                        // Only front hits refresh _curAnglex, so a rear hit ramps from whatever
                        // value it last held. DeltaAngle maps the 0 to 360 euler range onto -180
                        // to 180, so 359 becomes -1.
                        _isCollisionFront = true;

                        //保存碰撞时的angle
                        _curAnglex = Mathf.DeltaAngle(0f, _suspTransExceptWheel.localEulerAngles.x);
                    }
                    else
                    {
                        _isCollisionFront = false;
                    }
                    break;
            }

            return false;
        }

        public virtual bool onStart(int eventId, Collider param)
        {
            return false;
        }

        /// <summary>
        /// Jump boards, drift exits and tornado starts begin the boost curve, cancel any collision
        /// and start from the current angle.
        /// </summary>
        public virtual bool onStart(int eventId)
        {
            switch (eventId)
            {
                case EventIDDefine.EVENT_JUMP_BOARD_START:
                case EventIDDefine.EVENT_DRIFT_EXIT_START:
                case EventIDDefine.EVENT_PROP_TORNADO_START:
                    _isAccState = true;
                    _isCollisionState = false;
                    _collisionTime = 1f;
                    _collisionPower = 0;
                    _curAnglex = _angleX;
                    break;
            }

            return false;
        }

        public virtual bool onExit(int eventId, Collider param)
        {
            return false;
        }

        /// <summary>
        /// Every case is empty, and each IEvent handler in this class returns false.
        /// </summary>
        public virtual bool onExit(int eventId)
        {
            switch (eventId)
            {
                case EventIDDefine.EVENT_COL_START:
                    break;
                case EventIDDefine.EVENT_JUMP_BOARD_START:
                    break;
                case EventIDDefine.EVENT_DRIFT_EXIT_START:
                    break;
                case EventIDDefine.EVENT_PROP_TORNADO_END:
                    break;
                case EventIDDefine.EVENT_PROP_TORNADO_HIT_INVALID:
                    break;
                case EventIDDefine.EVENT_PROP_TORNADO_START:
                    break;
            }

            return false;
        }

        public virtual bool onExit(int eventId, int param)
        {
            return false;
        }

        public virtual bool onExit(int eventId, float param)
        {
            return false;
        }

        public virtual bool onExit(int eventId, Collision param)
        {
            return false;
        }

        #endregion
    }
}
