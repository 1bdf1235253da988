/*
 * Holds one day of the sign-in reward table. Money, prop and special rewards each come three ways:
 * a raw config string, a dictionary from prop type to amount, and a description string with an
 * array split from it. Every reward dictionary therefore holds at most one amount per prop type,
 * and _isSpecialDay marks whether the special group is set for this day.
 */
using System.Collections.Generic;

namespace Race
{
    public class SignInData
    {
        /// <summary>
        /// Sets nothing, so every string, dictionary and array starts null until loading code
        /// parses the config strings into them.
        /// </summary>
        public SignInData()
        { }
        /// <summary>
        /// 重要属性 普通签到的第几天
        /// </summary>
        public byte _day { get; set; }
        /// <summary>
        /// 普通签到货币奖励字符串
        /// </summary>
        public string _moneyAwardsStr { get; set; }
        /// <summary>
        /// 普通签到货币奖励字典
        /// </summary>
        public Dictionary<UserConstant.PropType, int> _moneyAwardsMap { get; set; }
        /// <summary>
        /// 普通签到货币描述的字符串
        /// </summary>
        public string _moenyAwardsDescStr { get; set; }
        /// <summary>
        /// 普通签到货币描述的数组
        /// </summary>
        public string[] _moneyAwardsDescArr { get; set; }
        /// <summary>
        /// 普通道具奖励字符串
        /// </summary>
        public string _propAwardsStr { get; set; }
        /// <summary>
        /// 普通道具奖励字典
        /// </summary>
        public Dictionary<UserConstant.PropType, int> _propAwardsMap { get; set; }
        /// <summary>
        /// 普通道具描述字符串
        /// </summary>
        public string _propAwardsDescStr { get; set; }
        /// <summary>
        /// 普通道具描述字符串
        /// </summary>
        public string[] _propAwardsDescArr { get; set; }
        /// <summary>
        /// 当天是否有特殊奖励
        /// </summary>
        public bool _isSpecialDay { get; set; }
        /// <summary>
        /// 特殊奖励字符串
        /// </summary>
        public string _speicalAwardsStr { get; set; }
        /// <summary>
        /// 特殊奖励字典
        /// </summary>
        public Dictionary<UserConstant.PropType, int> _speicalAwardsMap { get; set; }
        /// <summary>
        /// 特殊奖励字符串
        /// </summary>
        public string _speicalAwardsDescStr { get; set; }
        /// <summary>
        /// 特殊奖励数组
        /// </summary>
        public string[] _speicalAwardsDescArr { get; set; }
    }
}
