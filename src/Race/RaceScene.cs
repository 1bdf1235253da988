/*
 * Enters and leaves the race scene. Any pending guide restart is cleared first. Overlay views are
 * then requested before and after the base enter, depending on the competition type. A handler for
 * the stage-over response is registered on entry and removed on exit.
 */
using UnityEngine;

namespace Race
{
    public class RaceScene : BaseScene
    {
        public RaceScene() { }

        public override void onEnter()
        {
            // On a restart this clears the guide race data, closes any open guide view and drops
            // the current guide, then resets the flag so that the block runs once per restart.
            if (GuideProcess.isRestart)
            {
                Singleton<BusinessManager>.Instance._guideBiz.clearForMath();
                if (Singleton<GuideManager>.Instance._process != null &&
                    Singleton<GuideManager>.Instance._process._guideView != null)
                {
                    Singleton<GuideManager>.Instance._process._guideView.closeAll();
                }
                Singleton<EntityManager>.Instance._guideEnity._curGuide = null;
                GuideProcess.isRestart = false;
            }
            _type = SceneType.RACESCENE;

            // License races skip the race black view; item races get the cut-in and ladder loading
            // views instead of black loading.
            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.LICENSE)
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RACE_BLACK);
            }

            base.onEnter();

            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM)
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.BLACK_LOADING);
            }
            else
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RACE_CUT_IN);
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LADDER_LOADING);
            }

            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.FINISH_BLACK);
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RACE);
            
            NotificationCenter.getInstance().notify(RegNotify.Resume, null);
            NotificationCenter.getInstance().regNotify(NotifyEnum.NETWORK_MESSAGE_STAGE_GOVER_RSP,
                new NotificationCenter.func_notify(func_notify));
        }
        /// <summary>
        /// Always returns false and does not use the message.
        /// </summary>
        private bool func_notify(int notifyId, object o)
        {
            return false;
        }

        public override void onExit()
        {

            // Both race music tracks are stopped before the handler is unregistered and the base
            // exit runs.
            AudioManager.Instance.stop(AudioConstant.RACESCENE_BGM1);
            AudioManager.Instance.stop(AudioConstant.RACESCENE_BGM2);
            NotificationCenter.getInstance().unregNotify(NotifyEnum.NETWORK_MESSAGE_STAGE_GOVER_RSP,
                new NotificationCenter.func_notify(func_notify));
            base.onExit();
        }

    }
}
