// Stand-in for the Android platform's pay and login SDK (SDKBridgeAndroidImpl, which talks to Java):
// a desktop player has no pay SDK, so nothing is ever paid. pay() answers at once the way the SDK
// answers, with a PAY_CALLBACK message "type;JSON" sent to Launcher.receiveMsg (straight to
// payCallback when there is no Launcher), and the result in it is _payResult, which is 0 (not
// paid); payCallback, like the Android bridge, grants the product only for a result of 1.
// login and moreGame have nothing to open and only log; quitApp quits the player.
using Newtonsoft.Json;
using UnityEngine;

namespace Race.Platform
{
    public class DesktopSDKBridge : ISDKBridge
    {
        /// <summary>
        /// The result every payment gets (1 would be paid). Left at 0; only tests change it.
        /// </summary>
        public int _payResult = 0;

        public void login()
        {
            Debug.Log("sdk: login");
        }

        public void quitApp()
        {
            Debug.Log("sdk: quit");
            Application.Quit();
        }

        public void pay(PayDto pay)
        {
            Debug.Log("sdk: pay " + getMsg(pay));
            PayCallbackDto callback = new PayCallbackDto();
            callback._dtType = (int)DtType.PAY_CALLBACK;
            callback._orderId = pay._orderId;
            callback._productId = pay._id;
            callback._payResult = _payResult;
            string msg = (int)DtType.PAY_CALLBACK + ";" + getMsg(callback);
            Launcher launcher = Object.FindObjectOfType<Launcher>();
            if (launcher != null)
            {
                launcher.receiveMsg(msg);
            }
            else
            {
                payCallback(callback);
            }
        }

        public void payCallback(PayCallbackDto callback)
        {
            if (callback._payResult == 1)
            {
                Singleton<BusinessManager>.Instance._payBiz.paySuccess((PayConstant.ProductId)callback._productId);
            }
        }

        public void moreGame()
        {
            Debug.Log("sdk: more games");
        }

        public string getMsg(BaseDto dto)
        {
            return JsonConvert.SerializeObject(dto);
        }
    }
}
