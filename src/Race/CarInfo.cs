/*
 * Describes one race car: its identity, mod part IDs and physics tuning, plus values derived from
 * them. The turning values are computed from _operationPerformance and _collisionRatio, either
 * stored or based on a speed that is passed in. Each change/resume pair scales a stat by (1 +
 * perc) and then divides it back out. cloneSelf builds a new CarInfo from a chosen set of fields.
 */
using UnityEngine;

namespace Race
{
    public class CarInfo
    {
        public float _accRatio;
        public float _turnRatio;
        public float _driftRatio;
        public float _collisionRatio;
        public CarModIds _modIds;
        /// <summary>
        /// Kind of car; UNKNOWN is the value a new CarInfo starts with.
        /// </summary>
        public enum CarType
        {
            UNKNOWN,
            PLAYER,
            NPC,
            GHOST
        }

        public CarInfo()
        {
            _carModInfo = new CarModInfo();
            _modIds = new CarModIds();
        }

        //CarMod里面的几个参数，自己的车只有这个，CarInfo是真正的"车"
        public long _carUID
        {
            get;
            set;
        }
        public CarModInfo _carModInfo
        {
            get;
            set;//CarMod模块的几个参数，具体内容查看model/carmod
		}
        public float _suspParam
        {
            get;
            set;
        }

        //NPC属性
        public short _aiGroupId
        {
            get;
            set;
        }

        //物理属性
        public float _maxTurnTime
        {
            // Float division; for example _operationPerformance 1000 gives 3000 / 1500 = 2.
            get { return (3000 / (500 + _operationPerformance)); }
        }
        public float _minTurnRadius
        {
            // Example: _collisionRatio 1 and _operationPerformance 0 give 30000 * 1 / 3000 = 10.
            get { return (30000 * Mathf.Sqrt(_collisionRatio) / (3000 + _operationPerformance)); }
        }

        /// <summary>
        /// Uses a speed-based term in place of _operationPerformance: v is multiplied by 3.6 to
        /// convert m/s to km/h. Example: v 10, const6 6, const1600 1600 give 6 * 36 + 1600 = 1816,
        /// so 3000 / 2316 ≈ 1.30.
        /// </summary>
        public float maxTurnTime(float v, float const6, float const1600)
        {
            return (3000 / (500 + (const6 * v * 3.6f + const1600)));
        }
        /// <summary>
        /// Same speed-based term as maxTurnTime, applied to the radius formula of _minTurnRadius.
        /// </summary>
        public float minTurnRadius(float v, float const6, float const1600)
        {
            return (30000 * Mathf.Sqrt(_collisionRatio) / (3000 + (const6 * v * 3.6f + const1600)));
        }
        /// <summary>
        /// 新的性能指标计算公式，km/h的 换算成MPS。 
        /// </summary>
        /// <returns></returns>
        public int getPRValue()
        {
            // The sum is computed in double, then the cast truncates toward zero. Example:
            // _maxSpeed 50 with the other two at 0 gives 180 / 1.46 ≈ 123.29, then times 3 minus
            // 900 ≈ -530.1, so -530; the result can be negative.
            return (int)((_maxSpeed*3.6 / 1.46 + _maxAcc / 0.189 + _maxSpeedNosBase / 0.0016)*3-900);
        }

        /// <summary>
        /// Scales by (1 + perc): 100 with perc 0.2 becomes 120, and resumeSpeedPref(0.2) then
        /// brings it back to 100, up to float rounding.
        /// </summary>
        public void changeSpeedPref(float perc)
        {
            _maxSpeed += _maxSpeed * perc;
        }
        public void changeNosPref(float perc)
        {
            _nosPerformance += _nosPerformance * perc;
        }
        public void changeAccPref(float perc)
        {
            _maxAcc += _maxAcc * perc;
        }

        /// <summary>
        /// Only undoes the matching change call when it gets the same perc.
        /// </summary>
        public void resumeSpeedPref(float perc)
        {
            _maxSpeed /= 1f + perc;
        }
        public void resumeNosPref(float perc)
        {
            _nosPerformance /= 1f + perc;
        }
        public void resumeAccPref(float perc)
        {
            _maxAcc /= 1f + perc;
        }
     
