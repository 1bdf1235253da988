/*
 * Sets up a solo timed run in which the player's car is recorded as a ghost. initCar creates the
 * player with _initSpeed, turns recording on and relabels the player's car info as a ghost with a
 * random head and name. initCarsPos places the player alone at offset _pos on the first waypoint.
 * setInitSpeed and setPos must be called before initCar and initCarsPos for their values to apply.
 * Once elapsed time passes the license data's race time, the recording is written to a file and
 * the race is flagged as ended.
 */
using SLua;
using UnityEngine;

using Race.EventConstant;

namespace Race {
    public class RaceControllerGhost : RaceControllerPVE {

        /// <summary>
        /// Speed given to the player's move component in initCar.
        /// </summary>
        public float _initSpeed = 0;
        /// <summary>
        /// Offset passed to locate on the first waypoint in initCarsPos.
        /// </summary>
        public float _pos = 0;

        protected override bool initCar()
        {
            long time = DateTimeUtil.GetTimestampMS();
            bool isLoaded = false;
            _player = new CarPlayer(_raceData._playerInfo, this, Singleton<BusinessManager>.Instance._ladderBiz.getItemNum());
            _player.init();
            _player.getMoveComp().setSpeed(_initSpeed);

            isLoaded = true;

			initGhost ();
            waitStart();

            long span = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + span + "毫秒");
            return isLoaded;
        }

        public void setInitSpeed(float speed)
        {
            _initSpeed = speed;
        }
        public void setPos(float pos)
        {
            _pos = pos;
        }

        protected override bool initCarsPos()
        {
            long time = DateTimeUtil.GetTimestampMS();

            // The player is the only car located; it goes on the first waypoint of the first way.
            _cars.Insert(0, _player);

            WP w = _ways[0][0];
            Vector3 vec3Left = w._left;
            float leftL = vec3Left.magnitude;
            float rightL = w._right.magnitude;
            float wayLen = leftL + rightL;
            float carInterval = 5f;
            float startP = -carInterval * 2;
            int carCount = _cars.Count;
             _player.locate(w, _pos, 0);
             long span = DateTimeUtil.GetTimestampMS() - time;
             D.c("加载步骤:" + _step + "耗时" + span + "毫秒");
            return true;
        }

        protected void initGhost()
		{
            _player._enableGhostRecord = true;

            // The car info looked up by the player's car id gets a random head, a random name and
            // the ghost car type.
            CarInfo info = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(_raceData._playerInfo._carID);
            // Random.Range with ints excludes the upper bound, so with Count as the bound every
            // head entry can be picked.
            info._headId = Singleton<DaoManager>.Instance._userDao._head[UnityEngine.Random.Range(0, Singleton<DaoManager>.Instance._userDao._head.Count)]._id;
            info._nickName = Singleton<BusinessManager>.Instance._ladderBiz.getRandomName();

            info._carType = CarInfo.CarType.GHOST;
        }

        public override void fixedUpdate(float dt)
        {
            base.fixedUpdate(dt);
        }

        public override void update(float dt)
        {
            base.update(dt);
        }

        public override bool checkGameEnd()
        {

            if (_isGameEnd != 0)
                return false;

            // The competition data must be LicenseCompetitionData. Otherwise data is null and the
            // next line throws.
            LicenseCompetitionData data = _raceData._competitionData as LicenseCompetitionData;
            if ((_eclipseTime > data._raceTime))
            {
                // 鬼车玩家需要保存幽灵数据
                ghostDataDeal();
                // Because the flag is set here, the next call returns at the top check, so the
                // ghost file is written once.
                _isGameEnd = 1;
                statisticsInfo();
            }

            return base.checkGameEnd();

        }

        /// <summary>
        /// Turns recording off first. If a record exists, it gets a file name from
        /// NotificationCenter and writes the record with XDWriter to the path PathHelper resolves.
        /// </summary>
        protected virtual void ghostDataDeal()
        {
			XDWriter stream;
			GhostRecord recordPlayer = _player.getGhostRecord ();
			// 保存玩家赛车的数据
			_player._enableGhostRecord = false;
	
			if (recordPlayer != null) {
				string path = NotificationCenter.getInstance ().recvMessage (NotificationConstant.EventCode.MAKE_RECORD_FILENAME).ToString();
				stream = XDWriter.Create (PathHelper.GetFilePath (path));
				recordPlayer.Save (stream);
				stream.close ();
                Debug.Log("写入幽灵数据: player:" + recordPlayer._totalTime);
            }
        }
    }
}
