/*
 * Ladder info popup that shows the season time, reward time and service text from the ladder
 * protocol business object and hosts the award list scroll. Opening it marks the details as seen
 * through saveIsHasChange(false). Each frame it shows the Down object unless the list's vertical
 * value is exactly 0. Closing sends event 10706, so the rank view removes its blur.
 */
namespace Race
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PopLadderInfoView : PopUpBaseView
    {
        private RectTransform _mount;
        private Transform _down;
        public Text _rewardTime;
        public Text _time;
        public Text _service;
        private PopLadderInfoScroll _popLadderInfoScroll;

        public PopLadderInfoView()
        {
        }

        public override void init()
        {
            base.init();
            this.bindTarget("UI/Prefab/MainScene/Ladder/LadderInfoView", Singleton<ViewManager>.Instance._UIRoot2D);
            // The scroll view's RectTransform becomes the parent for the PopLadderInfoScroll rows.
            this._mount = this._viewObj.Find("LadderInfoView/ScrollView").GetComponent<RectTransform>();
            this._down = _viewObj.Find("LadderInfoView/Down");
            this._rewardTime = _viewObj.Find("LadderInfoView/PlayerComInfo/AwardTime").GetComponent<Text>();
            this._time = _viewObj.Find("LadderInfoView/PlayerComInfo/SeasonTime").GetComponent<Text>();
            this._service = _viewObj.Find("LadderInfoView/PlayerComInfo/Service").GetComponent<Text>();
            Button closeBtn = _viewObj.Find("LadderInfoView/Close/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(closeBtn, delegate
            {
                this.close();
            });
            this._popLadderInfoScroll = new PopLadderInfoScroll(this._mount);
            _time.text = Singleton<BusinessManager>.Instance._ladderProtocalBiz.startTime + "-" + Singleton<BusinessManager>.Instance._ladderProtocalBiz.endTime;
            _rewardTime.text=Singleton<BusinessManager>.Instance._ladderProtocalBiz.startRewardTime + "-" + Singleton<BusinessManager>.Instance._ladderProtocalBiz.endRewardTime;
            _service.text = Singleton<BusinessManager>.Instance._ladderProtocalBiz.cont;
            //保存已经看过详情了
            Singleton<EntityManager>.Instance._ladderEntity.saveIsHasChange(false);
        }
         

        public override void onUpdate()
        {
            base.onUpdate();
            if(_popLadderInfoScroll._scrollViewBase._vertical.value==0)
            {
                setAcitive(false);
            }
            else
            {
                setAcitive(true);
            }
        }

        public void setAcitive(bool isShow)
        {
            // SetActive is called only when the state changes, since onUpdate calls this every
            // frame.
            if (_down.gameObject.activeSelf != isShow)
            {
                _down.gameObject.SetActive(isShow);
            }
        }

        public override void close()
        {
            // Event 10706 reaches ManyPeopleRankView, which calls closeBlur; it is sent before
            // base.close runs.
            ViewEvent evt = new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, 10706);
            Singleton<EventCenter>.Instance.send(evt);
            base.close();
        }

        public override void onReceive(ViewEvent e)
        {
            int eventType = e._eventType;
        }
    }
}
