/*
 * Fills two public lists from the data tables "System/device_data.xd" and
 * "System/resolution_data.xd", with one load method per table. Each load opens an SReader on its
 * path and reads RecordCount records. For each record it builds a new object and hands it, with
 * the reader, to ReflectionUtil.dezelizebile, storing the object that call returns. The reader is
 * closed once every record is read.
 */
using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// 设备数据dao: the device table (graphics quality per known CPU/GPU) and the screen resolution
    /// table (small-map offsets per aspect ratio).
    /// </summary>
    public class DeviceDao
    {
        private string _devicePath = "System/device_data.xd";
        private string _resolutionPath = "System/resolution_data.xd";

        public List<DeviceData> _deviceList = new List<DeviceData>();
        public List<ResolutionData> _resolutionList = new List<ResolutionData>();

        /// <summary>
        /// 加载设备配置表
        /// </summary>
        public void loadDeviceData()
        {
            // Cleared first, so calling the load again replaces the list instead of appending a
            // second copy of the table.
            _deviceList.Clear();
            SReader sr = SReader.Create(_devicePath);
            for (int i = 0; i < sr.RecordCount; i++)
            {
                DeviceData data = new DeviceData();
                data = ReflectionUtil.dezelizebile<DeviceData>(data, ref sr);
                _deviceList.Add(data);
            }
            sr.Close();
        }

        /// <summary>
        /// 加载分辨率适配表
        /// </summary>
        public void loadResolutionData()
        {
            // Same clearing as the device list, so a reload leaves one copy of the resolution
            // table.
            _resolutionList.Clear();
            SReader sr = SReader.Create(_resolutionPath);
            for (int i = 0; i < sr.RecordCount; i++)
            {
                ResolutionData data = new ResolutionData();
                data = ReflectionUtil.dezelizebile<ResolutionData>(data, ref sr);
                _resolutionList.Add(data);
            }
            sr.Close();
        }
    }
}
