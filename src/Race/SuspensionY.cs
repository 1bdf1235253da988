/*
 * Computes the yaw offset of the car body from steering and drift input. The caller applies the
 * returned angle, and the next call reads it back from the transform as its starting point.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 车的悬挂，Y轴
    /// </summary>
    public class SuspensionY
    {
        //保存y轴最终的根度
        private float _angleY;
        //位移的节点
        private Transform _moveTrans;
        //角色的节点
        private Transform _suspTrans;

        //漂移抖动时间
        private float _curDriftBackWheelTime = 0;
        //退出漂移的抖动时间
        private float _curExitDriftTime = 0;
        //自动回正的角度
        private float _angle1 = 0;
        //自动回正的角度
        private float _angle2 = 0;
        //最大角度
        private float _maxAngle = 30;

        public SuspensionY(Transform moveTrans, Transform suspTrans, float susHardness)
        {
            _moveTrans = moveTrans;
            _suspTrans = suspTrans;
        }

        // yRotation
        public float updateY(int dir, float speed, bool isDrift, float exitDriftTime, float driftBackWheelTime, float deltaTime)
        {
            _angleY = calcY(dir, speed, isDrift, exitDriftTime, driftBackWheelTime, deltaTime);
            return _angleY;
        }

        private float calcY(int dir, float speed, bool isDrift, float exitDriftTime, float driftBackWheelTime, float deltaTime)
        {
            // localEulerAngles runs from 0 to 360, so values past 180 are shifted to give a signed
            // yaw.
            float euleryAngle = _suspTrans.localEulerAngles.y;
            if (euleryAngle > 180.0f)
            {
                euleryAngle -= 360.0f;
            }
            else if (euleryAngle < -180.0f)
            {
                euleryAngle += 360.0f;
            }

            //原来的Euler
            float angle = euleryAngle;

            //转向, 漂移
            if (dir != 0)
            {
                if (isDrift)
                {
                    //角度越小，侧移转的角度越大
                    //相反，角度越大，侧移转的角度越小
                    float k = angle * dir > 0 ? Mathf.Pow(Mathf.Max(1 - Mathf.Abs(angle) / _maxAngle, 0), 0.5f) : 1;
                    angle += dir * deltaTime * 80.0f * k;
                    angle = Mathf.Clamp(angle, -_maxAngle, _maxAngle);

                    _curExitDriftTime = 0;
                    _curDriftBackWheelTime = 0;
                    //保存当前的角度，为自动回正做记录
                    _angle1 = euleryAngle;
                    _angle2 = euleryAngle;
                }
            }

            //自动回正
            if (dir == 0)
            {
                // Steering released mid-drift: ease from _angle1 to 0 over driftBackWheelTime, or
                // snap to 0 when that time is zero.
                if (isDrift)
                {
                    _curDriftBackWheelTime += deltaTime;
                    if (driftBackWheelTime == 0f)
                    {
                        angle = 0f;
                    }
                    else
                    {
                        angle = Mathf.LerpAngle(_angle1, 0f, _curDriftBackWheelTime / driftBackWheelTime);
                    }
                    _curExitDriftTime = 0;
                    _angle2 = euleryAngle;
                }
            }

            //掉头回正
            if (!isDrift)
            {
                // Outside a drift, steering is ignored and the yaw eases from _angle2 to 0 over
                // exitDriftTime, snapping when that time is zero. LerpAngle clamps its factor, so
                // the yaw stays at 0 after the time runs out.
                _curExitDriftTime += deltaTime;
                if (exitDriftTime == 0)
                {
                    angle = 0f;
                }
                else
                {
                    angle = Mathf.LerpAngle(_angle2, 0f, _curExitDriftTime / exitDriftTime);
                }
                _curDriftBackWheelTime = 0;
                _angle1 = euleryAngle;
            }

            return angle;
        }
    }
}
