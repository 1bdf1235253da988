/*
 * Runs a seven-day sign-in. Eligibility is judged from the sign-in entity's count and last day
 * number. signIn advances that count, grants at most one car plus the day's prop awards, and saves
 * both the props and the sign-in data. Day numbers are 1-based, so day n counts as signed once
 * _signInTimes reaches n, and the award tables are keyed by byte day number.
 */
namespace Race
{
    public class SignInBiz
    {
        public SignInBiz()
        {
        }

        public int getSignInDay()
        {
            // Always 0; the entity is not consulted.
            return 0;
        }

        public bool isCanSignInToady()
        {
            // After seven sign-ins no further sign-in is allowed. Otherwise one is allowed when
            // the stored day number is earlier than today's.
            if (Singleton<EntityManager>.Instance._signInEntity._signInTimes >= 7)
            {
                return false;
            }
            return Singleton<EntityManager>.Instance._signInEntity._lastSignInDay < DateTimeUtil.getTodayNum();
        }

        public bool isSignedDay(int day)
        {
            return Singleton<EntityManager>.Instance._signInEntity._signInTimes >= day;
        }

        public bool isToday(int day)
        {
            // The next day to sign is one past the count: with 2 sign-ins, day 3 is today.
            return Singleton<EntityManager>.Instance._signInEntity._signInTimes + 1 == day;
        }

        public void signIn(int day)
        {
            // Entity state is updated before awards are granted. Neither the day nor eligibility
            // is checked here, and day is cast to byte for the table lookup.
            Singleton<EntityManager>.Instance._signInEntity._isSignInToday = true;
            Singleton<EntityManager>.Instance._signInEntity._signInTimes += 1;
            Singleton<EntityManager>.Instance._signInEntity._lastSignInDay = DateTimeUtil.getTodayNum();
            SignInData data = Singleton<DaoManager>.Instance._signInDao._signInMap[(byte)day];
            UserConstant.PropType type = checkDataContainsCar(data);
            if (type != UserConstant.PropType.UNKNOWN)
            {
                // The car's id is the prop table's _refId for that type, cast to short.
                Singleton<BusinessManager>.Instance._mountBiz.gainCar((short)Singleton<DaoManager>.Instance._propDao._propMap[type]._refId);
            }
            // All three award maps go to addProp, the special one included, so a car type found
            // above is also passed there.
            Singleton<BusinessManager>.Instance._userBiz.addProp(data._moneyAwardsMap);
            Singleton<BusinessManager>.Instance._userBiz.addProp(data._propAwardsMap);
            Singleton<BusinessManager>.Instance._userBiz.addProp(data._speicalAwardsMap);
            // Props are saved before the sign-in data.
            Singleton<BusinessManager>.Instance._userBiz.saveProp();
            Singleton<DaoManager>.Instance._signInDao.saveData();
        }

        public UserConstant.PropType checkDataContainsCar(SignInData data)
        {
            // Checks car types in a fixed order and returns the first one found, so a day listing
            // two cars yields only the first; UNKNOWN when none is found.
            UserConstant.PropType type = UserConstant.PropType.UNKNOWN;
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_AE86))
            {
                return UserConstant.PropType.CAR_AE86;
            }
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_BJD))
            {
                return UserConstant.PropType.CAR_BJD;
            }
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_BWM))
            {
                return UserConstant.PropType.CAR_BWM;
            }
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_BNFLN))
            {
                return UserConstant.PropType.CAR_BNFLN;
            }
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_DZ))
            {
                return UserConstant.PropType.CAR_DZ;
            }
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_GTR))
            {
                return UserConstant.PropType.CAR_GTR;
            }
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_LBG))
            {
                return UserConstant.PropType.CAR_LBG;
            }
            if (data._speicalAwardsMap.ContainsKey(UserConstant.PropType.CAR_F40))
            {
                return UserConstant.PropType.CAR_F40;
            }
            return type;
        }

        /// <summary>
        /// 获取下一个持有汽车的奖励天数
        /// </summary>
        /// <returns></returns>
        public byte getNextSpecialDay()
        {
            // Falls back to 7. Example: with special days 3 and 7 and 4 sign-ins, day 3 is passed
            // and the loop stops at 7. With special days 3 and 5 and 6 sign-ins, nothing stops the
            // loop, so the last special day, 5, is returned.
            byte day = 7;
            for (int i = 1; i <= 7; i++)
            {
                SignInData data = Singleton<DaoManager>.Instance._signInDao._signInMap[(byte)i];
                if (data._isSpecialDay)
                {
                    day = data._day;
                    if (Singleton<EntityManager>.Instance._signInEntity._signInTimes < day)
                    {
                        break;
                    }
                }
            }
            return day;
        }

        /// <summary>
        /// 是否是汽车
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool isContainCar(UserConstant.PropType type)
        {
            bool _reault = false;
            // The same eight car types that checkDataContainsCar looks for; any other type gives
            // false.
            switch (type)
            {
                case UserConstant.PropType.CAR_GTR:
                    _reault = true;
                    break;
                case UserConstant.PropType.CAR_LBG:
                    _reault = true;
                    break;
                case UserConstant.PropType.CAR_BNFLN:
                    _reault = true;
                    break;
                case UserConstant.PropType.CAR_DZ:
                    _reault = true;
                    break;
                case UserConstant.PropType.CAR_BJD:
                    _reault = true;
                    break;
                case UserConstant.PropType.CAR_AE86:
                    _reault = true;
                    break;
                case UserConstant.PropType.CAR_BWM:
                    _reault = true;
                    break;
                case UserConstant.PropType.CAR_F40:
                    _reault = true;
                    break;
            }
            return _reault;
        }


    }
}
