/*
 * Picks a random branch at forks. When the NPC is within 100 of the end of its current way and the
 * track lists more than one next offset, it flags the NPC as choosing. loop then applies a random
 * branch offset once and stops.
 */
using MathLib;
using UnityEngine;
namespace Race
{
	public class SideWayBehavior: MoveBehavior
	{
	    private float[] _offset2next;


        public SideWayBehavior(RaceAI raceAI, AIData data):base(raceAI, data)
	    {
	    }

	    public override bool checkCondition()
	    {
	        if (!base.checkCondition())
	        {
	            return false;
	        }
	        // A set _isChooseWay means a choice is already pending for this NPC.
	        if (_npc._isChooseWay)
	        {
	            return false;
	        }
	        _offset2next = _npc.getWpTrack().offsetToNext;
	        //剩余距离小于100.
	        float lengthLeft = _npc.getWpTrack().getLengthToWayEnd();
	        //存在二叉路或多叉路，并且车辆位置处于赛道前部的一段距离内.
	        if (_offset2next != null && _offset2next.Length > 1 && lengthLeft < 100)
	        {
	            //AI车执行选路操作.
	            return true;
	        }
	        return false;
	    }

	    public override void runAction()
	    {
	        base.runAction();
            _npc._isChooseWay = true;
            if (_isShowLog)
            {
                log("npc:" + _npc.getCarInfo()._carUID + ", 【岔路选择AI】->(开始)");
            }
	    }

	    public override void loop(float dt)
	    {
	        if (_isExecuting)
	        {
	            if (_npc._isChooseWay)
		        {
		            //随机数来选择轨道.
		            int index = Random.Range(0, _offset2next.Length);
		            _npc.getWpTrack()._offset = _offset2next[index];
	                //选轨道操作仅一次.
		            _npc._isChooseWay = false;
		        }
                stopAction();
                if (_isShowLog)
                {
                    log("npc:" + _npc.getCarInfo()._carUID + ", 【岔路选择AI】->(结束)");
                }
	        }
	    }
	}
}
