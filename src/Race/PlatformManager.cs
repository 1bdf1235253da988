/*
 * The platform the game runs on: device facts (_deviceInfo), the pay/login SDK (_sdkBridge) and
 * native pop-ups (_uiThread). On Android these are the Java-backed implementations, after the Java
 * platform context is set up; on any other player they are the desktop stand-ins of
 * Race.Platform (no pay SDK there: a payment always comes back unpaid).
 */
using Race.Platform;
using UnityEngine;

namespace Race
{
    public class PlatformManager : Singleton<PlatformManager>
    {
        public IDeviceInfo _deviceInfo { get; private set; }

        public ISDKBridge _sdkBridge { get; private set; }

        public IUIThread _uiThread { get; private set; }

        public PlatformManager()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                new AndroidContext().initPlatformContext();
                _deviceInfo = new DeviceInfoAndroidImpl();
                _sdkBridge = new SDKBridgeAndroidImpl();
                _uiThread = new AndroidUIThread();
            }
            else
            {
                _deviceInfo = new DesktopDeviceInfo();
                _sdkBridge = new DesktopSDKBridge();
                _uiThread = new DesktopUIThread();
            }
        }

        /// <summary>
        /// Fits the 2D UI to the screen. The layout is made for a 16:9 screen; on a narrower one
        /// the UI root is scaled down so the whole layout width stays on screen.
        /// </summary>
        public void screenAdapter()
        {
            Transform uiRoot = Singleton<ViewManager>.Instance._UIRoot2D;
            if (uiRoot == null || Screen.height <= 0)
            {
                return;
            }
            float aspect = (float)Screen.width / Screen.height;
            float scale = Mathf.Min(1f, aspect / QualityManager.DESIGN_ASPECT);
            uiRoot.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
