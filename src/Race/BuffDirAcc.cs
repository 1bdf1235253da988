/*
 * Delayed acceleration buff that reuses BuffAccBase but replaces its loop. It waits _delayTime
 * seconds, then sets _isEnable and runs enable, which gives an instant bump and starts the boost
 * effects, sounds and player notifications. It then counts _during down; once it drops below zero,
 * it stops those effects, sends the end notifications and disables. Its timing and strength values
 * are copied from DirAccTest's statics at construction, and its enable adds no alpha-system
 * addition.
 */
using UnityEngine;

namespace Race
{
    //随机7个加速buff里面的衍生buff
    public class BuffDirAcc : BuffAccBase
    {
        /// <summary>
        /// False during the waiting period. It gates enable and the countdown in loop.
        /// </summary>
        public bool _isEnable;

        public BuffDirAcc()
        {
            _id = BUFF_DIR_ACC;
            _alphaSpeed = 0f;
            _acc = DirAccTest._accAdd;
            _addspeed = 0f;
            _during = DirAccTest._during;//持续时间
            _delayTime = DirAccTest._waitTime;//触发前等待时间

        }

        /// <summary>
        /// setCar calls this at attach while _isEnable is still false, so nothing happens then. The
        /// real start comes from loop once the delay runs out.
        /// </summary>
        protected override void enable()
        {
            if (_isEnable)
            {
                // With _addspeed set to 0 in the constructor, this bump adds nothing.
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
        }

        /// <summary>
        /// Does not call base.loop, so BuffAccBase's addition list handling never runs for this
        /// buff.
        /// </summary>
        public override void loop(float dt)
        {
            if (_isEnable != true)
            {
                _delayTime -= dt;
                if (_delayTime <= 0f)
                {
                    _isEnable = true;
                    enable();
                }
            }
            // On the frame the delay expires, the same call already subtracts dt from _during.
            if(_isEnable)
            {
                _during -= dt;
                // Uses a strict less-than, so a timer landing exactly on zero lasts one more
                // frame.
                if (_during < 0f)
                {
                    _car.stopEffect(CarArt.CURVE_EFFECT);
                    _car.stopEffect(CarArt.SINGLE_NOS_EFFECT);
                    _car.stopEffect(CarArt.NOS_EFFECT);
                    _car.stopEffect(CarArt.SKY_EFFECT);
                    _car.stopEffect(CarArt.BIG_NOS_EFFECT);
                    _car.stopSound(CarArt.NOS_SOUND);
                    _car.stopSound(CarArt.NOS_IGNITION_SOUND);
                    if (_car.isPlayer())
                    {
                        NotificationCenter.getInstance().notify(NotificationID.onExitNosBuff, false);
                        NotificationCenter.getInstance().notify(NotificationID.RACE_TO_STOAGE_NEW_SPEED, false); //动画效果
                    }
                    disable();
                }
            }
        }

        public override void disable()
        {
            // Stops effects only when the boost was running and time remained, that is, when it is
            // cut short. On natural expiry, loop has already stopped them.
            if (_during > 0 && _isEnable)
            {
                _car.stopEffect(CarArt.CURVE_EFFECT);
                _car.stopEffect(CarArt.SINGLE_NOS_EFFECT);
                _car.stopEffect(CarArt.NOS_EFFECT);
                _car.stopEffect(CarArt.SKY_EFFECT);
                _car.stopEffect(CarArt.BIG_NOS_EFFECT);
                _car.stopSound(CarArt.NOS_SOUND);
                _car.stopSound(CarArt.NOS_IGNITION_SOUND);
                if (_car.isPlayer())
                {
                    NotificationCenter.getInstance().notify(NotificationID.onExitNosBuff, false);
                    NotificationCenter.getInstance().notify(NotificationID.RACE_TO_STOAGE_NEW_SPEED, false); //动画效果
                }
            }
            // BuffAccBase.disable calls remFromCar, which removes the buff from the car.
            base.disable();
            _isEnable = false;
        }

        /// <summary>
        /// Same as disable except that the effects stop with Immediately mode.
        /// </summary>
        public void resetBuff()
        {
            if(_during > 0 && _isEnable)
            {
                _car.stopEffect(CarArt.CURVE_EFFECT, ArtPlayMode.Immediately);
                _car.stopEffect(CarArt.SINGLE_NOS_EFFECT, ArtPlayMode.Immediately);
                _car.stopEffect(CarArt.NOS_EFFECT, ArtPlayMode.Immediately);
                _car.stopEffect(CarArt.SKY_EFFECT, ArtPlayMode.Immediately);
                _car.stopEffect(CarArt.BIG_NOS_EFFECT, ArtPlayMode.Immediately);
                _car.stopSound(CarArt.NOS_SOUND);
                _car.stopSound(CarArt.NOS_IGNITION_SOUND);
                if (_car.isPlayer())
                {
                    NotificationCenter.getInstance().notify(NotificationID.onExitNosBuff, false);
                    NotificationCenter.getInstance().notify(NotificationID.RACE_TO_STOAGE_NEW_SPEED, false); //动画效果
                }
            }
            base.disable();
            _isEnable = false;
        }
    }
}
