/*
 * Moves the pay entity between PlayerPrefsHelper and the EntityManager singleton, and loads the
 * Android pay info table into a list.
 */
using System.Collections.Generic;

namespace Race
{
    public class PayDao
    {
        public PayDao()
        {
        }

        #region property
        public List<AndroidPayInfoData> _payInfoList { get; set; }
        #endregion

        #region 常量
        private const string KEY_PAY_ENTITY = "PayEntity";
        #endregion

        public void loadData()
        {
            // A null result leaves the _payEntity EntityManager already holds in place.
            PayEntity payEntity = PlayerPrefsHelper.Get<PayEntity>(KEY_PAY_ENTITY);
            if (payEntity != null)
            {
                Singleton<EntityManager>.Instance._payEntity = payEntity;
            }
        }

        public void saveData()
        {
            PlayerPrefsHelper.Save<PayEntity>(KEY_PAY_ENTITY, Singleton<EntityManager>.Instance._payEntity);
        }

        /// <summary>
        /// 加载充值信息
        /// </summary>
        public void loadPayInfo()
        {
            // Created only on the first call, so later calls append the whole table again rather
            // than replacing it.
            if (_payInfoList == null)
                _payInfoList = new List<AndroidPayInfoData>();

            SReader sr = SReader.Create("Pay/payInfo_android.xd");
            for (int i = 0; i < sr.RecordCount; i++)
            {
                AndroidPayInfoData data = new AndroidPayInfoData();
                // One AndroidPayInfoData per record, added in file order.
                data = (AndroidPayInfoData)ReflectionUtil.dezelizebile(data, ref sr);
                _payInfoList.Add(data);
            }
            sr.Close();
        }
    }
}
