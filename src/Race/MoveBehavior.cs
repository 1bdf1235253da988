/*
 * Supplies lane-movement behaviors with duration, trigger probability and check distance from
 * MoveAIData, and frees RaceAI's move slot on stop. It also provides nearest-car lookups ahead of
 * and behind the NPC, measured by remaining distance.
 */
namespace Race
{
	public class MoveBehavior: BaseAIBehavior
	{
	    protected float _checkDistance;
	    protected float _duringTime;
	    protected int _probability;
	    protected MoveAIData _moveAIData;
	    
        public MoveBehavior(RaceAI raceAI, AIData data):base(raceAI, data)
		{
	        _moveAIData = _aiData as MoveAIData;
	        //从配置表获取AI行动的时间.
	        _duringTime = _moveAIData._dt;
	        //触发行动的概率.
	        _moveAIData._probabilityArr = XDParseUtil.parseIntArray(_moveAIData._probabilityStr);
	        // Next excludes its upper bound, so a parsed array [30, 60] gives a probability from
	        // 30 to 59, fixed for this instance. The parsed array is also stored back on the
	        // config object.
	        _probability = new System.Random().Next(_moveAIData._probabilityArr[0], _moveAIData._probabilityArr[1]);
            //检查距离.
	        _checkDistance = _moveAIData._checkDistance;
		}
	    
	    public override void stopAction()
	    {
	        base.stopAction();
	        _duringTime = _moveAIData._dt;
	        // Frees the move slot so RaceAI can start another move behavior.
	        _raceAI.clearMoveBeh();
	    }

	    /// <summary>
	    /// Returns the nearest car within dis ahead of the NPC, or null. Ahead means less remaining
	    /// distance, so temp is positive for leading cars; cars behind give negative temp and are
	    /// skipped.
	    /// </summary>
	    protected CarBase getForwardMinDisCar(float dis)
	    {
	        float minDistance = 10000;
	        CarBase retCar = null;
	        for (int i = 0; i < _raceCtrl.getCars().Count; i++)
	        {
	            var targetCar = _raceCtrl.getCars()[i];
	            if (targetCar == _npc)
	            {
	                continue;
	            }
	            //距离比较.
	            float temp = _npc.getRemainDistance() - targetCar.getRemainDistance();
	            if (temp >= 0 && temp <= dis && temp < minDistance)
	            {
	                minDistance = temp;
	                retCar = targetCar;
	            }
	        }

	        return retCar;
	    }



	    /// <summary>
	    /// Mirror of getForwardMinDisCar: temp is non-negative for cars with at least as much
	    /// distance remaining, which are behind the NPC. With the NPC at 500 remaining and cars at
	    /// 520 and 560, dis 50 returns the 520 car; because minDistance starts at 10000, no car
	    /// farther away than that is returned.
	    /// </summary>
	    protected CarBase getBehindMinDisCar(float dis)
	    {
	        //距离最小.
	        float minDistance = 10000;
	        //返回AI车.
	        CarBase retCar = null;
	        for (int i = 0; i < _raceCtrl.getCars().Count; i++)
	        {
	           	var targetCar = _raceCtrl.getCars()[i];
		        //自身不做判断.
		        if (targetCar == _npc)
		        {
		            continue;
		        }
		        //距离比较.
		        float temp = targetCar.getRemainDistance() - _npc.getRemainDistance();
		        if (temp >= 0 && temp <= dis && temp < minDistance)
		        {
		            minDistance = temp;
		            retCar = targetCar;
		        }
	        }

	        return retCar;
	    }
	}
}
