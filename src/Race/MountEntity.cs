/*
 * Holds the player's cars, debug tuning values and the last car used. getLastCar fills _lastUseCar
 * on first use with the car of id 7 from the mount business layer and saves it once. Later calls
 * return the stored car.
 */
using System.Collections.Generic;

namespace Race
{
	public class MountEntity
	{
		public MountEntity ()
		{
			_mountInfoDic = new Dictionary<short, MountInfo> ();
			_carOwnDic = new Dictionary<short, CarModIds> ();
		}

		public Dictionary<short, CarModIds> _carOwnDic {
			get;
			set;
		}

		public CarInfo _lastUseCar
		{
			get;
			set;
		}

		//调试数据
		public Dictionary<short, MountInfo> _mountInfoDic
		{
			get;
			set;
		}

        public CarInfo getLastCar()
        {
            if (_lastUseCar == null)
            {
                _lastUseCar = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(7);
                Singleton<DaoManager>.Instance._mountDao.saveLastCar();
            }
            return _lastUseCar;
        }
	}

	public class MountInfo
	{
		public short _carId;
		public float _speedDebug;
		public float _nosDebug;
	}
}
