/*
 * Makes an NPC that is not ranked 1 press accelerate while its movement reports nitro and its
 * nitro rate exceeds the configured threshold.
 */
namespace Race
{
	public class NosBehavior: BaseAIBehavior
	{
		private float _nosPrec;
		public NosBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
			_nosPrec = (data as NosAIData)._canUsePrec;
		}

	    public override bool checkCondition()
	    {
	        if (!base.checkCondition())
	        {
	            return false;
	        }
	        //非前方，氮气比率.
	        if (_npc.getRank() != 1 && _npc.getMoveComp().isNos() && _npc.getMoveComp().getCurrentNosRate() > _nosPrec)
	        {
	            return true;
	        }
	        return false;
	    }

	    public override void runAction()
	    {
	        base.runAction();
	        //释放氮气.
	        _npc.inputAcc(true);
            if (_isShowLog)
            {
                log("npc:" + _npc.getCarInfo()._carUID + ", 【NPC车释放氮气AI】->(开始)");
            }
	    }

	    public override void stopAction()
	    {
	        base.stopAction();
            if (_isShowLog)
            {
                log("npc:" + _npc.getCarInfo()._carUID + ", 【NPC车释放氮气AI】->(结束)");
            }
	    }

	    public override void loop(float dt)
	    {
	        base.loop(dt);
	        // Stops in the same frame it runs. RaceAI keeps no slot for this behavior and checks
	        // it every frame, so it runs again whenever checkCondition passes.
	        if (_isExecuting)
	        {
	            stopAction();
	        }
	    }
	}
}
