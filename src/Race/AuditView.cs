/*
 * Review notice pop-up whose single confirm button closes it and then switches scene through the
 * login pop-up.
 */
using Race;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace Race
{
    /// <summary>
    /// 过审视图界面试图
    /// </summary>
    public class AuditView : PopUpBaseView
    {
        private Button _closeBtn;

        public AuditView()
        {
        }

        public override void init()
        {
            bindTarget("UI/Prefab/Audit/AuditView", Singleton<ViewManager>.Instance._UIRoot2D);
            // layout must follow bindTarget, since it looks up children of _viewObj.
            layout();
        }

        private void layout()
        {
            _closeBtn = _viewObj.Find("Bg/SureBtn").GetComponent<Button>();
            UIHelper.addListener(_closeBtn, new UnityAction(closeView));
        }

        private void closeView()
        {
            // Requires the login pop-up to be registered; otherwise the as cast yields null.
            close();
            (Singleton<ViewManager>.Instance._popUpViewManager.getViewById(ViewConstant.ViewId.LOGIN) as LoginView).changeScene();
        }
    }
}
