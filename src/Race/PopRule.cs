/*
 * Shows the ladder rules popup. init binds the Rule prefab under the 2D UI root, wires the close
 * button, and fills the text from entry 2 of the common DAO's _commonDic. The inner Content rect's
 * height is matched to the text's height in init and again on every update, so the scroll area
 * follows the text after its size changes. Event 30701 closes, and closing sends 10706 to the
 * MANY_PEOPLE_RANK view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopRule : PopUpBaseView
    {
        Text _ruleText;

        private Animator _ani;

        public PopRule()
        {
        }

        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/MainScene/Ladder/Rule", Singleton<ViewManager>.Instance._UIRoot2D);
            _ani = _viewObj.GetComponent<Animator>();
            RectTransform _content = _viewObj.Find("Rule/ScrollView/ScrollRect/Content/Content").GetComponent<RectTransform>();
            _ruleText = _viewObj.Find("Rule/ScrollView/ScrollRect/Content/Content/Text").GetComponent<Text>();
            // Runs before the text is assigned below, so this first height comes from the text as
            // it is in the prefab; onUpdate brings it in line afterward.
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, _ruleText.rectTransform.sizeDelta.y);
            Button _close = _viewObj.Find("Rule/Close/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(_close, delegate()
            {
                close();
            });
            // The rule text is entry 2 of _commonDic.
            _ruleText.text= Singleton<DaoManager>.Instance._commonDao._commonDic[2];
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
            // Looks the rect up again by path on every update; only its height changes, and the
            // width is kept.
            RectTransform _content = _viewObj.Find("Rule/ScrollView/ScrollRect/Content/Content").GetComponent<RectTransform>();
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, _ruleText.rectTransform.sizeDelta.y);
        }

        /**<summary>响应函数 </summary>**/
        public override void onReceive(ViewEvent e)
        {
            switch (e._eventType)
            {
                case 30701:
                    close();
                    break;
                default:
                    break;
            }
        }
    }
}
