/*
 * Applies a configured performance change to the NPC while the player uses nitro and the NPC's PR
 * is not above the player's. It undoes the change once the player's nitro ends.
 */
namespace Race
{
	public class LPRNosBehavior: PRBehavior
	{
	    private float _initPRValue;
	    
		public LPRNosBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
	        // Snapshot of the NPC's PR at creation; checkCondition requires the current PR to be
	        // at least this value.
	        _initPRValue = _npc.getCarInfo().getPRValue();
		}

	    public override bool checkCondition()
	    {
	        if (!base.checkCondition())
	        {
	            return false;
	        }

	        if (!checkPR() && _player.getMoveComp().isNos() && _npc.getCarInfo().getPRValue() >= _initPRValue)
	        {
	            return true;
	        }
	        return false;
	    }

	    public override void runAction()
	    {
	        base.runAction();
	        _npc.getCarInfo().changeAccPref(_changeAccPerfPrec);
	        _npc.getCarInfo().changeSpeedPref(_changeSpeedPerfPrec);
	        _npc.getCarInfo().changeNosPref(_changeNosPrefPrec);
	        _npc.getMoveComp().updateParam();
            if (_isShowLog)
            {
                log("npc:" + _npc.getCarInfo()._carUID + ", 【低PR，玩家释放氮气AI】->(开始)");
            }
	    }

	    public override void stopAction()
	    {
	        base.stopAction();
	        // Reverts by the same three amounts runAction applied, and updateParam then refreshes
	        // movement. _duringTime is reloaded from config, and base.stopAction frees RaceAI's PR
	        // slot.
	        _npc.getCarInfo().resumeAccPref(_changeAccPerfPrec);
	        _npc.getCarInfo().resumeSpeedPref(_changeSpeedPerfPrec);
	        _npc.getCarInfo().resumeNosPref(_changeNosPrefPrec);
	        _npc.getMoveComp().updateParam();
	        _duringTime = _prAIData._dt;
            if (_isShowLog)
            {
                log("npc:" + _npc.getCarInfo()._carUID + ", 【低PR，玩家释放氮气AI】->(结束)");
            }
	    }

	    public override void loop(float dt)
	    {
	        base.loop(dt);
	        // Ends the action in the first loop after the player's movement stops reporting nitro.
	        if (_isExecuting && _isExecuting && !_player.getMoveComp().isNos())
	        {
	            stopAction();
	        }
	    }
	}
}
