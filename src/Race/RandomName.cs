/*
 * Popup where the player types or randomizes a ladder nickname and registers it with the server.
 * Confirm checks the text locally and sends it through the ladder protocol controller. The rest of
 * the flow runs through events in onReceive. A build request is answered with playersArchive for
 * the same text. An accept saves the name locally, closes the popup and tells the supply view to
 * update. The rank and close paths send RECENT_RANK to the many-people rank view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Race
{
    /// <summary>
    /// 完善名字
    /// </summary>
    public class RandomName : PopUpBaseView
    {
        InputField _inPutName;
        public RandomName()
        {

        }
        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/MainScene/Ladder/RandomNameView", Singleton<ViewManager>.Instance._UIRoot2D);
            _inPutName = _viewObj.Find("RandomNBg/Name").GetComponent<InputField>();
            initEvent();
        }

        private void initEvent()
        {
            //确定名字
            Button confirmBtn = _viewObj.Find("RandomNBg/ConfirmBtn").GetComponent<Button>();
            UIHelper.addListener(confirmBtn, confirmName);

            //随机名字
            Button randomBtn = _viewObj.Find("RandomNBg/RandomBtn").GetComponent<Button>();
            UIHelper.addListener(randomBtn, randomName);

            //关闭页面
            Button closeBtn = _viewObj.Find("RandomNBg/Close").GetComponent<Button>();
            // Closing by hand also sends RECENT_RANK, as the QUALIFYING_GET_RANK event path does.
            UIHelper.addListener(closeBtn, () => { close(); Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, (int)ViewConstant.EventType.RECENT_RANK)); });
        }

        //确定名字
        private void confirmName()
        {
            // Checks run in this order: empty, reserved name, bad words. The first failure shows a
            // tip and nothing is sent.
            if (_inPutName.text.Length == 0)
            {
                Singleton<CommonViewManager>.Instance.showTip("当前名字为空！");
                return;
            }
            // This exact one-character name is rejected with a duplicate-nickname tip.
            if (_inPutName.text == "你")
            {
                Singleton<CommonViewManager>.Instance.showTip("昵称重复!");
                return;
            }
            if (Singleton<BusinessManager>.Instance._ladderBiz.isHadBadWorld(_inPutName.text))
            {
                Singleton<CommonViewManager>.Instance.showTip("当前包含不文明用语！");
                return;
            }
            // No result is handled here; the answer comes back as one of the QUALIFYING events in
            // onReceive.
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.playersNickName(_inPutName.text);
        }

        //随机生成名字
        private void randomName()
        {
            // Only fills the field; the name still has to be confirmed.
            _inPutName.text = Singleton<BusinessManager>.Instance._ladderBiz.getRandomName();
        }

        //	保存玩家名字
        public void savePlayerName()
        {
            // Reads the field again, so the saved name is whatever it holds when the accept event
            // arrives.
            string name = _inPutName.text;
            if (name != null)
            {
                Singleton<BusinessManager>.Instance._userBiz.savePlayerName(name);
            }
        }

        public override void onReceive(ViewEvent e)
        {
            base.onReceive(e);
            switch (e._eventType)
            {
                case (int)ViewConstant.EventType.QUALIFYING_GET_RANK:
                    {
                        Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, (int)ViewConstant.EventType.RECENT_RANK));
                        close();
                    }
                    break;
                case (int)ViewConstant.EventType.QUALIFYING_ACCEPT:
                    {
                        savePlayerName();
                        close();
                        Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.SUPPLY, (int)ViewConstant.EventType.SUPPLY_UPDATE));
                    }
                    break;
                case (int)ViewConstant.EventType.QUALIFYING_NOTICE:
                    {
                        // Only hides the wait view.
                        Singleton<CommonViewManager>.Instance.showWaitView(false);
                    }
                    break;
                case (int)ViewConstant.EventType.QUALIFYING_BUILD:
                    {
                        // The archive request reads the field text again, so any edit made after
                        // confirming is what gets sent.
                        Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.playersArchive(_inPutName.text);
                    }
                    break;
                case (int)ViewConstant.EventType.QUALIFYING_BUILD_FAIL:
                    {
                        Singleton<CommonViewManager>.Instance.showTip("建档失败!");
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }
    }
}
