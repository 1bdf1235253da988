/*
 * Speed-pad acceleration buffs. BuffAccBase keeps a list of alpha-system speed additions: enable
 * adds the first one, and each enterAcc call adds another. Each loop drops every addition whose
 * _during has reached zero or below, stopping the boost effects and sounds as it does so. When the
 * list is empty, loop sends the end-of-boost notifications for the player and removes the buff
 * through disable and remFromCar. leaveAcc caps the remaining time of all additions at 1.5
 * seconds, and removeAllAccBuff clears them at once. The level subclasses set the id and strength
 * values, and their remFromCar overrides end the player's acceleration statistic unless another
 * acceleration buff is still present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// continous acc
    /// </summary>
    public class BuffAccBase : BuffBase
    {
        private const float CD = 3f;

        private float _total_alpha;

        /// <summary>
        /// Stays null until enterAcc first runs, so setDuring retimes no addition before then. The
        /// addition made in enable is never stored here.
        /// </summary>
        private AlphaSystem.AlphaAddition _alpha;
        
        protected float _alphaSpeed;
        protected float _acc;
        /// <summary>
        /// _alphaSpeed and _acc are passed to every new addition. _addspeed is the fraction of the
        /// current speed added instantly in enable; for example, Lv2's 0.12 at speed 100 adds 12.
        /// </summary>
        protected float _addspeed;

        /// <summary>
        /// Not read by this class; BuffDirAcc counts it down before its boost starts.
        /// </summary>
        protected float _delayTime;

        /// <summary>
        /// Holds every addition this buff has created and not yet retired. An empty list is what
        /// ends the buff in loop and in removeAllAccBuff.
        /// </summary>
        private List<AlphaSystem.AlphaAddition> _alphaList = new List<AlphaSystem.AlphaAddition>();

        int m_count = 0;
        float m_level;

        /// <summary>
        /// This value becomes the duration of the additions made by enable and enterAcc until
        /// leaveAcc or setDuring shortens _during.
        /// </summary>
        public BuffAccBase()
        {
            //一直都在
            _during = 99999f;
        }

        public override void loop(float dt)
        {
            base.loop(dt);

            if (null != _car)
            {
                int cnt = _alphaList.Count;
                // Walks backwards so that RemoveAt does not shift an unvisited entry into an index
                // that was already passed.
                for (int i = cnt - 1; i >= 0; i--)
                {
                    if (_alphaList[i]._during <= 0f)
                    {
                        // Effects and sounds are stopped whenever any addition expires, even if
                        // other additions in the list are still running.
                        _car.stopEffect(CarArt.CURVE_EFFECT);
                        _car.stopEffect(CarArt.SINGLE_NOS_EFFECT);
                        _car.stopEffect(CarArt.NOS_EFFECT);
                        _car.stopEffect(CarArt.SKY_EFFECT);
                        _car.stopEffect(CarArt.BIG_NOS_EFFECT);
                        _car.stopSound(CarArt.NOS_SOUND);
                        _car.stopSound(CarArt.NOS_IGNITION_SOUND);
                        _alphaList.RemoveAt(i);
                    }
                }
                // Reached on the same frame the last addition is removed, so the notifications and
                // removal happen only once per empty list.
                if (_alphaList.Count == 0)
                {
                    if (_car.isPlayer())
                    {
                        NotificationCenter.getInstance().notify(NotificationID.onExitNosBuff, false);
                        NotificationCenter.getInstance().notify(NotificationID.RACE_TO_STOAGE_NEW_SPEED, false); //动画效果
                    }
                    disable();
                }
            }
        }

        protected override void enable()
        {
            // Uses the buff's current _during, which is 99999 unless a subclass changed it first
            // (BuffAccLv4 sets 1). This addition is not stored in _alpha.
            _alphaList.Add(_car.getAlphaSystem().addSpeedAddtition(_alphaSpeed, _acc, _during, _id));
            // Instant bump of current speed times _addspeed; for example, Lv1 at speed 50 gains 5.
            _car.getMoveComp().addSpeedImmediate(getCar().getMoveComp().getSpeed() * _addspeed);
            if (_car.isPlayer())
            {
                NotificationCenter.getInstance().notify(NotificationID.onExitNosBuff, true);
                NotificationCenter.getInstance().notify(NotificationID.RACE_TO_STOAGE_NEW_SPEED, true); //动画效果
            }
            _car.playEffect(CarArt.SINGLE_NOS_EFFECT);
            _car.playEffect(CarArt.NOS_EFFECT);
            _car.playEffect(CarArt.CURVE_EFFECT);
            _car.playEffect(CarArt.SKY_EFFECT);
            _car.playEffect(CarArt.BIG_NOS_EFFECT);
            //nos 音效
            _car.resetPlaySound(CarArt.NOS_SOUND);
            _car.resetPlaySound(CarArt.NOS_IGNITION_SOUND);
        }

        /// <summary>
        /// Only _alpha, the boost most recently added by enterAcc, gets the new duration; other
        /// boosts already in _alphaList keep their old timers.
        /// </summary>
        public override void setDuring(float dt)
        {
            // The base call also sets the buff's own _during, which later enterAcc calls use as
            // the length of each new addition.
            base.setDuring(dt);

            if (null != _alpha)
            {
                _alpha._during = dt;
            }
        }

        public override void disable()
        {
            // Goes straight to remFromCar, so the level subclass overrides handle the statistic
            // before the car removes the buff.
            remFromCar();
        }

        //经过加速带时
        public void setAlpha(float alpha)
        {
            // Changes only additions created afterwards by enterAcc. Additions already in
            // _alphaList keep the alpha they were created with.
            _alphaSpeed = alpha;
        }

        //离开加速带
        public void leaveAcc()
        {
            // Caps rather than sets: additions with 99999 and 0.8 seconds left become 1.5 and 0.8.
            for (int i = 0; i < _alphaList.Count; i++)
            {
                if (_alphaList[i]._during > 1.5f)
                {
                    _alphaList[i]._during = 1.5f;
                }
            }
            // Because enterAcc reads _during, an enterAcc call after this without a setDuring in
            // between creates a 1.5-second addition.
            _during = 1.5f;
        }

        public void enterAcc()
        {
            // Takes the latest setAlpha value and the current _during, and remembers the addition
            // in _alpha for setDuring.
            _alpha = _car.getAlphaSystem().addSpeedAddtition(_alphaSpeed, _acc, _during, _id);
            _alphaList.Add(_alpha);
            _car.playEffect(CarArt.SINGLE_NOS_EFFECT);
            _car.playEffect(CarArt.NOS_EFFECT);
            _car.playEffect(CarArt.CURVE_EFFECT);
            _car.playEffect(CarArt.SKY_EFFECT);
            _car.playEffect(CarArt.BIG_NOS_EFFECT);
        }

        public void removeAllAccBuff()
        {
            int cnt = _alphaList.Count;
            // Each pass stops the same effects and sounds. CURVE and BIG_NOS are stopped once
            // after the loop, with Immediately mode.
            for (int i = cnt - 1; i >= 0; i--)
            {
                _car.stopEffect(CarArt.SINGLE_NOS_EFFECT);
                _car.stopEffect(CarArt.NOS_EFFECT);
                _car.stopEffect(CarArt.SKY_EFFECT);
                _car.stopSound(CarArt.NOS_SOUND);
                _car.stopSound(CarArt.NOS_IGNITION_SOUND);
                _alphaList.RemoveAt(i);
            }
            _car.stopEffect(CarArt.CURVE_EFFECT, ArtPlayMode.Immediately);
            _car.stopEffect(CarArt.BIG_NOS_EFFECT, ArtPlayMode.Immediately);

            // The loop above always empties the list, so this branch always runs and removes the
            // buff.
            if (_alphaList.Count == 0)
            {
                if (_car.isPlayer())
                {
                    NotificationCenter.getInstance().notify(NotificationID.onExitNosBuff, false);
                    NotificationCenter.getInstance().notify(NotificationID.RACE_TO_STOAGE_NEW_SPEED, false); //动画效果
                }
                disable();
            }
        }
    }

    public class BuffAccLv1 : BuffAccBase
    {
        public BuffAccLv1()
        {
            _id = BUFF_ACCLV1;
            _alphaSpeed = 0.25f;
            _acc = 0.25f;
            _addspeed = 0.1f;
        }

        public override void remFromCar()
        {
            // The check runs before base.remFromCar removes this buff. The statistic ends only for
            // the player's car and only when no BuffDirAcc is present.
            if (!_car.hasBuff(GetMask(BUFF_DIR_ACC)) && _car.isPlayer())
            {
                (_car as CarPlayer).getStatistics().endAcc();
            }
            base.remFromCar();
        }
    }

    public class BuffAccLv2 : BuffAccBase
    {
        public BuffAccLv2()
        {
            _id = BUFF_ACCLV2;
            _alphaSpeed = 0.3f;
            _acc = 0.3f;
            _addspeed = 0.12f;
        }

        public override void remFromCar()
        {
            // Unlike Lv1 and Lv4, this override checks for BUFF_ACCLV4 rather than BUFF_DIR_ACC
            // before ending the player's acceleration statistic.
            if (!_car.hasBuff(GetMask(BUFF_ACCLV4)) && _car.isPlayer())
            {
                (_car as CarPlayer).getStatistics().endAcc();
            }
            base.remFromCar();
        }
    }

    public class BuffAccLv3 : BuffAccBase
    {
        public BuffAccLv3()
        {
            _id = BUFF_ACCLV3;
            _alphaSpeed = 0.35f;
            _acc = 0.35f;
            _addspeed = 0.15f;

        }
        public override void remFromCar()
        {
            // Like Lv2, this checks for BUFF_ACCLV4 before ending the player's acceleration
            // statistic.
            if (!_car.hasBuff(GetMask(BUFF_ACCLV4)) && _car.isPlayer())
            {
                (_car as CarPlayer).getStatistics().endAcc();
            }
            base.remFromCar();
        }
    }

    public class BuffAccLv4 : BuffAccBase
    {
        public BuffAccLv4()
        {
            _id = BUFF_ACCLV4;
            _alphaSpeed = 0.35f;
            _acc = 0.35f;
            _addspeed = 0.15f;
        }

        protected override void enable()
        {
            // Set before base.enable, so the first addition lasts 1 second instead of 99999.
            _during = 1f;
            base.enable();
        }

        public override void remFromCar()
        {
            if (!_car.hasBuff(GetMask(BUFF_DIR_ACC)) && _car.isPlayer())
            {
                (_car as CarPlayer).getStatistics().endAcc();
            }
            base.remFromCar();
        }
    }
}
