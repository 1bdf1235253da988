/*
 * Runs the ladder top-ranking popup. init binds the prefab under the 2D UI root, caches its
 * widgets, wires the close and refresh buttons, builds the rank scroll list and issues the
 * ladderTop request. Events arrive through onReceive: 30802 fills the player panel with the first
 * top-list entry and rebuilds the list, 30804 shows the player that a row sent, and 30801 closes.
 * onUpdate toggles the Down hint from the scrollbar value, and close sends event 10706 to the
 * MANY_PEOPLE_RANK view before the base close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopRankingList : PopUpBaseView
    {
        private Transform _mount;
        private Text _name;
        private Text _pr;
        private Image _car;
        private Image _head;
        private Animator _ani;
        private Transform _down;
        private PopRankingListScroll _popRankingListScroll;
        public PopRankingList()
        {
        }

        public override void init()
        {
            base.init();
            // bindTarget comes first because every lookup below goes through _viewObj.
            bindTarget("UI/Prefab/MainScene/Ladder/RankingList", Singleton<ViewManager>.Instance._UIRoot2D);
            _mount = _viewObj.Find("RankingList/ScrollView");
            _pr = _viewObj.Find("RankingList/PlayerComInfo/PR").GetComponent<Text>();
            _name = _viewObj.Find("RankingList/PlayerComInfo/Name").GetComponent<Text>();
            _car = _viewObj.Find("RankingList/PlayerComInfo/PlayerCar/Image").GetComponent<Image>();
            _down = _viewObj.Find("RankingList/Down");
            _head = _viewObj.Find("RankingList/PlayerComInfo/Head").GetComponent<Image>();
            _ani = _viewObj.GetComponent<Animator>();
            Button _close = _viewObj.Find("RankingList/Close/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(_close, delegate()
            {
                close();
            });
            Button _refreshBtn = _viewObj.Find("RankingList/RefreshBtn").GetComponent<Button>();
            UIHelper.addListener(_refreshBtn, delegate()
            {
                refresh();
            });
            // The scroll list is built before the first refresh so the 30802 branch of onReceive
            // has a list to refresh.
            _popRankingListScroll = new PopRankingListScroll(_mount);
            refresh();
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // The Down hint is hidden only when the vertical value is exactly 0 and shown for any
            // other value.
            if (_popRankingListScroll._scrollViewBase._vertical.value == 0)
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
            // Calls SetActive only when the state actually changes, since onUpdate calls this on
            // every update.
            if (_down.gameObject.activeSelf != isShow)
            {
                _down.gameObject.SetActive(isShow);
            }
        }

        /**<summary>关闭 </summary>**/
        public override void close()
        {
            ViewEvent _viewEvent = new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, 10706);
            Singleton<EventCenter>.Instance.send(_viewEvent);
            base.close();
        }

        /**<summary>响应函数 </summary>**/
        public override void onReceive(ViewEvent e)
        {
            switch (e._eventType)
            {
                case 30801:
                    close();
                    break;
                case 30802:
                    // Closes the tip view, then shows the first top-list player. An empty list
                    // leaves the panel unchanged, but the scroll list is still refreshed.
                    Singleton<CommonViewManager>.Instance.closeTipView();
                    if (Singleton<EntityManager>.Instance._ladderEntity._topListList.Count > 0)
                    {
                        setInfo(Singleton<EntityManager>.Instance._ladderEntity._topListList[0]);
                    }
                    _popRankingListScroll.refresh();
                    break;
                case 30804:
                    // The bundle carries the LadderPlayer that a row put in; the cast throws if it
                    // holds another type.
                    setInfo((LadderPlayer)e._bundleData.GetObject());
                    break;
                default:
                    break;
            }
        }

        public void setInfo(LadderPlayer info)
        {
            _head.enabled = true;
            // The sprite number is _roleId + 1, so roleId 0 loads the atlas sprite numbered 1.
            _head.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Ladder/manyPeople", "duoRen_mingXingTouXiang" + (info._roleId + 1) + ".png");
            _name.text = info._name;
            _pr.text = "PR " + info._carInfo.getPRValue();
            // The car image is not set here; carImageCallback applies it when getCarImage delivers
            // the sprite.
            Singleton<CarImagePool>.Instance.getCarImage(info._carInfo, carImageCallback, CameraType.TOP);

        }
        public void carImageCallback(ulong id, Sprite tex)
        {
            // Checks the image target is still present before showing it, since the callback may
            // run some time after the request.
            if (_car != null && _car.gameObject != null)
            {
                _car.gameObject.SetActive(true);
                _car.sprite = tex;
            }
        }

        void refresh()
        {
            // Only issues the ladderTop request; nothing on screen changes in this method.
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.ladderTop();
        }
    }
}
