using System.Collections.Generic;
using System.Xml.Serialization;
using Race;

namespace Race
{
    public class MountData
    {
        /// <summary>
        /// ID
        /// </summary>
        public short _mountID { get; set; }

        /// <summary>
        /// 图标名称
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
        /// 颜色
        /// </summary>
        public short _frameColor { get; set; }

        /// <summary>
        /// 模型名称
        /// </summary>
        public string _model { get; set; }

        /// <summary>
        /// The logo image name.
        /// </summary>
        public string _logo { get; set; }

        /// <summary>
        /// 品质
        /// </summary>
        public byte _quality { get; set; }

        /// <summary>
        /// 国家
        /// </summary>
        public byte _country { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public byte _type { get; set; }

        /// <summary>
        /// 难度
        /// </summary>
        public byte _rare { get; set; }

        /// <summary>
        /// 最大升级等级
        /// </summary>
        public int _maxlvl { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public int _price { get; set; }

        /// <summary>
        /// The payment type for _price.
        /// </summary>
        public byte _priceType { get; set; }

        /// <summary>
        /// 价格 人民币
        /// </summary>
        public int _priceRMB { get; set; }

        /// <summary>
        /// 车类型
        /// </summary>
        public byte _cartype { get; set; }

        /// <summary>
        /// 车壳
        /// </summary>
        public string _shell { get; set; }
        /// <summary>
        /// Each part string above has a list of short ids beside it, parsed from that string.
        /// </summary>
        public List<short> _shellList;

        /// <summary>
        /// 轮子
        /// </summary>
        public string _wheel { get; set; }
        public List<short> _wheelList;

        /// <summary>
        /// 尾翼
        /// </summary>
        public string _spoiler { get; set; }
        public List<short> _spoilerList;

        /// <summary>
        /// 引擎盖
        /// </summary>
        public string _empennage { get; set; }
        public List<short> _empennageList;

        /// <summary>
        /// 空包
        /// </summary>
        public string _airport { get; set; }
        public List<short> _airportList;

        /// <summary>
        /// 空气动力学模型
        /// </summary>
        public string _airModel { get; set; }
        public List<short> _airModelList;

        /// <summary>
        /// 加速度比率
        /// </summary>
        public float _accRatio { get; set; }

        /// <summary>
        /// 转向比率
        /// </summary>
        public float _turnRatio { get; set; }

        /// <summary>
        /// 漂移比率
        /// </summary>
        public float _driftRatio { get; set; }

        /// <summary>
        /// 碰撞系数
        /// </summary>
        public float _collideRatio { get; set; }

        /// <summary>
        /// 车照片，用于抽奖车面板显示
        /// </summary>
        public string _carIcon { get; set; }

        /// <summary>
        /// 氮气初始数量
        /// </summary>
        public int _nosNum { get; set; }

        /// <summary>
        /// 赛车摆件资源路径，为抽取到后显示
        /// </summary>
        public string _prefab { get; set; }

        /// <summary>
        /// 最大操控限速
        /// </summary>
        public float _maxSpeed { get; set; }

        /// <summary>
        /// 最大加速度
        /// </summary>
        public float _maxAcc { get; set; }

        /// <summary>
        /// 氮气倍率
        /// </summary>
        public float _nosPerformance { get; set; }

        /// <summary>
        /// 操控性
        /// </summary>
        public float _operationPerformance { get; set; }

        /// <summary>
        /// 属性指标最大上限
        /// </summary>
        public float _maxSpeedRate { get; set; }

        /// <summary>
        /// 属性指标最大上限
        /// </summary>
        public float _maxAccRate { get; set; }

        /// <summary>
        /// 属性指标影响值
        /// </summary>
        public float _currentSpeedRate { get; set; }

        /// <summary>
        /// 氮气持续时间
        /// </summary>
        public float _nosDuring { get; set; }

        /// <summary>
        /// 抗压力
        /// </summary>
        public float _suspParam { get; set; }

        /// <summary>
        /// 镜头系数
        /// </summary>
        public float _cameraParam { get; set; }

        /// <summary>
        /// 赛车摆件路径，用于购买后车辆信息显示
        /// </summary>
        public string _productIcon { get; set; }
    }
}
