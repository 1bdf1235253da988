/*
 * Produces a tilt angle from a signed input direction, capped by a limit derived from hardness,
 * and eases it back to zero when input stops.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 车的悬挂，Z轴
    /// </summary>
    public class SuspensionZ
    {
        //保存z轴最终的根度
        private float _angleZ;
        private Transform _suspTrans_except_wheel;
        private float _maxAcceleration;
        private float _backWheelTime;

        public SuspensionZ(Transform moveTrans, Transform suspTrans_except_wheel, float susHardness)
        {
            _suspTrans_except_wheel = suspTrans_except_wheel;
            // Lerp clamps hardness into 0 to 1, so the cap is 0 to 2; a hardness of 0.5 gives 1.
            _maxAcceleration = Mathf.Lerp(0, 2f, susHardness);
        }

        public float updateZ(int dir, float deltaTime)
        {
            _angleZ = calcZ(dir, deltaTime);
            return _angleZ;
        }

        /// <summary>
        /// 更新硬度带下的参数.
        /// </summary>
        public void updateSusParam(float param)
        {
            _maxAcceleration = Mathf.Lerp(0, 2f, param);
        }

        private float calcZ(int dir, float deltaTime)
        {
            //加速或者激活prop时有倾斜效果,倾斜幅度有最大值限制
            if (dir > 0)
            {
                _backWheelTime = 0;
                // Tilt changes at 12 per second, so with a cap of 1 it saturates after about 0.083
                // s.
                _angleZ += deltaTime * 12f;
                if (_angleZ > _maxAcceleration)
                {
                    _angleZ = _maxAcceleration;
                }
            }
            if (dir < 0)
            {
                _backWheelTime = 0;
                // This branch and the return branch use the deltaTime
                // argument.
                _angleZ -= deltaTime * 12f;
                if (_angleZ < -_maxAcceleration)
                {
                    _angleZ = -_maxAcceleration;
                }
            }
            //自动回正1.3秒
            if (dir == 0)
            {
                // Each frame lerps from the current value with a growing factor, so the return is
                // faster than linear and reaches exactly 0 at 1.3 s; the timer resets when input
                // resumes.
                _backWheelTime += deltaTime;
                _angleZ = Mathf.Lerp(_angleZ, 0f, _backWheelTime / 1.3f);
            }
            return _angleZ;
        }
    }
}
