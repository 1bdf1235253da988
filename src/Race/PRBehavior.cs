/*
 * Gives PR-based behaviors the action duration and three performance weights from PRAIData, plus
 * PR and lead comparisons between the NPC and the player. stopAction frees RaceAI's PR slot.
 */
using System.CodeDom;

namespace Race
{
	public class PRBehavior: BaseAIBehavior
	{
	    protected float _duringTime;
	    //执行时的AI属性权重
	    protected float _changeAccPerfPrec;    //加速
	    protected float _changeSpeedPerfPrec;  //速度
	    protected float _changeNosPrefPrec;    //氮气
	    protected PRAIData _prAIData;

	    public PRBehavior(RaceAI raceAI, AIData aiData):base(raceAI, aiData)
		{
	        _prAIData = _aiData as PRAIData;
	        //从配置表获取AI行动的时间.
	        _duringTime = _prAIData._dt;
	        //属性权重.
	        _changeAccPerfPrec = _prAIData._accPrefPrec;
	        _changeSpeedPerfPrec = _prAIData._speedPrefPrec;
	        _changeNosPrefPrec = _prAIData._nosPrefPrec;
		}


	    /// <summary>
        /// 检查自己的PR值 > 玩家的PR值.
	    /// </summary>
	    protected bool checkPR()
	    {
	        return _npc.getCarInfo().getPRValue() > _player.getCarInfo().getPRValue();
	    }

	    public override bool checkCondition()
	    {
	        return base.checkCondition();
	    }

	    public override void runAction()
	    {
	        base.runAction();
	    }



	    public override void stopAction()
	    {
	        base.stopAction();
	        _raceAI.clearPRBeh();
	    }

	    /// <summary>
	    /// True when the player's rank number is larger than the NPC's, for example player 3 and
	    /// NPC 2.
	    /// </summary>
	    protected bool isAILead()
	    {
	        return _player.getRank() > _npc.getRank();
	    }

	    /// <summary>
	    /// Positive when the NPC has less total distance left: player 800 and NPC 650 give 150.
	    /// getAIBehindDistance returns the negation.
	    /// </summary>
	    protected float getAILeadDistance()
	    {
	        return _player.getTotalRemainDistance() - _npc.getTotalRemainDistance();
	    }

	    protected float getAIBehindDistance()
	    {
	        return _npc.getTotalRemainDistance() - _player.getTotalRemainDistance();
	    }
	}
}
