/*
 * Handles HTTP replies for two protocols and builds payment requests. queryChannel sends a
 * QUERY_CHANNEL request. Its reply sets _isCanOrder on the pay business object when the device
 * channel is listed, and it also picks which product list applies to that channel. pay then either
 * sends a PAY_ORDER request to the server or, when _isCanOrder is false, hands the product
 * straight to _payBiz.pay together with a generated string. A PAY_ORDER reply closes the loop by
 * calling _payBiz.pay with the product read back from the request and the orderId returned by the
 * server.
 */
using System.Linq;

namespace Race
{
    public class PayProtocolController : BaseProtocolController
    {
        public PayProtocolController() : base()
        {

        }

        public override void httpResponseDelegate(HttpResponse response)
        {
            if (response._protocoId == ProtocolId.PAY_ORDER)
            {
                // The reply does not repeat the product, so it is recovered from the request
                // object stored on the response.
                var requestMsg = response._request._po as RechargeOrderReq;
                var responseMsg = response.deserialize<RechargeOrderRes>();

                // payId was set in pay from pid's string form, and converting it here is meant to
                // recover that product id.
                Singleton<BusinessManager>.Instance._payBiz.pay(
                    GenericityUtil.convertType<PayConstant.ProductId>(requestMsg.payId),
                    responseMsg.orderId);
            }
            else if (response._protocoId == ProtocolId.QUERY_CHANNEL)
            {
                var responseMsg = response.deserializeJson<ChannelVo>();

                string mChannelId = Singleton<PlatformManager>.Instance._deviceInfo.getChannelId();

                // An exact string match decides ordering, so a channel id with stray spaces in the
                // list does not match.
                string[] isOrder = XDParseUtil.parseArray<string>(responseMsg.isOrder, ',');
                if (isOrder.Contains(mChannelId))
                {
                    // Only this line sets _isCanOrder, and only to true; a later reply without the
                    // channel leaves an earlier true in place.
                    Singleton<BusinessManager>.Instance._payBiz._isCanOrder = true;
                }

                string[] mChannel1 = XDParseUtil.parseArray<string>(responseMsg.channel1, ',');
                string[] mChannel2 = XDParseUtil.parseArray<string>(responseMsg.channel2, ',');
                string[] mChannel3 = XDParseUtil.parseArray<string>(responseMsg.channel3, ',');
                string[] mChannel4 = XDParseUtil.parseArray<string>(responseMsg.channel4, ',');

                // The groups are tested in order and the first match wins. Example: a channel
                // listed in channel2 and channel4 gets level2.
                if (mChannel1.Contains(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId()))
                {
                    Singleton<BusinessManager>.Instance._payBiz.level = XDParseUtil.parseArray<PayConstant.ProductId>(responseMsg.level1, ',');
                }
                else if (mChannel2.Contains(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId()))
                {
                    Singleton<BusinessManager>.Instance._payBiz.level = XDParseUtil.parseArray<PayConstant.ProductId>(responseMsg.level2, ',');
                }
                else if (mChannel3.Contains(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId()))
                {
                    Singleton<BusinessManager>.Instance._payBiz.level = XDParseUtil.parseArray<PayConstant.ProductId>(responseMsg.level3, ',');
                }
                else if (mChannel4.Contains(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId()))
                {
                    Singleton<BusinessManager>.Instance._payBiz.level = XDParseUtil.parseArray<PayConstant.ProductId>(responseMsg.level4, ',');
                }
                else
                {
                    // With no matching group, level becomes an empty array rather than keeping its
                    // previous value.
                    Singleton<BusinessManager>.Instance._payBiz.level = new PayConstant.ProductId[0];
                }
            }
        }

        public void queryChannel()
        {
            // All three blocking flags are turned off for this request, unlike the PAY_ORDER
            // request, which keeps whatever defaults createRequest sets.
            HttpRequest request = HttpRequest.createRequest(ProtocolId.QUERY_CHANNEL);
            request._isBlock = false;
            request._isBlockStartOpera = false;
            request._isBlockEndOpera = false;
            Singleton<NetworkManager>.Instance._http.sendRequest(request);
        }

        public void pay(PayConstant.ProductId  pid)
        {
            if (Singleton<BusinessManager>.Instance._payBiz._isCanOrder)
            {
                var msg = new RechargeOrderReq();
                // SingleOrDefault returns null when no entry has this id and throws when two
                // entries share it.
                AndroidPayInfoData androidPayInfoData =
                    Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == pid);
                msg.amount = (int)androidPayInfoData._price;
                msg.appVersion = Singleton<PlatformManager>.Instance._deviceInfo.getAppVersionName();
                msg.feeName = androidPayInfoData._name;
                // Joins the 4G and Wi-Fi addresses with "|", with the 4G address first.
                msg.ip = Singleton<PlatformManager>.Instance._deviceInfo.getIpAddress4G() + "|" +
                         Singleton<PlatformManager>.Instance._deviceInfo.getIpAddressWifi();
                msg.mac = Singleton<PlatformManager>.Instance._deviceInfo.getMacAddress();
                msg.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
                // The hash mixes the device id with the current millisecond timestamp; acDate
                // reads the clock again, so the two timestamps can differ.
                msg.md5Value = StringUtil.md5Encrypt(msg.machineId + DateTimeUtil.GetTimestampMS());
                msg.mobileType = Singleton<PlatformManager>.Instance._deviceInfo.getOperatorType();
                msg.payId = pid + "";
                msg.playerId = Singleton<EntityManager>.Instance._userEntity._name;
                // Convert.ToInt32 throws FormatException when the channel id is not numeric text.
                msg.channelId = System.Convert.ToInt32(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId());
                msg.channelOrder = "";
                // These fields are left empty, and the order id comes back from the server in the
                // PAY_ORDER reply.
                msg.orderId = "";
                msg.status = 0;
                msg.acDate = DateTimeUtil.GetTimestampMS() + "";
                msg.clusterId = 1;
                HttpRequest request = HttpRequest.createRequest(ProtocolId.PAY_ORDER, msg);
                Singleton<NetworkManager>.Instance._http.sendRequest(request);
            }
            else
            {
                // When ordering is off, the payment goes ahead locally, with no server round trip
                // and with a generated string in place of a server order id.
                Singleton<BusinessManager>.Instance._payBiz.pay(pid, StringUtil.genUniqueString16bit());
            }
        }
    }
}
