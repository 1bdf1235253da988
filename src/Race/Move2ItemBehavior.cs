/*
 * Steers an NPC onto the lane offset of an item box, jump board or speed board bound ahead of it.
 * checkCondition finds the nearest bound object within _checkDistance, tests how close its lane
 * is, makes a random roll and stores the target offset. runAction writes that offset to the NPC's
 * track, and loop then stops the behavior, so each trigger is a single offset change.
 */
using System;
namespace Race
{
	public class Move2ItemBehavior: MoveBehavior
	{
	    private float _bindObjOffset;

        public Move2ItemBehavior(RaceAI raceAI, AIData data): base(raceAI, data)
	    {
	    }

	    public override bool checkCondition()
	    {
	        if (!base.checkCondition())
	        {
	            return false;
	        }
	        //取出正前方绑定物.
	        var obj = _raceCtrl._wpBinder.getForwardObj(_npc, _checkDistance);
	        if (obj != null)
	        {
	            //道具箱.
	            if (obj is ItemBox)
	            {
	                //比较当前赛道的轨道.
	                if (Math.Abs(obj._wpTrack._offset - _npc.getWpTrack()._offset) < 3)
	                {
	                    //1.有概率(通过Random随机数判断是否概率去触发车辆的AI行动).
	                    if (UnityEngine.Random.Range(0, 100) < _probability)
	                    {
	                        //AI车继续前进.
	                        _bindObjOffset = obj._wpTrack._offset;
                            // Reached when Random.Range(0, 100), which gives 0 to 99 for ints,
                            // fell below _probability; with _probability 40 that is 40 rolls out
                            // of 100.
                            if (_isShowLog)
                            {
                                log("npc:" + _npc.getCarInfo()._carUID + ", 【抢道具AI[道具箱]】->(开始)");
                            }
	                        return true;
	                    }
	                    else
	                    {
	                        // Every failing branch calls resetCheckCD, whether the roll failed,
	                        // the lane was too far off, the object had another type or there was
	                        // no object.
	                        resetCheckCD();
	                    }
	                }
	                else
	                {
	                    resetCheckCD();
	                }
	            }
	            //跳板.
	            else if (obj is ItemJumpBoard)
	            {
	                // Jump boards need a closer lane match than boxes and speed boards: an offset
	                // difference under 1 rather than 3. With the NPC at offset 1, a board at 1.8
	                // qualifies (0.8), but one at 2.2 does not (1.2).
	                if (Math.Abs(obj._wpTrack._offset - _npc.getWpTrack()._offset) < 1)
	                {
	                    //1.有概率(通过Random随机数判断是否概率去触发车辆的AI行动).
	                    if (UnityEngine.Random.Range(0, 100) < _probability)
	                    {
	                        //AI车继续前进.
	                        _bindObjOffset = obj._wpTrack._offset;
                            if (_isShowLog)
                            {
                                log("npc:" + _npc.getCarInfo()._carUID + ", 【抢道具AI[跳板]】->(开始)");
                            }
	                        return true;
	                    }
	                    else
	                    {
	                        resetCheckCD();
	                    }
	                }
	                else
	                {
	                    resetCheckCD();
	                }
	            }
	            //加速板.
	            else if (obj is ItemAccBoard)
	            {
	                //比较当前赛道的轨道.
	                if (Math.Abs(obj._wpTrack._offset - _npc.getWpTrack()._offset) < 3)
	                {
	                    //1.有概率(通过Random随机数判断是否概率去触发车辆的AI行动).
	                    if (UnityEngine.Random.Range(0, 100) < _probability)
	                    {
	                        //AI车继续前进.
	                        _bindObjOffset = obj._wpTrack._offset;
                            if (_isShowLog)
                            {
                                log("npc:" + _npc.getCarInfo()._carUID + ", 【抢道具AI[加速板]】->(开始)");
                            }
	                        return true;
	                    }
	                    else
	                    {
	                        resetCheckCD();
	                    }
	                }
	                else
	                {
	                    resetCheckCD();
	                }
	            }
	            else
	            {
	                resetCheckCD();
	            }
	        }
	        else
	        {
	            resetCheckCD();
	        }

	        return false;
	    }

	    public override void runAction()
	    {
	       base.runAction();
	       // Uses the offset stored by the last successful checkCondition.
	       _npc.getWpTrack()._offset = _bindObjOffset;
	    }

	    public override void stopAction()
	    {
	        base.stopAction();
	        // Clears the stored target; the NPC's track keeps the offset that runAction wrote.
	        _bindObjOffset = 0;
            if (_isShowLog)
            {
                log("npc:" + _npc.getCarInfo()._carUID + ", 【抢道具AAI】->(结束)");
            }
	    }

	    public override void loop(float dt)
	    {
	        base.loop(dt);
	        // RaceAI calls loop right after runAction in the same frame, so if the behavior is
	        // still executing it stops at once. MoveBehavior.stopAction then frees RaceAI's move
	        // slot.
	        if (_isExecuting)
	        {
	            stopAction();
	        }
	    }
	}
}
