/*
 * Loads licence levels from license_data into _licenseMap, keyed by each record's _level. The map
 * is never cleared, so a second call throws on the first repeated level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 证书的拥有
    /// </summary>
    public class LicenseDao
    {
        public Dictionary<byte, LicenseData> _licenseMap = new Dictionary<byte, LicenseData>();

        /// <summary>
        /// 加载证书信息
        /// </summary>
        public void loadLicenseData()
        {
            // Recreates the map only if it was set to null; existing entries remain.
            if (_licenseMap == null)
            {
                _licenseMap = new Dictionary<byte, LicenseData>();
            }
            SReader _reader = SReader.Create("System/license_data.xd");
            for (int i = 0; i < _reader.RecordCount; i=i+1)
            {
                LicenseData _data = new LicenseData();
                _data = ReflectionUtil.dezelizebile<LicenseData>(_data,ref _reader);
                _licenseMap.Add(_data._level,_data);
            }
            _reader.Close();
        }
    }
     
}
