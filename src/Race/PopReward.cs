/*
 * Shows the ladder season-reward popup. init binds the Reward prefab, caches the Down hint, the
 * scrollbar and the IText content, registers showInfo as the text's listener, and loads
 * _seasonAwardInfo from the ladder entity. Each update copies the text's size onto its Content
 * parent so the scroll area matches the text, then repositions the text inside it. Down is shown
 * unless the scrollbar value is 0. Event 31001 closes, and closing sends 10706 to the
 * MANY_PEOPLE_RANK view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopReward : PopUpBaseView
    {
        private Transform _down;
        private IText _content;
        private RectTransform _contentParent;
        private RectTransform _myText;
        private Animator _ani;
        private Scrollbar _bar;

        public PopReward()
        {

        }

        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/MainScene/Ladder/Reward");
            _down = _viewObj.Find("Reward/Down");
            // The Scrollbar component sits on the node named Text under Reward/text, not on the
            // scroll view's content text.
            _bar = _viewObj.Find("Reward/text/Text").GetComponent<Scrollbar>();
            _ani = _viewObj.GetComponent<Animator>();
            Button _close = _viewObj.Find("Reward/Close/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(_close, delegate()
            {
                close();
            });
            _contentParent = _viewObj.Find("Reward/text/ScrollView/Content").GetComponent<RectTransform>();
            _content = _viewObj.Find("Reward/text/ScrollView/Content/Text").GetComponent<IText>();
            _myText = _content.GetComponent<RectTransform>();
            _content.addListener(showInfo);
            _content.text = Singleton<EntityManager>.Instance._ladderEntity._seasonAwardInfo;
        }

        /**<summary>关闭 </summary>**/
        public override void close()
        {
            ViewEvent _viewEvent = new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, 10706);
            Singleton<EventCenter>.Instance.send(_viewEvent);
            base.close();
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // Content takes the text's full size so the ScrollView can scroll across all of it.
            _contentParent.sizeDelta = _content.GetComponent<RectTransform>().sizeDelta;
            // Offsets the text by half its size; for example, a 400×900 text is placed at (200,
            // -450).
            _myText.anchoredPosition = new Vector2(_myText.sizeDelta.x / 2, -_myText.sizeDelta.y / 2);
            if (_bar.value == 0)
            {
                if (_down.gameObject.activeSelf)
                {
                    _down.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!_down.gameObject.activeSelf)
                {
                    _down.gameObject.SetActive(true);
                }

            }
            base.onUpdate();
        }
        /// <summary>
        /// Passes s to D.c when a is true, otherwise the literal "null"; pos is not read.
        /// </summary>
        public void showInfo(string s, Vector2 pos, bool a)
        {
            if (a)
            {
                D.c(s);
            }
            else
            {
                D.c("null");
            }
        }
        /// <summary>
        /// Same state-change guard as the other popups, though onUpdate here switches Down
        /// directly.
        /// </summary>
        public void setAcitive(bool isShow)
        {
            if (_down.gameObject.activeSelf != isShow)
            {
                _down.gameObject.SetActive(isShow);
            }
        }
        /**<summary>响应函数 </summary>**/
        public override void onReceive(ViewEvent e)
        {
            switch (e._eventType)
            {
                case 31001:
                    close();
                    break;
                default:
                    break;
            }
        }

        void refresh()
        {
        }
    }
}
