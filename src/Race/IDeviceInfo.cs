/*
 * Device and app facts that the platform reports: hardware, memory and storage, versions, network
 * addresses, the device id and the store channel id (a number written as a string).
 */
namespace Race
{
    public interface IDeviceInfo
    {
        string getDeviceProducer();

        string getDeviceModel();

        string getCpuModel();

        string getCpuArchitectureType();

        CpuFeatureType getCpuFeature();

        int getCpuCoresNum();

        float getCpuMaxFreq();

        float getCpuMinFreq();

        float getCpuCurFreq();

        float getCpuTotalFreq();

        short getTotalMemory();

        short getRemainMemory();

        short getRomTotalSize();

        short getRomRemainSize();

        short getSDCardTotalSize();

        short getSDCardRemainSize();

        string getGpuModel();

        string getGpuVendor();

        string getGpuVersion();

        long getGpuMemorySize();

        string getSystemVersion();

        string getAppVersion();

        string getResolution();

        string getMacAddress();

        long getNetworkTime();

        string getDeviceId();

        string getOperatorType();

        string getPhoneNumber();

        string getIpAddress4G();

        string getIpAddressWifi();

        string getChannelId();

        string getAppVersionName();

        string getAppVersionCode();

        short getCurMemory();
    }
}
