/*
 * Loads the prop table into _propMap, keyed by prop type.
 */
using System.Collections.Generic;

namespace Race
{
    public class PropDao
    {
        public PropDao()
        {
        }

        #region property
        public Dictionary<UserConstant.PropType, PropData> _propMap { get; set; }
        #endregion

        public void loadPropData()
        {
            if (_propMap == null)
                _propMap = new Dictionary<UserConstant.PropType, PropData>();

            SReader sr = SReader.Create("System/prop_data.xd");
            for (int i = 0; i < sr.RecordCount; i++)
            {
                PropData data = new PropData();
                data = (PropData)ReflectionUtil.dezelizebile(data, ref sr);
                // The stored integer _idInt is cast to PropType for the key; a repeated value, or
                // a second call on the same map, throws on Add.
                data._id = (UserConstant.PropType)data._idInt;
                _propMap.Add(data._id, data);
            }
            sr.Close();
        }
    }
}
