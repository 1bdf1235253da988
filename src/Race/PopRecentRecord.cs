/*
 * Shows the ladder recent-record popup. init binds the ReacentRecord prefab, caches the scroll
 * mount and the Down hint, wires the close button and builds a PopRecentRecordScroll over the
 * mount; it sends no data request. onUpdate keeps Down visible unless the vertical value is 0.
 * Event 30901 closes, and closing sends 10706 to the MANY_PEOPLE_RANK view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopRecentRecord : PopUpBaseView
    {
        Transform _mount;
        Transform _down;
        Animator _ani;
        public PopRecentRecordScroll _popRecentRecordScroll;

        public PopRecentRecord()
        {
            
        }
  
        public override void init()
        {
            base.init();
            // Binds without a parent argument, unlike PopRankingList and PopRule, which pass the
            // 2D UI root.
            bindTarget("UI/Prefab/MainScene/Ladder/ReacentRecord");
            _mount = _viewObj.Find("ReacentRecord/ScrollView");
            _down = _viewObj.Find("ReacentRecord/Down");
            _ani = _viewObj.GetComponent<Animator>();
            Button _close = _viewObj.Find("ReacentRecord/Close/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(_close, delegate()
            {
                close();
            });
            _popRecentRecordScroll = new PopRecentRecordScroll(_mount);
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (_popRecentRecordScroll._scrollViewBase._vertical.value == 0)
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
            // Switches the hint only when the state differs, since onUpdate calls this every
            // update.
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
                case 30901:
                    close();
                    break;
                default:
                    break;
            }
        }
    }
}
