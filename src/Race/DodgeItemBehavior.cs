/*
 * Steers the NPC away from a hazard ahead. checkCondition asks the race's waypoint binder for the
 * nearest object within the check distance. For an ice road, landmine or random box close enough
 * laterally, it rolls against _probability and records the object's offset. loop then shifts the
 * NPC's offset away from that side at one unit per second until the duration ends.
 */
using System;

namespace Race
{
	/**躲避道具AI*/

	public class DodgeItemBehavior : MoveBehavior
	{
		
		/// <summary>
		/// Lateral offset of the object being avoided. It is captured when the check passes and
		/// reset to 0 on stop.
		/// </summary>
		private float _bindObjOffset;
		
		public DodgeItemBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
		}
		
		/**检测条件*/
		
		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			//用AI的检测
			WPBinderObj bindObj = _raceCtrl._wpBinder.getForwardObj (_npc, _checkDistance);
			if (bindObj != null) {
				if (bindObj is ItemIceRoad) {
					// Ice roads use a wider lateral window (under 3) than landmines and boxes
					// (under 1). An ice road at offset 2 therefore triggers for an NPC at 0, but a
					// landmine there does not.
					if (Math.Abs (bindObj._wpTrack._offset - _npc.getWpTrack()._offset) < 3) {
						if (UnityEngine.Random.Range (0, 100) < _probability) {
							_bindObjOffset = bindObj._wpTrack._offset;
							if (_isShowLog) {
								log ("npc:" + _npc.getCarInfo()._carUID + ", 【躲避冰路AI】->(开始)");
							}
							return true;
						} else {
							resetCheckCD ();
						}
					} else {
						//方向不一致，刷新CD
						resetCheckCD ();
					}
				} else if (bindObj is ItemLandmine) {
					if (Math.Abs (bindObj._wpTrack._offset - _npc.getWpTrack()._offset) < 1) {
						if (UnityEngine.Random.Range (0, 100) < _probability) {
							_bindObjOffset = bindObj._wpTrack._offset;
							if (_isShowLog) {
								log ("npc:" + _npc.getCarInfo()._carUID + ", 【躲避地雷AI】->(开始)");
							}
							return true;
						} else {
							resetCheckCD ();
						}
					} else {
						//方向不一致，刷新CD
						resetCheckCD ();
					}
				} else if (bindObj is ItemRandomBox) {
					if (Math.Abs (bindObj._wpTrack._offset - _npc.getWpTrack()._offset) < 1) {
						if (UnityEngine.Random.Range (0, 100) < _probability) {
							_bindObjOffset = bindObj._wpTrack._offset;
							if (_isShowLog) {
								log ("npc:" + _npc.getCarInfo()._carUID + ", 【躲避道具箱AI】->(开始)");
							}
							return true;
						} else {
							resetCheckCD ();
						}
					} else {
						//方向不一致，刷新CD
						resetCheckCD ();
					}
				} else {
					// Any other object type, or nothing ahead at all, restarts the cooldown so the
					// binder is not queried every frame.
					resetCheckCD ();
				}
			} else {
				resetCheckCD ();
			}
			return false;
		}
		
		/**开始AI行为*/
		
		public override void runAction ()
		{
			base.runAction ();
		}
		
		/**停止AI行为*/
		
		public override void stopAction ()
		{
			_bindObjOffset = 0;
			base.stopAction ();
			if (_isShowLog) {
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【躲避道具AI】->(结束)");
			}
		}
		
		/**
		 * 主循环
		 * dt：每帧的时间
		 */
		
		public override void loop (float dt)
		{
			base.loop (dt);
			//检测执行中的逻辑
			if (_isExecuting) {
				if (_bindObjOffset < 0) {
					_npc.getWpTrack()._offset += dt;
				} else {
					_npc.getWpTrack()._offset -= dt;
				}
				_duringTime -= dt;
				if (_duringTime <= 0) {
					//执行时间超时，强制结束
					stopAction ();
				}
			}
		}
	}
}
