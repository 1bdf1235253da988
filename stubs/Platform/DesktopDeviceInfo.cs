// Stand-in for the Android platform's device information (DeviceInfoAndroidImpl, which asks Java):
// on a desktop player the same facts come from the engine's SystemInfo and Screen and from .NET.
// A desktop has no phone, SIM card or SD card, so those read as empty or zero; the store channel,
// which a phone build carries, is RACE_CHANNEL (a Channel number) when set, else Channel.TEST.
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Race.Platform
{
    public class DesktopDeviceInfo : IDeviceInfo
    {
        private const long MB = 1024 * 1024;

        public string getDeviceProducer()
        {
            return "desktop";
        }

        public string getDeviceModel()
        {
            return Environment.MachineName;
        }

        public string getCpuModel()
        {
            return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount;
        }

        public string getCpuArchitectureType()
        {
            return RuntimeInformation.ProcessArchitecture.ToString();
        }

        public CpuFeatureType getCpuFeature()
        {
            // The feature levels are ARM ones; other processors have none of them.
            Architecture arch = RuntimeInformation.ProcessArchitecture;
            return arch == Architecture.Arm || arch == Architecture.Arm64 ? CpuFeatureType.NEON : CpuFeatureType.UNKNOWN;
        }

        public int getCpuCoresNum()
        {
            return Environment.ProcessorCount;
        }

        public float getCpuMaxFreq()
        {
            return 0f;
        }

        public float getCpuMinFreq()
        {
            return 0f;
        }

        public float getCpuCurFreq()
        {
            return 0f;
        }

        public float getCpuTotalFreq()
        {
            return 0f;
        }

        public short getTotalMemory()
        {
            return toMB(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes);
        }

        public short getRemainMemory()
        {
            GCMemoryInfo info = GC.GetGCMemoryInfo();
            return toMB(info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
        }

        public short getRomTotalSize()
        {
            return 0;
        }

        public short getRomRemainSize()
        {
            return 0;
        }

        public short getSDCardTotalSize()
        {
            return 0;
        }

        public short getSDCardRemainSize()
        {
            return 0;
        }

        public string getGpuModel()
        {
            return SystemInfo.graphicsDeviceName;
        }

        public string getGpuVendor()
        {
            return SystemInfo.graphicsDeviceVendor;
        }

        public string getGpuVersion()
        {
            return SystemInfo.graphicsDeviceVersion;
        }

        public long getGpuMemorySize()
        {
            return SystemInfo.graphicsMemorySize;
        }

        public string getSystemVersion()
        {
            return Environment.OSVersion.VersionString;
        }

        public string getAppVersion()
        {
            // There is no separate SDK on a desktop: the game's own version stands for it.
            return VersionConstant.CLIENT_VERSION_NAME;
        }

        public string getResolution()
        {
            return Screen.width + "*" + Screen.height;
        }

        public string getMacAddress()
        {
            return string.Empty;
        }

        public long getNetworkTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public string getDeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public string getOperatorType()
        {
            return "0";
        }

        public string getPhoneNumber()
        {
            return "0";
        }

        public string getIpAddress4G()
        {
            return string.Empty;
        }

        public string getIpAddressWifi()
        {
            return string.Empty;
        }

        public string getChannelId()
        {
            return Environment.GetEnvironmentVariable("RACE_CHANNEL") ?? ((int)Channel.TEST).ToString();
        }

        public string getAppVersionName()
        {
            return VersionConstant.CLIENT_VERSION_NAME;
        }

        public string getAppVersionCode()
        {
            return VersionConstant.CLIENT_VERSION_CODE.ToString();
        }

        public short getCurMemory()
        {
            return toMB(Environment.WorkingSet);
        }

        private static short toMB(long bytes)
        {
            return (short)Math.Clamp(bytes / MB, 0, short.MaxValue);
        }
    }
}
