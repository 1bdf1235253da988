/*
 * Loads the commodity table into a short-keyed dictionary and fills each entry's propType by
 * casting its numeric type field.
 */
using System.Collections.Generic;

namespace Race
{
    public class CommodityInfo
    {
		public short id { get; set;}

        public string name { get; set; }

        public string des { get; set; }

		//type=1，钱类型. type=2.游戏道具
		public int type { get; set; }

        public int price { get; set; }

        /// <summary>
        /// A plain field, not a property, and set only in loadData from type, so it is meaningful
        /// only after loading.
        /// </summary>
        public UserConstant.PropType propType;
    }

    public class CommodityDao
    {
        public Dictionary<short, CommodityInfo> CommodityDic { get; private set; }

        /// <summary>
        /// Fixed commodity ids with the same short type as the CommodityDic keys.
        /// </summary>
        public const short RAGE = 0;
        public const short GHOST = 1;
        public const short BOSSY = 2;

        public void loadData()
        {
            SReader sReader = SReader.Create("System/commodity_data.xd");
            // A new dictionary is created on each call, so loading again replaces the old entries;
            // a repeated id within the file makes Add throw.
            CommodityDic = new Dictionary<short, CommodityInfo>();
            for (int index = 0; index < sReader.RecordCount; index++) {
                CommodityInfo CommodityInfo = new CommodityInfo();
                CommodityInfo = ReflectionUtil.dezelizebile(CommodityInfo, ref sReader);
                // An enum cast never fails, so a type with no matching PropType member still
                // stores its raw number.
                CommodityInfo.propType = (UserConstant.PropType)CommodityInfo.type;
                CommodityDic.Add(CommodityInfo.id, CommodityInfo);
            }
            sReader.Close();
        }
    }
}
