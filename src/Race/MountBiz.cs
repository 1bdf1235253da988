/*
 * Manages the player's cars: buying them with gold or through the payment flow, recording
 * ownership and the last used car, and building CarInfo objects with part ids, prefab names and
 * performance values taken from the mount DAO's car table. Car rows are reached by list position
 * in _cars (getCarDataById), by a scan matching _mountID, or through the _playerls dictionary
 * (getCarModIds, getCarBuyType, randGetCar). Ownership is kept in the mount entity's _carOwnDic
 * and saved through the mount DAO after each change. The performance methods change the CarInfo
 * they are given, combining base stats with part, role, role-collection and tuning factors, and
 * garageViewCarInfo reads the PR value from that result.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace Race
{
	/// <summary>
	/// Holds no state of its own: every method reads or writes the shared EntityManager, DaoManager
	/// and BusinessManager singletons, so results depend on their current contents.
	/// </summary>
	public class MountBiz
	{
		public MountBiz ()
		{
		}

		//获得物理购买坐骑的方法
		public bool buyCar (short carId)
		{
			// carId is used as a position in the _cars list, not matched against _mountID.
			MountData data = this.getCarDataById (carId);
			int price = data._price;
			// Only price types 1 and 3 are paid in gold here; any other type returns false and
			// leaves gold untouched.
			if (data._priceType == 1 || data._priceType == 3) {
				// The purchase goes ahead when gold is at least the price; e.g. 500 gold with
				// price 500 leaves 0.
				if (price <= Singleton<EntityManager>.Instance._userEntity._propMap [UserConstant.PropType.GOLD]) {
					Singleton<EntityManager>.Instance._userEntity._propMap [UserConstant.PropType.GOLD] -= price;
					// The gold deduction is saved before gainCar adds the car and saves ownership
					// separately.
					Singleton<DaoManager>.Instance._userDao.saveProp ();
					this.gainCar (carId);
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}

		}

		//获得充值购买坐骑的方法
		public void buyCarOfRMB (short carId)
		{
			MountData data = this.getCarDataById (carId);
			int price = data._price;
			// Starts payment for the product mapped from the car id, then runs the achievement
			// check; this method neither takes currency nor grants the car itself.
			PayConstant.ProductId pid = Singleton<BusinessManager>.Instance._payBiz.getPIdByCarId (carId);
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay (pid);
			Singleton<BusinessManager>.Instance._achievementBiz.checkAll ();
			return;
		}

		//获得坐骑的方法
		public void gainCar (short carId)
		{
			// An already owned car returns early, so a repeated grant neither replaces its stored
			// part ids nor saves the mods again.
			if (Singleton<EntityManager>.Instance._mountEntity._carOwnDic.ContainsKey (carId)) {
				return;
			}

			// Default part ids come from the _playerls entry: first shell, first wheel, every
			// other slot zero.
			CarModIds ids = Singleton<BusinessManager>.Instance._mountBiz.getCarModIds (carId);
			Singleton<EntityManager>.Instance._mountEntity._carOwnDic.Add (carId, ids);
			// Only the default shell and wheel go through the mod service before the owned-car
			// list is saved.
			Singleton<BusinessManager>.Instance._modBiz.saveMod (ModConstant.ModType.SHELL, ids._carShell);
			Singleton<BusinessManager>.Instance._modBiz.saveMod (ModConstant.ModType.WHEEL, ids._carWheel);
			Singleton<DaoManager>.Instance._mountDao.saveOwnCars ();
		}

		//根据ID获取坐骑数据
		public MountData getCarDataById (short carId)
		{
			// Index access: the id must be a valid position in _cars, or List throws
			// ArgumentOutOfRangeException.
			return Singleton<DaoManager>.Instance._mountDao._cars [carId];
		}

		//根据ID获取坐骑品质
		public byte getCarQuality (short carId)
		{

			MountData data = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById (carId);
			return data._quality;
		}

		//保存拥有的坐骑
		public void saveOwnCar (short carId)
		{
			// Unlike gainCar there is no ownership check, and the stored part ids are a new
			// CarModIds with its defaults rather than the car's first shell and wheel.
			CarModIds modIds = new CarModIds ();
			Singleton<EntityManager>.Instance._mountEntity._carOwnDic.Add (carId, modIds);
			Singleton<DaoManager>.Instance._mountDao.saveOwnCars ();
		}

		//保存最后一次选中的坐骑
		public void saveLastCar (short carId)
		{
			// The stored last car is rebuilt from table defaults by getCarInfoByID, so it has the
			// first shell and wheel, not parts the player fitted.
			CarInfo info = this.getCarInfoByID (carId);
			Singleton<EntityManager>.Instance._mountEntity._lastUseCar = info;
			Singleton<DaoManager>.Instance._mountDao.saveLastCar ();
		}

		//获得坐骑信息
		public CarInfo carInfo (MountData data)
		{
			// Returns null only for null data; otherwise every field below comes from data and the
			// mod tables.
			CarInfo info = null;
			if (data != null) {
				info = new CarInfo ();
				info._carUID = 0L;
				info._carID = data._mountID;
				// Shell and wheel are the first entries of the car's lists; spoiler, empennage and
				// airport ids are zero and their prefab names empty.
				info._modIds._carShell = data._shellList [0];
				info._modIds._carWheel = data._wheelList [0];
				info._modIds._carSpoiler = 0;
				info._modIds._carEmpennage = 0;
				info._modIds._carAirport = 0;
				// Each of shell and wheel gives two prefab names: _gamePrefab for the race and
				// _garagePrefab for the fields ending in H.
				info._carModInfo._carShell = Singleton<BusinessManager>.Instance._modBiz.getshellDataById (data._shellList [0])._gamePrefab;
				info._carModInfo._carWheel = Singleton<BusinessManager>.Instance._modBiz.getWheelDataById (data._wheelList [0])._gamePrefab;
				info._carModInfo._carShellH = Singleton<BusinessManager>.Instance._modBiz.getshellDataById (data._shellList [0])._garagePrefab;
				info._carModInfo._carWheelH = Singleton<BusinessManager>.Instance._modBiz.getWheelDataById (data._wheelList [0])._garagePrefab;
				info._carModInfo._carAirport = string.Empty;
				info._carModInfo._carEmpennage = string.Empty;
				info._carModInfo._carSpoiler = string.Empty;
				// Stats are copied unchanged from the table; no part or role bonus is applied,
				// unlike getCarPerformanceByMod.
				info._maxSpeed = data._maxSpeed;
				info._maxAcc = data._maxAcc;
				info._nosPerformance = data._nosPerformance;
				info._operationPerformance = data._operationPerformance;
				info._accRatio = data._accRatio;
				info._turnRatio = data._turnRatio;
				info._driftRatio = data._driftRatio;
				info._collisionRatio = data._collideRatio;
				info._maxAccNosBase = data._maxAccRate;
				info._maxSpeedNosBase = data._maxSpeedRate;
				info._currentSpeedBase = data._currentSpeedRate;
				info._suspParam = data._suspParam;
				// 设置NOS血条的 增长时间倍数
				info._nosDuringRatio = data._nosDuring * Singleton<BusinessManager>.Instance._roleBiz.getNosAccTimeRatio ();
			}
			return info;
		}

		public CarInfo getCarInfo (short id, CarModIds ids)
		{
			MountData data = getCarDataById (id);
			CarInfo info = new CarInfo ();
			info._carID = id;
			// Stores ids.cloneSelf() rather than the caller's object, and the prefab names are
			// resolved by the mod service from those ids for this car id.
			info._modIds = ids.cloneSelf ();
			info._carModInfo = Singleton<BusinessManager>.Instance._modBiz.getCarModInfoByIds (ids, id);
			return info;
		}

		public CarInfo getCarInfoByID (short ID)
		{
			// Starting from a new MountData means that, when no row matches, this default object
			// reaches carInfo, so carInfo's null branch is never taken from here.
			MountData data = new MountData ();
			List<MountData> cars = Singleton<DaoManager>.Instance._mountDao._cars;
			// Linear scan by _mountID, unlike getCarDataById which uses list position; the first
			// match wins.
			for (int i = 0; i < cars.Count; i++) {
				if (cars [i]._mountID == ID) {
					data = cars [i];
					break;
				}
			}
			return carInfo (data);
		}

		public int getNOSNumByID (long ID)
		{
			// ID is a long compared with each _mountID; with no match the _nosNum of a new
			// MountData is returned.
			MountData data = new MountData ();
			List<MountData> cars = Singleton<DaoManager>.Instance._mountDao._cars;
			for (int i = 0; i < cars.Count; i++) {
				if (cars [i]._mountID == ID) {
					data = cars [i];
					break;
				}
			}
			return data._nosNum;
		}

		public CarModInfo getCarModInfoHeighInitGame (short ID)
		{
			MountData data = new MountData ();
			List<MountData> cars = Singleton<DaoManager>.Instance._mountDao._cars;
			for (int i = 0; i < cars.Count; i++) {
				if (cars [i]._mountID == ID) {
					data = cars [i];
					break;
				}
			}
			// Only shell and wheel prefab names, game and garage, are filled, from the car's first
			// list entries.
			CarModInfo info = new CarModInfo ();
			info._carShell = Singleton<BusinessManager>.Instance._modBiz.getshellDataById (data._shellList [0])._gamePrefab;
			info._carWheel = Singleton<BusinessManager>.Instance._modBiz.getWheelDataById (data._wheelList [0])._gamePrefab;
			info._carShellH = Singleton<BusinessManager>.Instance._modBiz.getshellDataById (data._shellList [0])._garagePrefab;
			info._carWheelH = Singleton<BusinessManager>.Instance._modBiz.getWheelDataById (data._wheelList [0])._garagePrefab;
			return info;
		}

		public CarModIds getCarModIds (short ID)
		{
			CarModIds ids = new CarModIds ();
			MountData data = new MountData ();
			// Reads the _playerls dictionary by car id; a missing key makes the indexer throw
			// KeyNotFoundException.
			data = Singleton<DaoManager>.Instance._mountDao._playerls [ID];
			ids._carShell = data._shellList [0];
			ids._carWheel = data._wheelList [0];
			ids._carSpoiler = 0;
			ids._carEmpennage = 0;
			ids._carAirport = 0;
			ids._carAirModel = 0;
			return ids;
		}

		public List<int> getCarBuyType (short id)
		{
			// The result is read by position: [0] price type, [1] gold price, [2] RMB price; e.g.
			// type 1 with price 500 gives [1, 500, _priceRMB].
			List<int> buyType = new List<int> ();
			MountData data = new MountData ();
			data = Singleton<DaoManager>.Instance._mountDao._playerls [id];
			buyType.Add ((int)data._priceType);
			buyType.Add (data._price);
			buyType.Add (data._priceRMB);
			return buyType;
		}

		public CarModIds getCarModIDsHeighInitGame (short ID)
		{
			MountData data = new MountData ();
			List<MountData> cars = Singleton<DaoManager>.Instance._mountDao._cars;
			for (int i = 0; i < cars.Count; i++) {
				if (cars [i]._mountID == ID) {
					data = cars [i];
					break;
				}
			}
			// Only shell and wheel are set; the other slots keep their CarModIds defaults.
			CarModIds ids = new CarModIds ();
			ids._carShell = data._shellList [0];
			ids._carWheel = data._wheelList [0];
			return ids;
		}

		public CarInfo randGetCar ()
		{
			CarInfo info = new CarInfo ();
			Random r = new Random ();
			Dictionary<short, MountData> carDics = Singleton<DaoManager>.Instance._mountDao._playerls;
			// The random value serves as the car id everywhere below: as the position in _cars and
			// as the key into the per-car prefab dictionaries of airport, spoiler and empennage;
			// its range is taken from the _playerls count.
			int index = RandomUtil.getRandomInteger (0, carDics.Count);
			MountData data = this.getCarDataById ((short)index);
			// For each part one entry is picked at random from that car's own list, so each part
			// id is one the car lists.
			int shellIndex = RandomUtil.getRandomInteger (0, data._shellList.Count);
			int shellId = data._shellList [shellIndex];
			int wheelIndex = RandomUtil.getRandomInteger (0, data._wheelList.Count);
			int wheelId = data._wheelList [wheelIndex];
			int spoilerIndex = RandomUtil.getRandomInteger (0, data._spoilerList.Count);
			int spoilerId = data._spoilerList [spoilerIndex];
			int empennageIndex = RandomUtil.getRandomInteger (0, data._empennageList.Count);
			int empennageId = data._empennageList [empennageIndex];
			int airportIndex = RandomUtil.getRandomInteger (0, data._airportList.Count);
			int airportId = data._airportList [airportIndex];

			info._carID = (short)index;
			info._modIds._carShell = (short)shellId;
			info._modIds._carSpoiler = (short)spoilerId;
			info._modIds._carWheel = (short)wheelId;
			info._modIds._carEmpennage = (short)empennageId;
			info._modIds._carAirport = (short)airportId;

			CarModInfo modInfo = new CarModInfo ();
			// Airport, spoiler and empennage prefabs are looked up per car, keyed by the chosen
			// car id; shell and wheel prefabs are not per car.
			modInfo._carAirport = Singleton<BusinessManager>.Instance._modBiz.getAirPortDataById ((short)airportId)._gamePrefabDic [(short)index];
			// Only the empennage record is checked for null, and its prefab fields stay unset when
			// it is null; the other parts are dereferenced directly.
			if (Singleton<BusinessManager>.Instance._modBiz.getEmpennageDataById ((short)empennageId) != null) {
				modInfo._carEmpennage = Singleton<BusinessManager>.Instance._modBiz.getEmpennageDataById ((short)empennageId)._gamePrefabDic [(short)index];
				modInfo._carEmpennageH = Singleton<BusinessManager>.Instance._modBiz.getEmpennageDataById ((short)empennageId)._garagePrefabDic [(short)index];
			}
			modInfo._carSpoiler = Singleton<BusinessManager>.Instance._modBiz.getSpoilerDataById ((short)spoilerId)._gamePrefabDic [(short)index];
			modInfo._carWheel = Singleton<BusinessManager>.Instance._modBiz.getWheelDataById ((short)wheelId)._gamePrefab;
			modInfo._carShell = Singleton<BusinessManager>.Instance._modBiz.getshellDataById ((short)shellId)._gamePrefab;
			modInfo._carAirportH = Singleton<BusinessManager>.Instance._modBiz.getAirPortDataById ((short)airportId)._garagePrefabDic [(short)index];
			modInfo._carSpoilerH = Singleton<BusinessManager>.Instance._modBiz.getSpoilerDataById ((short)spoilerId)._garagePrefabDic [(short)index];
			modInfo._carWheelH = Singleton<BusinessManager>.Instance._modBiz.getWheelDataById ((short)wheelId)._garagePrefab;
			modInfo._carShellH = Singleton<BusinessManager>.Instance._modBiz.getshellDataById ((short)shellId)._garagePrefab;
			info._carModInfo = modInfo;
			return info;
		}

		public String getCarName (short carId)
		{
			// Returns string.Empty when no row has a matching _mountID.
			String name = string.Empty;
			List<MountData> cars = Singleton<DaoManager>.Instance._mountDao._cars;
			for (int i = 0; i < cars.Count; i++) {
				if (cars [i]._mountID == carId) {
					name = cars [i]._text;
					break;
				}
			}
			return name;
		}

		public bool isOwnOneCar (short carid)
		{
			return Singleton<EntityManager>.Instance._mountEntity._carOwnDic.ContainsKey (carid);
		}

		public bool compareCarInfo (CarInfo info1, CarInfo info2)
		{
			// Returns false when the car id and all six part ids match and true when any differs,
			// so true means the two infos differ.
			if (info1._carID == info2._carID &&
			info1._modIds._carShell == info2._modIds._carShell &&
			info1._modIds._carSpoiler == info2._modIds._carSpoiler &&
			info1._modIds._carEmpennage == info2._modIds._carEmpennage &&
			info1._modIds._carWheel == info2._modIds._carWheel &&
			info1._modIds._carAirModel == info2._modIds._carAirModel &&
			info1._modIds._carAirport == info2._modIds._carAirport) {
				return false;
			} else {
				return true;
			}
		}

		/// <summary>
		/// 获得数值（ npc car info ）
		/// </summary>
		/// <returns>The car performance by mod.</returns>
		/// <param name="info">Info.</param>
		public void getNPCCarPerformanceByMod (CarInfo info, Dictionary<int, int> roleMap)
		{
			// roleMap is not read; the result is base car stats only, with NOS performance offset
			// by 1 and the NOS bases copied as raw table rates.
			MountData mountData = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById (info._carID);
			float max_speed = mountData._maxSpeed;
			float max_acc = mountData._maxAcc;
			float nos_per = mountData._nosPerformance;
			float operation_per = mountData._operationPerformance;
			info._maxSpeed = max_speed;
			info._maxAcc = max_acc;
			// The table's NOS value is a bonus over 1; e.g. 0.2 gives 1.2.
			info._nosPerformance = 1f + nos_per;
			info._operationPerformance = operation_per;
			info._accRatio = mountData._accRatio;
			info._turnRatio = mountData._turnRatio;
			info._driftRatio = mountData._driftRatio;
			info._collisionRatio = mountData._collideRatio;
			info._maxAccNosBase = mountData._maxAccRate;
			info._maxSpeedNosBase = mountData._maxSpeedRate;
			info._suspParam = mountData._suspParam;
			// NPC NOS duration is a fixed 1, with no role time ratio.
			info._nosDuringRatio = 1;
		}

		public void getNPCCarPerformanceByMod (CarInfo info, NpcCarData cardata)
		{
			// Only _suspParam comes from the car table; every other stat comes from the NPC row.
			MountData mountData = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById (info._carID);
			info._maxSpeed = cardata._maxSpeed;
			info._maxAcc = cardata._maxAcc;
			info._nosPerformance = cardata._nosPerformance;
			info._operationPerformance = cardata._operationPerformance;

			info._accRatio = cardata._accRatio;
			info._turnRatio = cardata._turnRatio;
			info._driftRatio = cardata._driftRatio;
			info._collisionRatio = cardata._collisionRatio;
			// All three NOS bases are set to the NOS performance itself rather than a table rate
			// multiplied by it.
			info._maxAccNosBase = info._nosPerformance;
			info._maxSpeedNosBase = info._nosPerformance;
			info._currentSpeedBase = info._nosPerformance;
			info._suspParam = mountData._suspParam;
			info._nosDuringRatio = 1;
		}

		public void getCarPerformanceInit (CarInfo info)
		{
			MountData mountData = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById (info._carID);
			info._maxSpeed = mountData._maxSpeed;
			info._maxAcc = mountData._maxAcc;
			// Same 1 + base NOS rule; the NOS bases are the table rates scaled by it, e.g. rate
			// 1.5 with NOS 1.2 gives 1.8.
			info._nosPerformance = 1 + mountData._nosPerformance;
			info._operationPerformance = mountData._operationPerformance;
			info._accRatio = mountData._accRatio;
			info._turnRatio = mountData._turnRatio;
			info._driftRatio = mountData._driftRatio;
			info._collisionRatio = mountData._collideRatio;
			info._maxAccNosBase = mountData._maxAccRate * info._nosPerformance;
			info._maxSpeedNosBase = mountData._maxSpeedRate * info._nosPerformance;
			info._currentSpeedBase = mountData._currentSpeedRate * info._nosPerformance;
			info._suspParam = mountData._suspParam;
			// 设置NOS血条的 增长时间倍数
			info._nosDuringRatio = 1;
		}

		/// <summary>
		/// 获得数值（自己的 car info）
		/// </summary>
		/// <returns>The car performance by mod.</returns>
		/// <param name="info">Info.</param>
		public void getCarPerformanceByMod (CarInfo info)
		{
			// Combines base stats from the table with part, current-role and collection bonuses
			// summed as fractions, then the per-car tuning factors from _mountInfoDic.
			MountData mountData = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById (info._carID);
			float max_speed = mountData._maxSpeed;
			float max_acc = mountData._maxAcc;
			float nos_per = mountData._nosPerformance;
			float operation_per = mountData._operationPerformance;
			float speed_A = 0f;
			float acc_A = 0f;
			float nos_A = 0f;
			float op_A = 0f;

			// Each part map is keyed 1 speed, 2 acceleration, 3 NOS, 4 operation, as the sums
			// below use them; every map needs all four keys or the indexer throws
			// KeyNotFoundException.
			Dictionary<short, float> shellMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.SHELL, info._modIds._carShell);
			Dictionary<short, float> wheelMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.WHEEL, info._modIds._carWheel);
			Dictionary<short, float> airportMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.AIRPOART, info._modIds._carAirport);
			Dictionary<short, float> airModelMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.AIRMODEL, info._modIds._carAirModel);
			Dictionary<short, float> spoilerMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.SPOILER, info._modIds._carSpoiler);
			Dictionary<short, float> empennageMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.EMPENNAGE, info._modIds._carEmpennage);

			speed_A = shellMap [1] + wheelMap [1] + airModelMap [1] + airportMap [1] + empennageMap [1] + spoilerMap [1];
			acc_A = shellMap [2] + wheelMap [2] + airModelMap [2] + airportMap [2] + empennageMap [2] + spoilerMap [2];
			nos_A = shellMap [3] + wheelMap [3] + airModelMap [3] + airportMap [3] + empennageMap [3] + spoilerMap [3];
			op_A = shellMap [4] + wheelMap [4] + airModelMap [4] + airportMap [4] + empennageMap [4] + spoilerMap [4];

			// Without current role data the role bonuses stay 0; the string fields are parsed with
			// the invariant culture, so a dot is the decimal separator.
			RoleUpgradeData roleData = Singleton<BusinessManager>.Instance._roleBiz.getCurrentRolePerformance ();
			float A_B_speed = 0f;
			float A_B_acc = 0f;
			float A_B_nos = 0f;
			float A_B_op = 0f;

			if (roleData != null) {
				A_B_speed = float.Parse (roleData._maxSpeed, System.Globalization.CultureInfo.InvariantCulture);
				A_B_acc = float.Parse (roleData._maxAcc, System.Globalization.CultureInfo.InvariantCulture);
				A_B_nos = float.Parse (roleData._nosPerformance, System.Globalization.CultureInfo.InvariantCulture);
				A_B_op = roleData._operationPerformance;
			}

			float speedCompLimitAdd = 0f;
			float accCompLimitAdd = 0f;
			float nosCompLimitAdd = 0f;
			float opCompLimitAdd = 0f;
			// Collection bonuses: only the first matching tier applies, checked as lv16, then
			// lv11, then the base combination; each array holds speed, acceleration, NOS and
			// operation at indices 0 to 3.
			if (Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination16 ()) {
				float[] limitData = Singleton<BusinessManager>.Instance._roleBiz.getLimitPrefAdd_lv16 ();
				speedCompLimitAdd = limitData [0];
				accCompLimitAdd = limitData [1];
				nosCompLimitAdd = limitData [2];
				opCompLimitAdd = limitData [3];

			} else if (Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination11 ()) {
				float[] limitData = Singleton<BusinessManager>.Instance._roleBiz.getLimitPrefAdd_lv11 ();
				speedCompLimitAdd = limitData [0];
				accCompLimitAdd = limitData [1];
				nosCompLimitAdd = limitData [2];
				opCompLimitAdd = limitData [3];
			} else if (Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination ()) {
				float[] limitData = Singleton<BusinessManager>.Instance._roleBiz.getLimitPrefAdd ();
				speedCompLimitAdd = limitData [0];
				accCompLimitAdd = limitData [1];
				nosCompLimitAdd = limitData [2];
				opCompLimitAdd = limitData [3];
			}

			float speedTeachDebug = 0;
			float nosTeachDebug = 0;

			// Tuning factors apply only to cars with an entry in _mountInfoDic; otherwise both
			// stay 0.
			if (Singleton<EntityManager>.Instance._mountEntity._mountInfoDic.ContainsKey (info._carID)) {
				speedTeachDebug = Singleton<EntityManager>.Instance._mountEntity._mountInfoDic [info._carID]._speedDebug;
				nosTeachDebug = Singleton<EntityManager>.Instance._mountEntity._mountInfoDic [info._carID]._nosDebug;
			}

			// Bonuses are added before multiplying: base 200 with parts 0.1, role 0.05, collection
			// 0.05 and tuning 0.1 gives 200 × 1.2 × 1.1 = 264.
			info._maxSpeed = max_speed * (1f + speed_A + A_B_speed + speedCompLimitAdd) * (1f + speedTeachDebug);
			// The same speed tuning factor lowers acceleration: 0.1 makes it × 0.9.
			info._maxAcc = max_acc * (1f + acc_A + A_B_acc + accCompLimitAdd) * (1f - speedTeachDebug);
			info._nosPerformance = (1f + nos_A + A_B_nos + nosCompLimitAdd) * (1f + nosTeachDebug);
			// Operation is a sum, not a multiplier: parts plus table value plus role plus
			// collection.
			info._operationPerformance = op_A + operation_per + A_B_op + opCompLimitAdd;
			info._accRatio = mountData._accRatio;
			info._turnRatio = mountData._turnRatio;
			info._driftRatio = mountData._driftRatio;
			info._collisionRatio = mountData._collideRatio;
			// These NOS bases read the _nosPerformance computed above, so it must be set first.
			info._maxAccNosBase = mountData._maxAccRate * info._nosPerformance;
			info._maxSpeedNosBase = mountData._maxSpeedRate * info._nosPerformance;
			info._currentSpeedBase = mountData._currentSpeedRate * info._nosPerformance;
			info._suspParam = mountData._suspParam;
			// 设置NOS血条的 增长时间倍数
			info._nosDuringRatio = mountData._nosDuring * Singleton<BusinessManager>.Instance._roleBiz.getNosAccTimeRatio () * (1 + info._nosTimeDebug);
		}

		/// <summary>
		/// 系数影响为 ：Car本身 * 零件 * 角色进阶 * 角色进阶兑换 * 教学关 
		/// </summary>
		/// <param name="info">Info.</param>
		public void getCarPerformanceForRank (CarInfo info, Dictionary<int, int> roleMap)
		{
			// Here the role is info._curRoleId with its level read from roleMap, which must hold
			// that key or the indexer throws KeyNotFoundException; the tuning factors come from
			// info, not from _mountInfoDic.
			MountData mountData = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById (info._carID);
			float max_speed = mountData._maxSpeed;
			float max_acc = mountData._maxAcc;
			float nos_per = mountData._nosPerformance;
			float operation_per = mountData._operationPerformance;
			float speed_A = 0f;
			float acc_A = 0f;
			float nos_A = 0f;
			float op_A = 0f;

			Dictionary<short, float> shellMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.SHELL, info._modIds._carShell);
			Dictionary<short, float> wheelMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.WHEEL, info._modIds._carWheel);
			Dictionary<short, float> airportMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.AIRPOART, info._modIds._carAirport);
			Dictionary<short, float> airModelMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.AIRMODEL, info._modIds._carAirModel);
			Dictionary<short, float> spoilerMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.SPOILER, info._modIds._carSpoiler);
			Dictionary<short, float> empennageMap = Singleton<BusinessManager>.Instance._modBiz.getModPerfoprmance (ModConstant.ModType.EMPENNAGE, info._modIds._carEmpennage);

			speed_A = shellMap [1] + wheelMap [1] + airModelMap [1] + airportMap [1] + empennageMap [1] + spoilerMap [1];
			acc_A = shellMap [2] + wheelMap [2] + airModelMap [2] + airportMap [2] + empennageMap [2] + spoilerMap [2];
			nos_A = shellMap [3] + wheelMap [3] + airModelMap [3] + airportMap [3] + empennageMap [3] + spoilerMap [3];
			op_A = shellMap [4] + wheelMap [4] + airModelMap [4] + airportMap [4] + empennageMap [4] + spoilerMap [4];
		
			// 设置玩家进阶相关信息
			RoleUpgradeData roleData = Singleton<BusinessManager>.Instance._roleBiz.getRolePerformance ((byte)info._curRoleId, roleMap [info._curRoleId]);

			float speedCompLimitAdd = 0f;
			float accCompLimitAdd = 0f;
			float nosCompLimitAdd = 0f;
			float opCompLimitAdd = 0f;

			// Same tier order as getCarPerformanceByMod but judged from roleMap; the last tier
			// applies when roleMap has as many entries as the role list.
			if (Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination16 (roleMap)) {
				float[] limitData = Singleton<BusinessManager>.Instance._roleBiz.getLimitPrefAdd_lv16 ();
				speedCompLimitAdd = limitData [0];
				accCompLimitAdd = limitData [1];
				nosCompLimitAdd = limitData [2];
				opCompLimitAdd = limitData [3];
			} else if (Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination11 (roleMap)) {
				float[] limitData = Singleton<BusinessManager>.Instance._roleBiz.getLimitPrefAdd_lv11 ();
				speedCompLimitAdd = limitData [0];
				accCompLimitAdd = limitData [1];
				nosCompLimitAdd = limitData [2];
				opCompLimitAdd = limitData [3];
			} else if (roleMap.Count == Singleton<DaoManager>.Instance._roleDao._roleList.Count) {
				float[] limitData = Singleton<BusinessManager>.Instance._roleBiz.getLimitPrefAdd ();
				speedCompLimitAdd = limitData [0];
				accCompLimitAdd = limitData [1];
				nosCompLimitAdd = limitData [2];
				opCompLimitAdd = limitData [3];
			}

			// Same formulas as getCarPerformanceByMod: _maxSpeedDebug raises speed and lowers
			// acceleration by the same fraction, and _nosPerformanceDebug scales NOS; _suspParam
			// is not assigned here.
			info._maxSpeed = max_speed * (1 + speed_A + float.Parse (roleData._maxSpeed, System.Globalization.CultureInfo.InvariantCulture) + speedCompLimitAdd) * (1 + info._maxSpeedDebug);
			info._maxAcc = max_acc * (1 + acc_A + float.Parse (roleData._maxAcc, System.Globalization.CultureInfo.InvariantCulture) + accCompLimitAdd)* (1 - info._maxSpeedDebug);
			info._nosPerformance = (1 + nos_A + float.Parse (roleData._nosPerformance, System.Globalization.CultureInfo.InvariantCulture) + nosCompLimitAdd)* (1 + info._nosPerformanceDebug);
			info._operationPerformance = op_A + operation_per + roleData._operationPerformance + opCompLimitAdd;
			info._accRatio = mountData._accRatio;
			info._turnRatio = mountData._turnRatio;
			info._driftRatio = mountData._driftRatio;
			info._collisionRatio = mountData._collideRatio;
			// The NOS bases again read the NOS value just computed.
			info._maxAccNosBase = mountData._maxAccRate * info._nosPerformance;
			info._maxSpeedNosBase = mountData._maxSpeedRate * info._nosPerformance;
			info._currentSpeedBase = mountData._currentSpeedRate * info._nosPerformance;
			// 设置NOS血条的 增长时间倍数
			info._nosDuringRatio = mountData._nosDuring * Singleton<BusinessManager>.Instance._roleBiz.getNosAccTimeRatio () * (1 + info._nosTimeDebug);
		}

		//PR return the modified car ava pr value.
		public float garageViewCarInfo (CarInfo info)
		{

			// Recomputes info in place for the current player, so the caller's CarInfo is changed
			// before its PR value is read.
			this.getCarPerformanceByMod (info);

			return info.getPRValue ();

		}

	}
}
