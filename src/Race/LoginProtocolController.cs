/*
 * Sends the login log request and handles its reply. login sends only when the "unfirstLogin"
 * preference is true. It fills a LoginLogRequest with device id, operator, phone number, app
 * version, channel, network time and device model, then sends it in the background. The reply
 * handler deserializes the LOGIN response and only logs that it arrived.
 */
using System;
using UnityEngine;

namespace Race
{
    public class LoginProtocolController : BaseProtocolController
    {
        #region Response

        /// <summary>
        /// Only LOGIN replies are handled; any other protocol id passes through untouched.
        /// </summary>
        public override void httpResponseDelegate(Race.HttpResponse response)
        {
            if (response._protocoId == ProtocolId.LOGIN)
            {
                CommonResponse resp = response.deserialize<CommonResponse>();

                Debug.Log("Receive Login Response");
            }
        }
        #endregion

        #region Request


        /// <summary>
        /// 登入
        /// </summary>
        public  void login()
        {
            // When the flag is false or was never saved, the method returns without sending. The
            // ladder archive success handler calls login before it saves this flag.
            bool isNovice = PlayerPrefsHelper.GetBool("unfirstLogin");
            if (isNovice)
            {
                LoginLogRequest request = new LoginLogRequest();
                request.machineId= Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
                request.mobileType = Singleton<PlatformManager>.Instance._deviceInfo.getOperatorType(); ;
                request.mobileNum =Singleton<PlatformManager>.Instance._deviceInfo.getPhoneNumber(); ;
                request.appVersion = Singleton<PlatformManager>.Instance._deviceInfo.getAppVersionName();
                // int.Parse throws a FormatException on a non-numeric channel id before the
                // request is sent.
                request.channelId = int.Parse(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId());
                request.expParam =string.Empty;
                request.loginTime = Convert.ToString(Singleton<PlatformManager>.Instance._deviceInfo.getNetworkTime());
    			Debug.Log("当前设备ID:" + request.machineId);
                if (!isNovice)
                {
                    request.mark = 1;
                }
                else {
                    request.mark = 0;
                }
                request.mobileBrandType = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceModel();
                request.mobileNum = Singleton<PlatformManager>.Instance._deviceInfo.getPhoneNumber();
                request.mobileType = Singleton<PlatformManager>.Instance._deviceInfo.getOperatorType();
                request.writeTime =Convert.ToString(Singleton<PlatformManager>.Instance._deviceInfo.getNetworkTime());
                HttpRequest httpRequest = HttpRequest.createRequest(ProtocolId.LOGIN, request);//创建协议请求
                // Sent through sendRequestBackground. The LOGIN reply comes back to
                // httpResponseDelegate above.
                Singleton<NetworkManager>.Instance._http.sendRequestBackground(httpRequest);//发送协议请求
            }

        }
        #endregion
    }
}
