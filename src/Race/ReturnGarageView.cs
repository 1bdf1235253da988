/*
 * Shows a popup that asks whether to leave for the garage. On creation it sends event 31604 to the
 * license settle view and reads a car id from message 61. Confirm first closes every 2D popup
 * except the resource bar and marquee, noting whether a settle popup was among them. It then posts
 * the car id back and opens the garage in a way that depends on the current first view. Cancel
 * only closes this popup and sends 31604 again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Race
{
    /**
     * ReturnGarageView class.
     * Popup asking to return to the garage.
     */
    public class ReturnGarageView : PopUpBaseView
    {
        /**
         * The confirm button.
         */
        public Button _confirmBtn;
        /**
         * The cancel button.
         */
        public Button _cancelBtn;

        private enum ReturnType
        {
            main = 0,
            stage,
            rank,
            settle
        }

        public bool _isSettle;
        public short _carId;
        /**
         * ReturnGarageView construct function.
         */
        public ReturnGarageView()
            : base()
        {
            initView();
        }



        /**
         * Init the view.
         * Initialize the view.
         */
        public void initView()
        {

            _viewID = ViewConstant.ViewId.RETURN_GARAGE_POPVIEW;

            bindTarget("UI/Prefab/MainScene/Garage/ReturnGarageView", Singleton<ViewManager>.Instance._UIRoot2D);

            _confirmBtn = _viewObj.Find("Bg/ConfirmBtn").GetComponent<Button>();
            _cancelBtn = _viewObj.Find("Bg/CancelBtn").GetComponent<Button>();
            UIHelper.addListener(_confirmBtn, confirmBtnOnClick);
            UIHelper.addListener(_cancelBtn, cancelBtnOnClick);
            //锁住汽车许可界面的表现
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE_SETTEL, 31604));

            // Held until confirm, when closeFirstView posts it back under the same message id.
            _carId = (short)NotificationCenter.getInstance().recvMessage(61);
        }

        /// <summary>
        /// closeAllPopView must run first, because it sets _isSettle, which closeFirstView reads.
        /// </summary>
        public void confirmBtnOnClick()
        {
            closeAllPopView();
            closeFirstView();
        }

        /// <summary>
        /// Main or level switches the main scene to the last used car, shows the garage and opens
        /// it with VIEWNAME MAINVIEW. Many-people rank notifies the resource bar and opens the
        /// garage with MANYPEOPLE. Failing those, a closed settle popup sets the view id to garage
        /// and reloads the main scene; otherwise nothing is opened.
        /// </summary>
        public void closeFirstView()
        {
            NotificationCenter.getInstance().postMessage(61, _carId);
            ViewConstant.ViewId _viewId = Singleton<ViewManager>.Instance._firstViewManager._curView._viewID;
            if (_viewId == ViewConstant.ViewId.MAIN)
            {
                ((MainScene)Singleton<LogicSceneManager>.Instance._curScene)._mainSceneManager.changeMainSceneCar(Singleton<EntityManager>.Instance._mountEntity._lastUseCar);
                ((MainScene)Singleton<LogicSceneManager>.Instance._curScene)._mainSceneManager.hideOrShowGarage(true);
                Bundle bundle = new Bundle();
                bundle.Putstring("VIEWNAME", "MAINVIEW");
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GARAGE, bundle);
            }
            else if (_viewId == ViewConstant.ViewId.LEVEL)
            {
                ((MainScene)Singleton<LogicSceneManager>.Instance._curScene)._mainSceneManager.changeMainSceneCar(Singleton<EntityManager>.Instance._mountEntity._lastUseCar);
                ((MainScene)Singleton<LogicSceneManager>.Instance._curScene)._mainSceneManager.hideOrShowGarage(true);
                Bundle bundle = new Bundle();
                bundle.Putstring("VIEWNAME", "MAINVIEW");
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GARAGE, bundle);
            }
            else if (_viewId == ViewConstant.ViewId.MANY_PEOPLE_RANK)
            {
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31712));
                Bundle bundle = new Bundle();
                bundle.Putstring("VIEWNAME", "MANYPEOPLE");
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GARAGE, bundle);
            }
            else if (_isSettle)
            {
                Singleton<ViewManager>.Instance._viewId = ViewConstant.ViewId.GARAGE;
                SceneManager.GetInstance().LoadScene(SceneType.MAINSCENE, false);
            }
        }

        /// <summary>
        /// Counts down so the remaining indices stay valid if closing an entry removes it from the
        /// list. This popup is closed too if it is listed.
        /// </summary>
        public void closeAllPopView()
        {
            List<PopUpBaseView> curView = Singleton<ViewManager>.Instance._popUpViewManager._popUp2DViewList;
            for (int i = curView.Count - 1; i >= 0; i--)
            {
                if (curView[i]._viewID == ViewConstant.ViewId.ITEM_SETTLE ||
                    curView[i]._viewID == ViewConstant.ViewId.LICENSE_SETTEL ||
                    curView[i]._viewID == ViewConstant.ViewId.RACESETTLE)
                {
                    // Only records that a settle popup was open; it is closed by the check below
                    // like any other popup.
                    _isSettle = true;
                }
                if (curView[i]._viewID != ViewConstant.ViewId.RESOURCE_BAR &&
                    curView[i]._viewID != ViewConstant.ViewId.MARQUEE)
                {
                    curView[i].close();
                }
            }
        }

        /// <summary>
        /// Sends 31604 again after closing, the same event initView sent when the popup opened.
        /// </summary>
        public void cancelBtnOnClick()
        {
            close();
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE_SETTEL, 31604));
        }
    }
}
