/*
 * Queues attack names posted under notification 101 and hands them to playAnimation one at a time,
 * at least _cd seconds apart. init registers the listener and destroyEvent removes it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Race
{
    public class FirRacingViewAttackInfo : IFirRacingItem
    {
        FirRacingViewBase _view;
        private Animator _anima;
        private float _timer;
        private float _cd = 3;
        private Text _name;
        List<string> _nameList = new List<string>();

        public void init(FirRacingViewBase _view)
        {
            this._view = _view;
            _anima = _view._attackInfo.GetComponent<Animator>();
            _name = _view._attackInfo.Find("AttackName").GetComponent<Text>();


            NotificationCenter.getInstance().regNotify(101, addNameList);
        }

        public void update(float dt)
        {
            checkIsHasInfo(dt);
        }

        bool addNameList(int a, object o)
        {
            _nameList.Add((string)o);

            return true;
        }

        /// <summary>
        /// 检测是否有技能准备播放
        /// </summary>
        public void checkIsHasInfo(float dt)
        {
            // Example with an empty queue and timer 0: a name arrives, the timer dips below zero,
            // gains 3, and the name plays. A second queued name waits until the timer counts back
            // to zero, about 3 s later.
            if (_nameList.Count != 0 || _timer > 0)
            {
                _timer -= dt;
                if (_timer <= 0)
                {
                    if (_nameList.Count > 0)
                    {
                        _timer += _cd;
                        playAnimation(_nameList[0]);
                        _nameList.RemoveAt(0);

                    }
                }
            }
            else if (_timer <= 0)
            {
                // Clears an overshoot below zero so a later name plays on its first frame.
                _timer = 0;
            }
            else
            {
                _timer -= dt;
            }
        }

        public void playAnimation(string name)
        {
        }

        public void destroyEvent()
        {
            NotificationCenter.getInstance().unregNotify(101, addNameList);
        }

        public void destroyObj()
        {
        }
    }
}