        public short _carID
        {
            get;
            set;
        }
        
        public CarType _carType
        {
            get;
            set;
        }
        /// <summary>
        /// Packs six IDs into 5-bit slots: car ID in bits 0–4, shell shifted by 5, wheel by 10,
        /// spoiler by 15, empennage by 20 and airport by 25. For example car 3 with shell 2 gives
        /// 64 | 3 = 67. The slots stay apart only while each ID is below 32.
        /// </summary>
        public ulong _carCacheImgID
        {
            get
            {
                ulong carshell = (ulong) _modIds._carShell;
                ulong carwheel = (ulong) _modIds._carWheel;
                ulong carspoiler = (ulong) _modIds._carSpoiler;
                ulong careMpennage = (ulong) _modIds._carEmpennage;
                ulong carAirport = (ulong) _modIds._carAirport;
                ulong carId = (ulong) _carID;
                ulong mID = (carAirport << 25) | (careMpennage << 20) | (carspoiler << 15) | (carwheel << 10) | (carshell << 5) | carId;
                return mID;
            }
        }

        //之所以不用CarInfo作为深拷贝的参数是为了，_carMod不能被删除
        public CarInfo cloneSelf()
		{
			// The clone keeps constructor defaults for _aiGroupId, _currentSpeedBase,
			// _nosDuringRatio, _scale, _id, _integral and _curRoleId; everything else listed below
			// is carried over.
			CarInfo info = new CarInfo();
			info._carUID = _carUID;
			info._carModInfo = _carModInfo;
			info._modIds = _modIds;
			
			info._accRatio = _accRatio;
			info._turnRatio = _turnRatio;
			info._driftRatio = _driftRatio;
			info._collisionRatio = _collisionRatio;
			info._carID = _carID;
			
			info._modIds._carShell = _modIds._carShell;
			info._modIds._carWheel = _modIds._carWheel;
			info._modIds._carAirport = _modIds._carAirport;
			info._modIds._carSpoiler = _modIds._carSpoiler;
			info._modIds._carEmpennage = _modIds._carEmpennage;
			info._modIds._carAirModel = _modIds._carAirModel;
			
			info._maxSpeed = _maxSpeed;
			info._maxAcc = _maxAcc;
			info._nosPerformance = _nosPerformance;
			info._operationPerformance = _operationPerformance;
            info._suspParam = _suspParam;

			info._maxSpeedNosBase = _maxSpeedNosBase;
			info._maxAccNosBase = _maxAccNosBase;
			
			info._maxAccDebug = _maxAccDebug;
			info._maxSpeedDebug = _maxSpeedDebug;
			info._nosTimeDebug = _nosTimeDebug;
			info._nosPerformanceDebug = _nosPerformanceDebug;
            info._suspParam = _suspParam;

			info._nickName = _nickName;

            info._carType = _carType;
            info._headId = _headId;
            
			return info;
		}

        //物理属性
        public float _maxSpeed
        {
            get;
            set;//极速，决定单位时间内行进的路程
        }
        public float _maxAcc
        {
            get;
            set;
        }
        public float _nosPerformance
        {
            get;
            set;//喷射属性，影响喷射时的极速和能维持的喷射时间
        }
        public float _operationPerformance
        {
            get;
            set;//操作属性，影响转向半径和转向时间
        }

        public float _maxSpeedNosBase
        {
            get;
            set;
        }

        public float _maxAccNosBase
        {
            get;
            set;
        }

        public float _currentSpeedBase
        {
            get;
            set;
        }

        public float _nosDuringRatio
        {
            get;
            set;
        }


        //debug wifi列表中显示出来的属性
        public float _maxSpeedDebug
        {
            get;
            set;
        }
        public float _maxAccDebug
        {
            get;
            set;
        }
        public float _nosTimeDebug
        {
            get;
            set;
        }
        public float _nosPerformanceDebug
        {
            get;
            set;
        }
		/// <summary>
		/// Defaults to 1; cloneSelf does not carry it over.
		/// </summary>
		public float _scale = 1;
		public string _nickName = System.String.Empty;
		public int _headId;
		public string _id;
		public int _integral;
		public int _curRoleId ;
    }

}
