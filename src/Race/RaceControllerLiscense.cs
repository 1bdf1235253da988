/*
 * Runs a license test against a ghost car replayed from a recorded file. initRace copies the
 * tuning values from the license competition data. initCar starts the player on autopilot at a
 * fixed speed and loads the ghost, and initCarsPos puts the player at the start with the ghost
 * offset by _ghostPos. Autopilot is released once elapsed time reaches _breakAotoDriveTime.
 * checkGameEnd waits five more seconds before judging the gap in remaining distance. updateView
 * shows the fastest lap, the remaining time and that gap each frame.
 */
using SLua;
using UnityEngine;

using Race.EventConstant;

namespace Race {
    public class RaceControllerLiscense : RaceControllerPVE {
        /// <summary>
        /// Set once autopilot is released, so update does the release only once.
        /// </summary>
        bool _isBreakAutoDrive = false;
        /// <summary>
        /// Last lap number seen by updateView. _lapTime holds the fastest lap so far, and _timeNode
        /// holds the elapsed time when the current lap began.
        /// </summary>
        int _currentLap = 0;
        float _lapTime = 0; 
        float _timeNode = 0;
        /// <summary>
        /// These defaults are replaced in initRace. _endDistanceA is the gap that fails the test
        /// early, and _endDistanceB is the largest gap at time-out that still wins.
        /// </summary>
        float _raceTime = 120f;
        float _endDistanceA = 200f;
        float _endDistanceB = 100f;
        float _breakAotoDriveTime = 20f;
        float _speed = 30f;
        float _ghostPos = 0;
        string _ghostPath = "Ghost/record.xd";

        protected override bool loadLevelData()
        {
            base.loadLevelData();
            return true;
        }

        protected override bool initRace()
        {
            base.initRace();
            // The cast yields null for other competition data types, and the reads below would
            // then throw.
            LicenseCompetitionData data = _raceData._competitionData as LicenseCompetitionData;
            _ghostPath = data._ghostFile;
            _raceTime = data._raceTime;
            _endDistanceB = data._endDistanceB;
            _endDistanceA = data._endDistanceA;
            _breakAotoDriveTime = data._breakAotoDriveTime;
            _speed = data._speed;
            _ghostPos = data._ghostPos;
            return true;
        }

        protected override bool initCar()
        {
            long time = DateTimeUtil.GetTimestampMS();
            bool isLoaded = false;
            _player = new CarPlayer(_raceData._playerInfo, this, Singleton<BusinessManager>.Instance._ladderBiz.getItemNum());
            _player.init();
            // The player starts under autopilot; update hands control over later.
            _player._isAutoDrive = true;
            _player.getMoveComp().setSpeed(_speed);

            isLoaded = true;
            initGhost();
            waitStart();

            long span = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + span + "毫秒");
            return isLoaded;
        }

