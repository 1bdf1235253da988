/*
 * Implements ISDKBridge with empty bodies: login, quit, payment, payment callback and more-games
 * calls do nothing, and getMsg always returns an empty string.
 */
namespace Race
{
    public class SDKBridgeiOSImpl : ISDKBridge
    {
        public SDKBridgeiOSImpl()
        {
        }

        public void login()
        {
        }

        public void quitApp()
        {
        }

        public void pay(PayDto pay)
        {
        }

        public void payCallback(PayCallbackDto callback)
        {
        }

        public void moreGame()
        {
        }

        public string getMsg(BaseDto dto)
        {
            return string.Empty;
        }
    }
}
