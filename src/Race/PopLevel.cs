/*
 * Level popup that hosts a PopLevelScroll under Level/ScrollView and toggles the Down object each
 * frame from the list's vertical value. It closes on event 31101, the code ManyPeopleRankView
 * sends for LADDER_LEVEL. Every close sends 10706 so that view drops its blur.
 */
namespace Race
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PopLevel : PopUpBaseView
    {
        public Transform _levelTypeCont;
        public Animator _ani;
        public PopLevelScroll _popLevelScroll;
        private Transform _down;
        public PopLevel()
        {
        }

        public override void init()
        {
            base.init();
            this.bindTarget("UI/Prefab/MainScene/Ladder/Level", Singleton<ViewManager>.Instance._UIRoot2D);
            this._levelTypeCont = _viewObj.Find("Level/ScrollView");
            this._down = _viewObj.Find("Level/Down");
            this._ani = this._viewObj.GetComponent<Animator>();
            Button closeBtn = _viewObj.Find("Level/Close/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(closeBtn, delegate
            {
                this.close();
            });
            this._popLevelScroll = new PopLevelScroll(this._levelTypeCont);
  
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // A value of exactly 0 hides Down; any other value shows it.
            if (_popLevelScroll._scrollViewBase._vertical.value == 0)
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
            // Toggles only on a change, which avoids a SetActive call every frame.
            if (_down.gameObject.activeSelf != isShow)
            {
                _down.gameObject.SetActive(isShow);
            }
        }


        public override void close()
        {
            ViewEvent evt = new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, 10706);
            Singleton<EventCenter>.Instance.send(evt);
            base.close();
        }


        public override void onReceive(ViewEvent e)
        {
            int eventType = e._eventType;
            if (eventType != 31101)
            {
            }
            else
            {
                this.close();
            }
        }
    }
}