        protected override bool initCarsPos()
        {
            long time = DateTimeUtil.GetTimestampMS();

            // The player is index 0 and the ghost index 1 when a ghost was loaded.
            _cars.Insert(0, _player);
            if (_ghost != null)
                _cars.Insert(1, _ghost);

            WP w = _ways[0][0];
            Vector3 vec3Left = w._left;
            float leftL = vec3Left.magnitude;
            float rightL = w._right.magnitude;
            float wayLen = leftL + rightL;
            float carInterval = 5f;
            float startP = -carInterval * 2;
            int carCount = _cars.Count;
            _player.locate(w, 0, 0);
            if (_ghost != null)
                _ghost.locate(w, _ghostPos, 0);

            long span = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + span + "毫秒");
            return true;
        }
        public override void update(float dt)
        {
            base.update(dt);
            // Example: with _breakAotoDriveTime 20, the player takes control from the first frame
            // where elapsed time is 20 or more.
            if (!_isBreakAutoDrive && _eclipseTime >= _breakAotoDriveTime)
            {
                _isBreakAutoDrive = true;
                _player._isAutoDrive = false;
            }
        }

        protected void initGhost()
        {
            _player._enableGhostRecord = true;
            XDReader reader = XDReader.Create(_ghostPath);
            // Returns without creating a ghost, leaving recording on; later code that reads _ghost
            // skips it when it is missing.
            if (reader == null) return;
            // The ghost's info is a clone of the player's car info, given a random head, a random
            // name and the ghost car type.
            CarInfo info = getPlayerCar().getCarInfo().cloneSelf();
            info._headId = Singleton<DaoManager>.Instance._userDao._head[Random.Range(0, Singleton<DaoManager>.Instance._userDao._head.Count)]._id;
            info._nickName = Singleton<BusinessManager>.Instance._ladderBiz.getRandomName();

            info._carType = CarInfo.CarType.GHOST;
            _ghost = new CarGhost(info, this, 1);
            _ghost.init();
            // The reader is closed only after the ghost data has been loaded from it.
            _ghost.loadGhostData(reader);
            reader.close();
        }

        protected override void updateView(float dt)
        {
            base.updateView(dt);
            // A lap change is detected by comparing with _currentLap. The lap time is the time
            // since the previous change. The first change sets the fastest lap directly, and later
            // ones keep the minimum. Example: changes at 40 s and 75 s give 40, then min(40, 35) =
            // 35.
            if (_player.getLap() != _currentLap)
            {
                //设置最快圈数
                float lapTime = _eclipseTime - _timeNode;
                _timeNode = _eclipseTime;
                if (_currentLap == 0)
                {
                    _lapTime = lapTime;
                }
                else
                {
                    _lapTime = Mathf.Min(_lapTime, lapTime);
                }
                _currentLap = _player.getLap();
                _view.setFastestap(_lapTime);
            }
            // Example: a 120 s limit at 30 s elapsed shows 90.
            _view.setRemainTime(_raceTime - _eclipseTime);
            if (_isGameEnd == 0 && _ghost != null)
            {
                // Positive means the player has more distance left than the ghost, so the player
                // is behind.
                float len = _player.getTotalRemainDistance() - _ghost.getTotalRemainDistance();
                _view.setDistance(len);
            }
        }

        public override bool checkGameEnd()
        {
            // No verdict is given until five seconds after autopilot release, 25 s with the
            // default 20. This check comes before the end flag check.
            if (_eclipseTime < (_breakAotoDriveTime + 5))
                return false;

            if (_isGameEnd != 0)
                return false;
            // Without a ghost, only the base end rules apply.
            if (_ghost == null)
                return base.checkGameEnd();
            bool isCompelte = false;
            bool isWin = false;
            bool isFail = false;
            float len = _player.getTotalRemainDistance() - _ghost.getTotalRemainDistance();

            // Time-out is checked first: the player wins if the gap is under _endDistanceB. For
            // example, with B at 100, being 80 behind wins and 150 behind fails. Getting ahead of
            // the ghost (len < 0) wins at once and sets isFail, which posts the overtake settle
            // view. Falling behind by more than _endDistanceA fails early.
            if (_eclipseTime >= _raceTime)
            {
                isCompelte = true;
                if (Mathf.Abs(len) < _endDistanceB)
                {
                    isWin = true;
                }
                else
                {
                    isWin = false;
                }
            }
            else if (len < 0)
            {
                isCompelte = true;
                isWin = true;
                isFail = true;
            }
            else if(Mathf.Abs(len) > _endDistanceA)
            {
                isCompelte = true;
                isWin = false;
            }

            if (isCompelte)
            {
                _isGameEnd = 1;
                statisticsInfo();
                ViewEvent delayShowResultEvent = new ViewEvent(ViewConstant.ViewId.RACE, EventConstant.Race.RACE_SHOW_RESULT);
                float delayShowResult = 1;
                Singleton<EventCenter>.Instance.delaySend(delayShowResultEvent, delayShowResult);

                // A win upgrades the license. The overtake view is sent at once and the win view
                // after 2 s, while the fail view is sent at once. _isLicenseFail is always the
                // negation of _isWin.
                Singleton<BusinessManager>.Instance._raceBiz._isWin = isWin;
                ViewEvent ev =null;
                ViewEvent ev1 = null;
                if (isWin)
                {
                    Singleton<BusinessManager>.Instance._userBiz.upgradeLicense();
                    if (isFail)
                    {
                        ev1 = new ViewEvent(ViewConstant.ViewId.LICENSE_SETTEL, EventConstant.Race.LICENSE_SETTLE_OVERTAKE);
                        ev1._bundleData.PutObject("SceneLoader", _sceneLoader);
                        Singleton<EventCenter>.Instance.send(ev1);
                    }
                    ev = new ViewEvent(ViewConstant.ViewId.LICENSE_SETTEL, EventConstant.Race.LICENSE_SETTLE_WIN);
                    ev._bundleData.PutObject("SceneLoader", _sceneLoader);
                    Singleton<EventCenter>.Instance.delaySend(ev,2);
                }
                else
                {
                     ev1 = new ViewEvent(ViewConstant.ViewId.LICENSE_SETTEL, EventConstant.Race.LICENSE_SETTLE_FAIL);
                     ev1._bundleData.PutObject("SceneLoader", _sceneLoader);
                     Singleton<EventCenter>.Instance.send(ev1);
                }
                Singleton<BusinessManager>.Instance._raceBiz._isLicenseFail = !isWin;
                // Only the ghost is stalled here; the player's car is left as it is.
                _ghost.getMoveComp().setStall(true);
            }
            return base.checkGameEnd();
        }
    }
}
