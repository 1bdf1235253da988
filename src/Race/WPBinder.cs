/*
 * Tracks track objects along the race's waypoint path so cars can find the nearest object ahead by
 * remaining track length. Objects are registered with `bindObj`, which gives each one a `WPTrack`
 * if it has none and places it once; `update` keeps refreshing only objects bound with `isLoop`.
 * The lookup methods compare each object's `_minLengthToEnd` with the car's own track.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	// 绑定对象
	public class WPBinderObj : GameObj
	{
		public override void update(float dt)
		{

		}

		public override void fixedUpdate(float dt)
		{

		}

		/// <summary>
		/// Gives this object's position along the waypoints; `WPBinder` creates one on binding if
		/// it is null.
		/// </summary>
		public WPTrack   _wpTrack        { get; set; } //赛道跟踪
		/// <summary>
		/// When true, `WPBinder.update` refreshes the track every frame; when false the position
		/// from binding time is kept.
		/// </summary>
		public bool      _isLoop         { get; set; } //是否循环
	}

	public class WPBinder
	{
		private RaceControllerBase _raceCtrl;
		private List<WPBinderObj> _binderList   = new List<WPBinderObj>(); //这个赛道所有物品体

		public WPBinder()
		{

		}
		//把rasecontro实例传进来
		public WPBinder(RaceControllerBase ctrl)
		{
			_raceCtrl  = ctrl;
		}

		public void bindObj(WPBinderObj bd)
		{
			bindObj(bd, false);
		}

		public void bindObj(WPBinderObj bd, bool isLoop)
		{
			// A second bind of the same object is ignored, so its loop flag is not changed.
			if (_binderList.Contains(bd))
			{
				return;
			}

			if (bd._wpTrack == null)
			{
				bd._wpTrack = _raceCtrl.genWPTrack();
			}

			GameObj gameObj = bd;

			// Places the object once with a fixed 0.02 step so even non-looping objects have a
			// valid `_minLengthToEnd`.
			bd._wpTrack.update(gameObj.getTarget().position, gameObj.getTarget().forward, 0.02f); //计算位置

			bd._isLoop = isLoop;
			_binderList.Add(bd);
		}

		//更新 update被回调
		public void update(float dt)
		{
			for (int i = 0; i < _binderList.Count; i++)
			{
				WPBinderObj bd = _binderList[i];
				if (bd._isLoop)
				{
					bd._wpTrack.update(bd.getTarget().position, bd.getTarget().forward, dt);
				}
			}
		}

		public List<WPBinderObj> getForwardObjList(CarBase car, float distance)
		{
			List<WPBinderObj> ls = null;
			for (int i = 0; i < _binderList.Count; i++)
			{
				WPBinderObj bd = _binderList[i];
				// Selects objects with less remaining length than the car and at most `distance`
				// apart; returns null, not an empty list, when none match.
				if (bd._wpTrack._minLengthToEnd < car.getWpTrack()._minLengthToEnd &&
				    Mathf.Abs(car.getWpTrack()._minLengthToEnd - bd._wpTrack._minLengthToEnd) <= distance)
				{
					if (ls == null)
					{
						ls = new List<WPBinderObj>();
					}

					ls.Add(bd);
				}
			}
			return ls;
		}

		public WPBinderObj getForwardObj(CarBase car, float distance)
		{
			float mem    = distance;
			WPBinderObj rstObj = null;
			for (int i = 0; i < _binderList.Count; i++)
			{
				WPBinderObj bd = _binderList[i];
				if (bd._wpTrack._minLengthToEnd < car.getWpTrack()._minLengthToEnd)
				{
					//减到负数
					float dis = car.getWpTrack()._minLengthToEnd - bd._wpTrack._minLengthToEnd;
					dis = dis > 0 ? dis : -dis;

					// Because `mem` starts at `distance`, a match must be strictly closer than
					// `distance`; the closest such object is returned, or null.
					if (dis <= distance && dis < mem)
					{
						mem = dis;
						rstObj = bd;
					}
				}
			}

			return rstObj;
		}

		public float getDistance(CarBase car, WPBinderObj obj)
		{
			return Mathf.Abs(car.getWpTrack()._minLengthToEnd - obj._wpTrack._minLengthToEnd);
		}
		
		public float getMissileDistance(CarBase car)
		{
			// Returned unchanged when no `ItemMissile` is bound.
			float minDistance = 10000;
			for (int i = 0; i < _binderList.Count; i++)
			{
				WPBinderObj bd = _binderList[i];
				if (bd is ItemMissile)
				{
					minDistance = getDistance(car, bd) > 0 && minDistance < getDistance(car, bd) ? minDistance : getDistance(car, bd);
				}
			}
			return minDistance;
		}

		//解绑
		public void unbindObj(WPBinderObj binder)
		{
			// Unbinding an object that is not bound does nothing.
			if(_binderList.Contains(binder))
			{
				_binderList.Remove(binder);
			}
		}
	}
}
