/*
 * Sets up a pursuit race against a single NPC. It needs `_raceData` to be `RaceDataPVE` with at
 * least one NPC. The player is created and initialised; the first NPC is forced to the NPC car
 * type and added to `_cars` and to the instance-id map. `waitStart` then runs and the load time is
 * logged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
	public class RaceControllerPursuitOne : RaceControllerPursuit
	{
		private CarNPC               _npc;                   //战斗对象
		
		public RaceControllerPursuitOne ()
		{
			
		}
		
		protected override bool initCar ()
		{
			long startTime = DateTimeUtil.GetTimestampMS();
			bool rst = false;
			
			//初始化玩家
			_player = new CarPlayer(_raceData._playerInfo, this, Singleton<BusinessManager>.Instance._ladderBiz.getItemNum());
			_player.init();
			
			rst = true;
			
			RaceDataPVE data = _raceData as RaceDataPVE;
			List<CarInfo> NPCList = data._NPCList;
			//生成AI
			_npc = new CarNPC(NPCList[0], this, Singleton<BusinessManager>.Instance._ladderBiz.getItemNum(NPCList[0]._integral));
			//库里的是类型表里的1 头顶电量需要5是npc
			_npc.getCarInfo ()._carType = CarInfo.CarType.NPC;
			_npc.init();
			_cars.Add(_npc);
			_carinsIdDic.Add(_npc._instanceID, _npc);
			
			waitStart ();
			
			long delay = (DateTimeUtil.GetTimestampMS() - startTime);
			D.c("加载步骤:" + _step + "耗时" + delay + "毫秒");
			
			return rst;
		}
	}
}
