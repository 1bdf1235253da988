/*
 * Debug popup whose buttons each send one server request through the protocol controllers, mostly
 * the ladder one. init binds the Test prefab, then finds each button by its child name and
 * attaches a listener. Request payloads come from the ladder business logic, and some requests
 * take no argument at all.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Race;

namespace Race
{
    public class TestView : PopUpBaseView
    {

        public Button LOGIN;
        public Button PLAYERS_NICK_NAME;
        public Button LADDER_TOP;
        public Button PLAYERS_ARCHIVE;
        public Button RANK_SETTLE;
        public Button MATH_OPPONENT;
        public Button PAY_ORDER;
        public Button AWARD_SELECT;
        public Button AWARD_RECEIVE;
        public Button QUERY_CHANNEL;
        public Button MARQUEE;
        public Button AWARD_MAIL;

        public TestView()
        {
        }

        public override void init()
        {
            base.init();
            // Must run before the Find calls, because they search under the bound _viewObj.
            bindTarget("UI/Prefab/Root/Test");

            // Buttons are found by their generated child names, so renaming a child in the prefab
            // makes Find return null and GetComponent throw.
            PLAYERS_NICK_NAME = ((Transform)_viewObj).Find("Button").GetComponent<Button>();
            UIHelper.addListener(PLAYERS_NICK_NAME, () =>
            {
                // Each press sends a freshly generated random name from the ladder logic.
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.playersNickName(Singleton<BusinessManager>.Instance._ladderBiz.getRandomName());
            });

            PLAYERS_ARCHIVE = ((Transform)_viewObj).Find("Button (1)").GetComponent<Button>();
            // This listener is added directly to onClick rather than through UIHelper.addListener.
            PLAYERS_ARCHIVE.onClick.AddListener(() =>
            {
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.playersArchive(Singleton<BusinessManager>.Instance._ladderBiz.getRandomName());
            });

            LOGIN = ((Transform)_viewObj).Find("Button (2)").GetComponent<Button>();
            UIHelper.addListener(LOGIN, () =>
            {
                Singleton<ProtocolControllerManager>.Instance._loginProtocolController.login();
            });

           
            LADDER_TOP = ((Transform)_viewObj).Find("Button (3)").GetComponent<Button>();
            UIHelper.addListener(LADDER_TOP, () =>
            {
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.ladderTop();
            });


            MATH_OPPONENT = ((Transform)_viewObj).Find("Button (5)").GetComponent<Button>();
            UIHelper.addListener(MATH_OPPONENT, () =>
            {
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.mathOpponent();
            });

            RANK_SETTLE = ((Transform)_viewObj).Find("Button (6)").GetComponent<Button>();
            UIHelper.addListener(RANK_SETTLE, () =>
            {
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.rankSettle();
            });

            AWARD_RECEIVE = ((Transform)_viewObj).Find("Button (7)").GetComponent<Button>();
            UIHelper.addListener(AWARD_RECEIVE, () =>
            {
              Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.awardReceive();
            });

            AWARD_SELECT = ((Transform)_viewObj).Find("Button (8)").GetComponent<Button>();
            UIHelper.addListener(AWARD_SELECT, () =>
            {
                // The button stored as AWARD_SELECT sends awardCheck, the same call MainScene
                // makes on city entry.
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.awardCheck();
            });

            AWARD_MAIL = ((Transform)_viewObj).Find("Button (10)").GetComponent<Button>();
            UIHelper.addListener(AWARD_MAIL, () =>
            {
                // The button stored as AWARD_MAIL sends marquee.
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.marquee();
            });
        }
    }
}
