/*
 * Runs one NPC's race AI. Construction reads the NPC's AI group from the stage DAO and builds a
 * behavior for each listed AI type, sorting it into a PR list, a move list or the single nitro
 * field. Each loop call updates PR behaviors, then move behaviors, then nitro. At most one PR and
 * one move behavior run at a time, held in _curPRBeh and _curMoveBeh until that behavior's
 * stopAction calls clearPRBeh or clearMoveBeh.
 */
using PStructDefine;
using System.Collections.Generic;
namespace Race
{
	public class RaceAI
	{
		public CarNPC _npc { get; set; }
		public CarPlayer _player { get; set; }
		public RaceControllerBase _raceCtrl { get; set; }

	    private List<PRBehavior> _behPRMap = new List<PRBehavior>();
	    private List<MoveBehavior> _behMoveMap = new List<MoveBehavior>();
	    private MoveBehavior _curMoveBeh = null;
	    private PRBehavior _curPRBeh = null;
	    private NosBehavior _nosBeh = null;
	    private short _aiGroupId;
	    private float _deltaTime;

	    public RaceAI(RaceControllerBase ctrl, CarNPC npc, CarPlayer player, short aiGroupId)
	    {
	        _npc = npc;
	        _player = player;
	        _raceCtrl = ctrl;
	        _aiGroupId = aiGroupId;
	        init();
	    }



	    private void init()
	    {
	        // A null group entry leaves every list empty, so the NPC gets no behaviors.
	        AIGroupData aiGroupData = Module.Singleton<DaoManager>.Instance._stageDao._aiGroupList[_aiGroupId];
	        if (aiGroupData != null)
	        {
	            //开始遍历所有AI类型.
	            foreach (var kv in aiGroupData._aiList)
	            {
	                // Each entry pairs an AI type with an index into that type's list in _aiMap;
	                // types absent from _aiMap are skipped.
	                AIConstant.AIType aiType = kv.Key;
	                short id = kv.Value;
	                //寻找对应的AI数据列表.
	                if (Module.Singleton<DaoManager>.Instance._stageDao._aiMap.ContainsKey(aiType))
	                {
	                    var aiList = Module.Singleton<DaoManager>.Instance._stageDao._aiMap[aiType];
	                    AIData data = aiList[id];   //根据id寻找aiType对应N个AI之中的某个AI行为.
	                    init(kv.Key, data);
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// COOLISION creates nothing, and unlisted types fall through. A second NOS entry would
	    /// replace the first, since _nosBeh holds a single behavior.
	    /// </summary>
	    private void init(AIConstant.AIType type, AIData data)
	    {
	        switch (type)
	        {
	            //最前方玩家，NPC车的防御性AI.
	            case AIConstant.AIType.HPR_BEGIN:
	                _behPRMap.Add(new HPRBeginBehavior(this, data));
	                break;
                //最后方玩家，NPC车的防御性AI.
	            case AIConstant.AIType.HPR_BEHIND2END:
	                _behPRMap.Add(new HPRBehind2EndBehavior(this, data));
	                break;
	            case AIConstant.AIType.HPR_BEHIND_FAR:
	                _behPRMap.Add(new HPRBehindFarBehavior(this, data));
	                break;
	            case AIConstant.AIType.HPR_HEHIND_NEAR:
	                _behPRMap.Add(new HPRBehindNearBehavior(this, data));
	                break;
                //NPC车保持优势的AI.
	            case AIConstant.AIType.HPR_LEAD2END:
	                _behPRMap.Add(new HPRLead2EndBehavior(this, data));
	                break;
	            case AIConstant.AIType.HPR_LEAD:
	                _behPRMap.Add(new HPRLeadBehavior(this, data));
	                break;
	            case AIConstant.AIType.HPR_NOS:
	                _behPRMap.Add(new HPRNosBehavior(this, data));
	                break;
                //玩家保持优势的AI.
	            case AIConstant.AIType.LPR_LEAD:
	                _behPRMap.Add(new LPRLeadBehavior(this, data));
	                break;
	            case AIConstant.AIType.LPR_BEHIND:
	                _behPRMap.Add(new LPRBehindBehavior(this, data));
	                break;
	            case AIConstant.AIType.LPR_NOS:
	                _behPRMap.Add(new LPRNosBehavior(this, data));
	                break;
                //有干扰性的AI.
	            case AIConstant.AIType.BLOCK:
	                _behMoveMap.Add(new BlockBehavior(this, data));
	                break;
	            case AIConstant.AIType.COOLISION:
	                break;
	            case AIConstant.AIType.DODGE:
	                _behMoveMap.Add(new DodgeCarBehavior(this, data));
	                break;
	            case AIConstant.AIType.DODGE_ITEM:
	                _behMoveMap.Add(new DodgeItemBehavior(this, data));
	                break;
	            case AIConstant.AIType.MOVE2_ITEM:
	                _behMoveMap.Add(new Move2ItemBehavior(this, data));
	                break;
                //选择轨道AI.
	            case AIConstant.AIType.CHOOSE_WAY:
	                _behMoveMap.Add(new SideWayBehavior(this, data));
	                break;
	            case AIConstant.AIType.NOS:
                    _nosBeh = new NosBehavior(this, data);
	                break;
	        }
	    }



	    public void loop(float dt)
	    {
	        _deltaTime = dt;
	        updatePRAI(dt);
	        updateMoveAI(dt);
	        updateNosAI(dt);
	    }

	    /// <summary>
	    /// Candidates are tried in list order only while the slot is empty, so earlier entries win,
	    /// yet every behavior's loop still runs each frame. A just-started behavior's loop runs in
	    /// the same iteration, so one that stops at once frees the slot and a later entry may start
	    /// in that same frame.
	    /// </summary>
	    private void updatePRAI(float dt)
	    {
	        for (int i = 0; i < _behPRMap.Count; i++)
	        {
	            PRBehavior aiBeh = _behPRMap[i];
	            if (_curPRBeh == null && aiBeh.checkCondition())
	            {
	                aiBeh.runAction();
	                _curPRBeh = aiBeh;
	            }
	            aiBeh.loop(dt);
	        }
	    }

	    /// <summary>
	    /// Same scheme as updatePRAI, using the move slot.
	    /// </summary>
	    private void updateMoveAI(float dt)
	    {
	        for (int i = 0; i < _behMoveMap.Count; i++)
	        {
	            MoveBehavior aiBeh = _behMoveMap[i];
	            if (_curMoveBeh == null && aiBeh.checkCondition())
	            {
	                aiBeh.runAction();
	                _curMoveBeh = aiBeh;
	            }
	            aiBeh.loop(dt);
	        }
	    }

	    /// <summary>
	    /// Nitro has no slot: it runs on every frame its condition holds.
	    /// </summary>
	    private void updateNosAI(float dt)
	    {
	        if (_nosBeh == null)
	        {
	            return;
	        }
	        if (_nosBeh.checkCondition())
	        {
	            _nosBeh.runAction();
	        }
	        _nosBeh.loop(dt);
	    }

	    public void clearMoveBeh()
	    {
	        _curMoveBeh = null;
	    }

	    public void clearPRBeh()
	    {
	        _curPRBeh = null;
	    }
	}
}
