/*
 * Collects device, CPU, memory, storage, GPU, network and app details, mostly by calling static
 * Java methods through AndroidBridge and partly from Unity's SystemInfo. Unity finds each Java
 * method by name and by a signature built from the argument and return types, so the generic type
 * in each call has to agree with the Java return type. Nothing is cached, so each getter makes a
 * fresh call.
 */
using UnityEngine;

namespace Race
{
    public class DeviceInfoAndroidImpl : AndroidBridge, IDeviceInfo
    {
        protected override string javaClassName
        {
            get { return "com.caldevik.challengecar.base.platform.PlatformManager"; }
        }

        public string getDeviceProducer()
        {
            return callStatic<string>("getDeviceProducer");
        }

        public string getDeviceModel()
        {
            return callStatic<string>("getDeviceModel");
        }

        public string getCpuModel()
        {
            return callStatic<string>("getCpuModel");
        }

        public string getCpuArchitectureType()
        {

            string architectureType = callStatic<string>("getCpuArchitectureType");
            return architectureType;
        }

        public CpuFeatureType getCpuFeature()
        {
            // The Java int is cast straight to CpuFeatureType, and C# allows an int with no
            // matching enum member, so such a value comes back as is rather than failing.
            CpuFeatureType feature = (CpuFeatureType)callStatic<int>("getCpuFeature");
            return feature;
        }

        public int getCpuCoresNum()
        {

            return callStatic<int>("getCpuCoresNum");
        }

        public float getCpuMaxFreq()
        {

            return callStatic<float>("getCpuMaxFreq");
        }

        public float getCpuMinFreq()
        {

            return callStatic<float>("getCpuMinFreq");
        }

        public float getCpuCurFreq()
        {

            return callStatic<float>("getCpuCurFreq");
        }

        public float getCpuTotalFreq()
        {

            return callStatic<float>("getCpuTotalFreq");
        }

        public short getTotalMemory()
        {

            // Memory and storage sizes come back as short, so each must fit in -32768 to 32767 in
            // whatever unit the Java side uses.
            return callStatic<short>("getTotalMemory");
        }

        public short getRemainMemory()
        {

            return callStatic<short>("getRemainMemory");
        }

        public short getRomTotalSize()
        {

            return callStatic<short>("getRomTotalSize");
        }

        public short getRomRemainSize()
        {

            return callStatic<short>("getRomRemainSize");
        }

        public short getSDCardTotalSize()
        {

            return callStatic<short>("getSDCardTotalSize");
        }

        public short getSDCardRemainSize()
        {

            return callStatic<short>("getSDCardRemainSize");
        }

        public string getGpuModel()
        {
            // GPU details come from Unity, not from Java, and graphicsMemorySize is an int that is
            // widened to long here.
            return UnityEngine.SystemInfo.graphicsDeviceName;
        }

        public string getGpuVendor()
        {
            return UnityEngine.SystemInfo.graphicsDeviceVendor;
        }

        public string getGpuVersion()
        {
            return UnityEngine.SystemInfo.graphicsDeviceVersion;
        }

        public long getGpuMemorySize()
        {
            return UnityEngine.SystemInfo.graphicsMemorySize;
        }

        public string getSystemVersion()
        {
            return callStatic<string>("getSystemVersion");
        }

        public string getAppVersion()
        {
            // The app version is read from the Java method named getSDKVersion; getAppVersionName
            // and getAppVersionCode below each call their own Java method.
            return callStatic<string>("getSDKVersion");
        }

        public string getResolution()
        {
            return callStatic<string>("getResolution");
        }

        public string getMacAddress()
        {
            return callStatic<string>("getMacAddress");
        }

        public long getNetworkTime()
        {
            return callStatic<long>("getNetworkTime");
        }

        public string getDeviceId()
        {
            // The device ID comes from Unity's deviceUniqueIdentifier, not from the Java class.
            return UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }

        public string getOperatorType()
        {
            // The Java method name here differs from this getter's name.
            return callStatic<string>("getOperateType");
        }

        public string getPhoneNumber()
        {
            string phoneNumber = callStatic<string>("getPhoneNumber");
            // Only the empty string is replaced: an empty result becomes "0", while a null result
            // is not equal to string.Empty and is returned as null.
            if (phoneNumber != string.Empty)
            {
                return phoneNumber;
            }
            return "0";
        }

        public string getIpAddress4G()
        {
            // The 4G address comes from the Java method getSimCardIpAddress.
            return callStatic<string>("getSimCardIpAddress");
        }

        public string getIpAddressWifi()
        {
            return callStatic<string>("getWifiIpAddress");
        }

        public string getChannelId()
        {
            return callStatic<string>("getChannelId");
        }

        public string getAppVersionName()
        {
            return callStatic<string>("getAppVersionName");
        }


        public string getAppVersionCode()
        {
            return callStatic<string>("getAppVersionCode");
        }


        public short getCurMemory()
        {
            return callStatic<short>("getCurMemory");
        }
    }
}
