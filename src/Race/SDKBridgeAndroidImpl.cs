/*
 * Sends SDK requests to Java as a type number plus the request serialised to JSON, all through one
 * static receiveMsg method. Payment success comes back through payCallback, which pay also calls
 * directly in free mode.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Race
{
    public class SDKBridgeAndroidImpl : AndroidBridge, ISDKBridge
    {
        protected override string javaClassName
        {
            get { return "com.caldevik.challengecar.base.platform.JavaCSharpBridge"; }
        }

        public void login()
        {
            LoginDto dto = new LoginDto();
            dto._dtType = (int)DtType.LOGIN;
            string param = getMsg(dto);
            callStatic("receiveMsg", dto._dtType, param);
        }

        public void quitApp()
        {
            QuitAppDto dto = new QuitAppDto();
            dto._dtType = (int)DtType.QUIT_APP;
            string param = getMsg(dto);
            callStatic("receiveMsg", dto._dtType, param);
        }

        public void pay(PayDto pay)
        {
            // pay keeps _dtType as the caller set it and sends that value as the message type.
            PayDto dto = pay;
            dto._orderId = StringUtil.genUniqueString16bit();
            // In free mode the request never reaches Java: a callback with result 1 and the
            // product ID taken from dto._id is built and handled at once.
            if (!DebugConfig.s_isFree)
            {
                string param = getMsg(dto);
                callStatic("receiveMsg", dto._dtType, param);
            }
            else
            {
                PayCallbackDto callback = new PayCallbackDto();
                callback._orderId = dto._orderId;
                callback._dtType = (int)DtType.PAY_CALLBACK;
                callback._payResult = 1;
                callback._productId = dto._id;
                payCallback(callback);
            }
        }

        public void payCallback(PayCallbackDto callback)
        {
            // Only a result of 1 counts as success, and any other value is ignored; the product ID
            // is cast to PayConstant.ProductId as it stands.
            if (callback._payResult == 1)
            {
                Singleton<BusinessManager>.Instance._payBiz.paySuccess((PayConstant.ProductId)callback._productId);
            }
        }


        public void moreGame()
        {
            MoreGameDto dto = new MoreGameDto();
            dto._dtType = (int)DtType.MORE_GAME;
            string param = getMsg(dto);
            callStatic("receiveMsg", dto._dtType, param);
        }

        public string getMsg(BaseDto dto)
        {
            string param = JsonConvert.SerializeObject(dto);
            return param;
        }
    }
}
