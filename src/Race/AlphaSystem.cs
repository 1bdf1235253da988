/*
 * Stacks timed speed and acceleration modifiers on one car. Entries are added with a duration,
 * counted down in loop, and removed when they expire or by buff id. After every add or remove, the
 * combined factors are recomputed and pushed to the car's move component under the alpha speed
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// 加速类中 比如氮气 速度加倍 等通用计算方式系统
    /// 加减速度都是基于改变最大速度获取
    /// </summary>
    public class AlphaSystem
    {
        /// <summary>
        /// One timed modifier; a negative factor slows the car and a positive one boosts it.
        /// </summary>
        public class AlphaAddition
        {
            public float _alpha;            //速度与最大速度的系数
            public float _acc;              //速度与加速度的系数
            public float _addSpeed;         //红外对速度的努力
            public float _during;           //持续时间
            public int _buffId;             //当前对象所属的buffId,为毒气的时候有使用
            public AlphaAddition(float a, float acc, float d,int buffId)
            {
                _alpha = a;
                _acc = acc;
                _during = d;
                _buffId = buffId;
            }
        }
        CarBase _car;
        List<AlphaAddition> _alpha_list = new List<AlphaAddition>(10);
        float _total_alpha;
        public AlphaSystem(CarBase car)
        {
            _car = car;
        }

        public void loop(float dt)
        {
            if (_alpha_list.Count > 0)
            {
                // Expired entries are removed in place, so i steps back to revisit the slot the
                // next entry moved into; each removal recomputes the totals.
                for (int i = 0; i < _alpha_list.Count; i++)
                {
                    AlphaAddition a = (AlphaAddition)_alpha_list[i];
                    a._during -= dt;
                    if (a._during <= 0)
                    {
                        removeAlphaFromList(i);
                        i--;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// 增加速度加成
        /// 对应每种效果 _alpha和acc必须填写
        /// </summary>
        public AlphaAddition addSpeedAddtition(float speed, float acc, float during,int buffId)
        {
            AlphaAddition a = new AlphaAddition(speed, acc, during,buffId);
            _alpha_list.Add(a);
            updateSpeedAddition();
            return a;
        }

        public float getTotalAlpha()
        {
            return _total_alpha;
        }

        //核心算法
        protected void updateSpeedAddition()
        {
            // Boosts do not add up: only the largest non-negative alpha and the largest positive
            // acc count. Both are raised by 5% when more than one entry is active, and every
            // negative slowdown is then added on top. Example: alphas 0.5, 0.3 and -0.2 give 0.5,
            // then 0.525, then 0.325.
            CarMoveBase r = _car.getMoveComp();

            float alpha = 0;        //总的系数
            float acc = 0;        //加速系数
            float overlying = 1.05f;

            for (int i = 0; i < _alpha_list.Count; i++)
            {
                //加成
                if (_alpha_list[i]._alpha >= 0.0f)
                {
                    if (_alpha_list[i]._alpha > alpha)
                    {
                        alpha = _alpha_list[i]._alpha;
                    }
                }

                if (_alpha_list[i]._acc > 0.0f)
                {
                    if (_alpha_list[i]._acc > acc)
                    {
                        acc = _alpha_list[i]._acc;
                    }
                }
            }

            //如果效果叠加 分开处理
            if (_alpha_list.Count > 1)
            {
                acc *= overlying;
                alpha *= overlying;
            }

            //根据不同道具增加相应毒气
            for (int i = 0; i < _alpha_list.Count; i++)
            {
                //毒气
                if (_alpha_list[i]._alpha < 0.0f)
                {
                    alpha += _alpha_list[i]._alpha;
                }

                if (_alpha_list[i]._acc < 0.0f)
                {
                    acc += _alpha_list[i]._acc;
                }
            }

            // A combined value at or below -0.9 is clamped to -0.9.
            if (alpha <= -0.9f)
                alpha = -0.9f;
            if (acc <= -0.9f)
                acc = -0.9f;

            //最后加效果
            r.setSpeedAddition(SpeedType.SPEED_TYPE_ALPHA, alpha);
            r.setAccAddition(SpeedType.SPEED_TYPE_ALPHA, acc);
        }

        protected void removeAlphaFromList(int index)
        {
            AlphaAddition a = (AlphaAddition)_alpha_list[index];
            _alpha_list.RemoveAt(index);
            updateSpeedAddition();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="buffId"></param>
        public void removeAlphaByBuffId(int buffId)
        {
            // Walks backwards so that removing an entry does not shift the ones still to be
            // checked; every match is removed.
            for (int i = _alpha_list.Count - 1; i >= 0; i--)
            {
                if (_alpha_list[i]._buffId == buffId)
                {
                    removeAlphaFromList(i);
                }
            }
        }


        //重置
        public void resetAlphaSystem()
        {
            if (_alpha_list.Count > 0)
            {
                // The i--, i++ pair keeps i at 0, so the first entry is removed until the list is
                // empty; the last recompute then sends 0 for both speed and acceleration.
                for (int i = 0; i < _alpha_list.Count; i--, i++)
                {
                    AlphaAddition a = (AlphaAddition)_alpha_list[i];
                    removeAlphaFromList(i);
                }
            }
        }

    }

}
