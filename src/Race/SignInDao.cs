/*
 * Loads the sign-in reward table into a map keyed by day, and moves the sign-in entity between
 * PlayerPrefsHelper and the EntityManager singleton. loadData clears the signed-in-today flag when
 * the sign-in business logic allows a new sign-in, then saves straight back.
 */
using System.Collections.Generic;

namespace Race
{
    public class SignInDao
    {
        public SignInDao()
        {
        }

        /// <summary>
        /// Public, static and not readonly, so any code can change the key that loadData and
        /// saveData both use.
        /// </summary>
        public static string KEY_SIGN_IN = "SignInEntity";

        #region property
        public Dictionary<byte, SignInData> _signInMap { get; set; }
        #endregion

        /// <summary>
        /// 根据XD加载签到配置
        /// </summary>
        public void loadSignInData()
        {
            if (_signInMap == null)
                _signInMap = new Dictionary<byte, SignInData>();

            SReader sr = SReader.Create("System/signIn_data.xd");
            for (int i = 0; i < sr.RecordCount; i++)
            {
                SignInData data = new SignInData();
                data = (SignInData)ReflectionUtil.dezelizebile(data, ref sr);

                // Each of the three award groups gets a description array and a PropType-to-amount
                // map, both parsed from its raw string fields.
                data._moneyAwardsDescArr = XDParseUtil.parseStringArray(data._moenyAwardsDescStr);
                data._moneyAwardsMap = XDParseUtil.parseDictionary<UserConstant.PropType, int>(data._moneyAwardsStr);

                data._propAwardsDescArr = XDParseUtil.parseStringArray(data._propAwardsDescStr);
                data._propAwardsMap = XDParseUtil.parseDictionary<UserConstant.PropType, int>(data._propAwardsStr);

                data._speicalAwardsDescArr = XDParseUtil.parseStringArray(data._speicalAwardsDescStr);
                data._speicalAwardsMap = XDParseUtil.parseDictionary<UserConstant.PropType, int>(data._speicalAwardsStr);

                // Keyed by _day; a repeated day, or a second call on the same map, throws on Add.
                _signInMap.Add(data._day, data);
            }
            sr.Close();
        }

        /// <summary>
        /// 加载签到数据
        /// </summary>
        public void loadData()
        {
            SignInEntity signInEntity = PlayerPrefsHelper.Get<SignInEntity>(KEY_SIGN_IN);
            if (signInEntity != null)
            {
                Singleton<EntityManager>.Instance._signInEntity = signInEntity;
                // Only a freshly loaded entity is checked; when signing in is allowed again, the
                // flag is reset so today's sign-in can happen.
                if (Singleton<BusinessManager>.Instance._signInBiz.isCanSignInToady())
                {
                    Singleton<EntityManager>.Instance._signInEntity._isSignInToday = false;
                }
            }
            // Runs on every call, even when nothing was stored, writing back whatever
            // _signInEntity EntityManager holds.
            saveData();
        }

        /// <summary>
        /// 保存签到数据
        /// </summary>
        public void saveData()
        {
            PlayerPrefsHelper.Save<SignInEntity>(KEY_SIGN_IN, Singleton<EntityManager>.Instance._signInEntity);
        }
    }
}
