using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Race;
namespace Race
{
    /// <summary>
    /// mod数据
    /// </summary>
    public class ModData
    {
        /// <summary>
        /// ID
        /// </summary>
        public short _modID { get; set; }

        //（1：车壳 ，2：轮子，3：尾翼，4：引擎盖， 5：空包，6：空气动力学模版）
        public ModConstant.ModType _modType { get; set; }


        /// <summary>
        /// 小图标名称
        /// </summary>
        public string _icon { get; set; }


        /// <summary>
        /// 名称
        /// </summary>
        public string _text { get; set; }


        /// <summary>
        /// 描述
        /// </summary>
        public string _describe { get; set; }

        /// <summary>
        /// 改装界面图片
        /// </summary>
        public string _iconName { get; set; }

        /// <summary>
        /// The color as a list of floats, one value per channel.
        /// </summary>
        public List<float> _color { get; set; }

        /// <summary>
        /// 改装界面图片
        /// </summary>
        public string _iconColorTwo { get; set; }

        /// <summary>
        /// The color for _iconColorTwo, as a list of floats per channel.
        /// </summary>
        public List<float> _colorTwo { get; set; }

        /// <summary>
        /// 购买方式 //1钻石 2金币
        /// </summary>
        public byte _priceType { get; set; }


        /// <summary>
        /// 价格
        /// </summary>
        public int _price { get; set; }


        /// <summary>
        /// 是否可以购买
        /// </summary>
        public byte _canBuy { get; set; }

        /// <summary>
        /// 改装界面布件
        /// </summary>
        public string _garagePrefab { get; set; }

        /// <summary>
        /// 比赛场景布件
        /// </summary>
        public string _gamePrefab { get; set; }

        /// <summary>
        /// 一级所有车壳的摆件资源路径 2级
        /// </summary>
        public Dictionary<short, string> _garagePrefabDic { get; set; }

        /// <summary>
        /// 比赛场景布件路径
        /// </summary>
        public Dictionary<short, string> _gamePrefabDic { get; set; }

        /// <summary>
        /// 抽奖车index
        /// </summary>
        public short _lotteryIndex { get; set; }


        /// <summary>
        /// 速度最大值
        /// </summary>
        public float _maxSpeed { get; set; }

        /// <summary>
        /// 加速值
        /// </summary>
        public float _maxAcc { get; set; }

        /// <summary>
        /// 氮气时间
        /// </summary>
        public float _nosPerformance { get; set; }

        /// <summary>
        /// 操控性
        /// </summary>
        public float _operationPerformance { get; set; }

        /// <summary>
        /// 赛车摆件 放的位置
        /// </summary>
        public string _lotteryPositionStr { get; set; }

        /// <summary>
        /// 赛车摆件 放的位置
        /// </summary>
        public Vector3 _lotteryPosition { get; set; }

        /// <summary>
        /// 赛车摆件 的缩放
        /// </summary>
        public string _lotteryScaleStr { get; set; }

        /// <summary>
        /// 赛车摆件 的缩放
        /// </summary>
        public Vector3 _lotteryScale { get; set; }
    }
}
