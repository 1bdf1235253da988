/*
 * Runs a chase race that ends as soon as the player reaches the target lap. initItem only calls
 * the base, begins the start wait and logs the load time. At the end, finishing first counts as a
 * win, and the win or fail delay from the base decides when the chase settlement view appears. The
 * black cover and running-over events are sent immediately, and the result view follows after one
 * second.
 */
using SLua;
using UnityEngine;

using Race.EventConstant;

namespace Race {
    public class RaceControllerNormalChase : RaceControllerPVE {
        protected override bool initItem()
        {
            long time = DateTimeUtil.GetTimestampMS();

            base.initItem();

            waitStart();
            long span = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + span + "毫秒");
            return true;
        }
        public override bool checkGameEnd()
        {
            if (_isGameEnd != 0)
                return false;

            // Only the player's lap is checked. AI cars that finish earlier do not end the race;
            // they only lower the player's rank.
            if (_player.getLap() >= _targetLap)
            {
                // Set first, so later calls return false at the top check.
                _isGameEnd = 1;
                //玩家拿到了盘子第一个
                bool isWin = false;
                float dealySettdle = 0;
                if (_player.getRank() == 1)
                {
                    UnityEngine.Debug.Log("玩家赢了");
                    isWin = true;
                    dealySettdle = s_winDealySettle;
                }
                else
                {
                    UnityEngine.Debug.Log("玩家输了");
                    isWin = false;
                    dealySettdle = s_failDealySettle;
                }
                // statisticsInfo runs before the settlement event picks up the player's statistics
                // object.
                statisticsInfo();
                ViewEvent ioBlackcoverOutEv = new ViewEvent(ViewConstant.ViewId.FINISH_BLACK, NotificationConstant.EventCode.IOBLACKCOVER_OUT);
                ioBlackcoverOutEv._bundleData.PutObject("SceneLoader", _sceneLoader);
                ioBlackcoverOutEv._bundleData.PutBoolean("RaceIsWin", isWin);
                Singleton<EventCenter>.Instance.send(ioBlackcoverOutEv);

                ViewEvent auEv = new ViewEvent (ViewConstant.ViewId.RACE, EventConstant.Race.RACE_RUNNING_OVER);
				auEv._bundleData.PutBoolean ("isrunningover", true);
				Singleton<EventCenter>.Instance.send (auEv);

               ViewEvent delayShowResultEvent = new ViewEvent(ViewConstant.ViewId.RACE, EventConstant.Race.RACE_SHOW_RESULT);
                float delayShowResult = 1;
                Singleton<EventCenter>.Instance.delaySend(delayShowResultEvent, delayShowResult);

                ViewEvent showEv = new ViewEvent(ViewConstant.ViewId.RACESETTLE, EventConstant.Race.SHOW_CHASE);
                showEv._bundleData.PutObject("raceStatistics", _player.getStatistics());
                showEv._bundleData.PutObject("SceneLoader", _sceneLoader);
				Singleton<EventCenter>.Instance.delaySend(showEv, dealySettdle);
            }
            return base.checkGameEnd();
        }
    }
}
