/*
 * Runs the tutorial-guide rules on the lists that `Singleton<EntityManager>.Instance._guideEnity`
 * holds. A guide moves from `_unFinishMap` to `_waitMap` through `addWaitGuide`. `finishCur` then
 * either marks it finished or parks it in `_waitingArchive`. `endGame` later drops parked guides
 * or sends them back to `_unFinishMap`. `unlock` tests one trigger condition against stage, role,
 * scene, view and race state, and most methods that change the lists end by calling `save` on the
 * entity.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Race
{
	/// <summary>
	/// Holds no state of its own: every method reads and writes the shared guide entity and other
	/// singletons.
	/// </summary>
	public class GuideBiz
	{
		public GuideBiz ()
		{
		}

		/// <summary>
		/// Closes the current guide only if it is still in `_waitMap`, so a second call for the
		/// same guide does nothing.
		/// </summary>
		public void finishCur ()
		{
			GuideInfo curGuide = Singleton<EntityManager>.Instance._guideEnity._curGuide;

			if (curGuide == null) {
				return;
			}

			// If its finish condition already holds, the guide is marked finished. Otherwise it
			// waits in `_waitingArchive` until `endGame` decides its fate.
			if (Singleton<EntityManager>.Instance._guideEnity._waitMap.Contains (curGuide)) {
				Singleton<EntityManager>.Instance._guideEnity._waitMap.Remove (curGuide);

				if (isCanFinish (Singleton<EntityManager>.Instance._guideEnity._curGuide)) {
					Singleton<EntityManager>.Instance._guideEnity._curGuide._isFinish = true;
				} else {
					Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Add (curGuide);
				}

				Singleton<EntityManager>.Instance._guideEnity.save ();
			}
		}

		/// <summary>
		/// Pre-increments the shared step counter and returns the new value, e.g. 3 becomes 4 and 4
		/// is returned.
		/// </summary>
		public int nextStep ()
		{
			return ++Singleton<EntityManager>.Instance._guideEnity._curStepId;
		}

		public int curStep ()
		{
			return Singleton<EntityManager>.Instance._guideEnity._curStepId;
		}

		/// <summary>
		/// Returns the `_isLock` flag of the last `_functionMap` entry whose function equals `f`,
		/// or true when no entry matches.
		/// </summary>
		public bool isUnlockFunction (Function f)
		{
			bool result = true;

			for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._functionMap.Count; i++) {
				if (Singleton<EntityManager>.Instance._guideEnity._functionMap [i]._function == f) {
					// 解锁通知
					if (!Singleton<EntityManager>.Instance._guideEnity._functionMap [i]._isLock) {
						Function temp = hasFunction (Singleton<EntityManager>.Instance._guideEnity._functionMap [i]._conditions);

						if (temp != Function.UNKNOWN) {
							if(temp == Function.ACHIEVEMENT)
							{
								ViewEvent ve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
								Singleton<EventCenter>.Instance.send (ve);
							}
							Singleton<GuideManager>.Instance._function.unlockFunction (Singleton<EntityManager>.Instance._guideEnity._functionMap [i]);
						}
					}

					result = Singleton<EntityManager>.Instance._guideEnity._functionMap [i]._isLock;
				}
			}

			return result;
		}

		/// <summary>
		/// Yields the first parameter of the first Function-type condition, cast to `Function`, or
		/// UNKNOWN when the list has none or is empty.
		/// </summary>
		public Function hasFunction (List<UnlockConditions> ls)
		{
			Function result = Function.UNKNOWN;

			for (int i = 0; i < ls.Count; i++) {
				if (ls [i]._type == ConditionType.Function) {
					result = (Function)ls [i]._param [0];
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Evaluates one trigger condition; types without a case, and any case whose test fails,
		/// give false.
		/// </summary>
		public bool unlock (UnlockConditions condition)
		{
			bool result = false;

			switch (condition._type) {
			case ConditionType.None:
				result = true;
				break;
			case ConditionType.Level:
				// Parameters below 100 are looked up as stage ids and pass when that stage is
				// listed and unlocked. Larger values pass only while they are absent from
				// `_unfinish`.
				if (condition._param [0] < 100) {
					for (int i = 0; i < Singleton<EntityManager>.Instance._stageEntity._stageInfoList.Count; i++) {
						if (Singleton<EntityManager>.Instance._stageEntity._stageInfoList [i]._stageId == condition._param [0]
						    && Singleton<BusinessManager>.Instance._stageBiz.getStageInfo (condition._param [0])._isUnlock) {
							result = true;
							break;
						}
					}
				} else {
					result = true;

					for (int j = 0; j < Singleton<EntityManager>.Instance._guideEnity._unfinish.Count; j++) {
						if (Singleton<EntityManager>.Instance._guideEnity._unfinish [j] == condition._param [0]) {
							result = false;
							break;
						}
					}
				}
				break;
			case ConditionType.Role:
				// Only the first two entries of `_roleMap` are checked; either one at or above the
				// required level is enough.
				for (byte i = 0; i < 2; i++) {
					if (Singleton<EntityManager>.Instance._roleEntity._roleMap [i]._roleLevel >= condition._param [0]) {
						result = true;
						break;
					}
				}
				break;
			case ConditionType.Function:
				result = Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction ((Function)condition._param [0]);
				break;
			case ConditionType.Secene:
				if (condition._param [0] == (int)Singleton<LogicSceneManager>.Instance._type) {
					result = true;
				}
				break;
			case ConditionType.GameSatate:
				// The parameter is compared with `_gameState.GetHashCode()`, so it must be stored
				// as that hash value.
				if (condition._param [0] == Singleton<EntityManager>.Instance._guideEnity._gameState.GetHashCode ()) {
					result = true;
				}
				break;
			case ConditionType.ExistView:
				if (Singleton<ViewManager>.Instance.hasView ((ViewConstant.ViewId)condition._param [0])) {
					result = true;
				}
				break;
			case ConditionType.NotExistView:
				if (!Singleton<ViewManager>.Instance.hasView ((ViewConstant.ViewId)condition._param [0])) {
					result = true;
				}
				break;
			case ConditionType.FinishGuideId:
				// Passes when the given guide id is in neither `_waitMap` nor `_unFinishMap`.
				if (!hasGuide (condition._param [0])) {
					result = true;
				}
				break;
			// The delay itself is not checked here; the condition always passes.
			case ConditionType.DeleyTime:
				result = true;
				break;
			case ConditionType.WayPoint:
				// Needs both the waypoint route id and the index within it to match the race's
				// current position.
				if (Singleton<BusinessManager>.Instance._raceBiz._curWayId == condition._param [0]
				    && Singleton<BusinessManager>.Instance._raceBiz._curWayIndex == condition._param [1]) {
					result = true;
				}
				break;
			case ConditionType.RankScore:
				if (Singleton<EntityManager>.Instance._ladderEntity._integral >= condition._param [0]) {
					result = true;
				}
				break;
			case ConditionType.HasBeatLevel:
				for (int i = 0; i < Singleton<EntityManager>.Instance._stageEntity._stageInfoList.Count; i++) {
					if (Singleton<EntityManager>.Instance._stageEntity._stageInfoList [i]._stageId == condition._param [0]
					    && Singleton<BusinessManager>.Instance._stageBiz.getStageInfo (condition._param [0])._isUnlock
					    && !Singleton<BusinessManager>.Instance._stageBiz.getStageInfo (condition._param [0])._isNew) {
						result = true;
						break;
					}
				}
				break;
			case ConditionType.HasNumber:
				if (Singleton<BusinessManager>.Instance._modBiz.getModByLottery () >= condition._param [0]) {
					result = true;
				}
				break;
			case ConditionType.CURLEVEL:
				if (Singleton<BusinessManager>.Instance._raceBiz._stageId == condition._param [0]) {
					result = true;
				}
				break;
			case ConditionType.HasName:
				// A parameter of 1 passes when the user's name differs from the fixed literal. Any
				// other value passes when the name equals it.
				if ((condition._param [0] == 1) == (Singleton<EntityManager>.Instance._userEntity._name != "你")) {
					result = true;
				}
				break;
			}

			return result;
		}

		/// <summary>
		/// True while the guide with this id is still pending, that is, present in `_waitMap` or
		/// `_unFinishMap`.
		/// </summary>
		public bool hasGuide (int id)
		{
			bool result = false;

			for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._waitMap.Count; i++) {
				if (Singleton<EntityManager>.Instance._guideEnity._waitMap [i]._guideId == id) {
					result = true;
					break;
				}
			}

			if (result) {
				return result;
			}

			for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Count; i++) {
				if (Singleton<EntityManager>.Instance._guideEnity._unFinishMap [i]._guideId == id) {
					result = true;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Drops from `_unFinishMap` every guide with a CURLEVEL condition whose level no longer
		/// appears in `_unfinish`. Nothing is removed when `_unfinish` is empty.
		/// </summary>
		public bool cleanTextBookGuide ()
		{
			bool result = false;

			if (Singleton<EntityManager>.Instance._guideEnity._unfinish.Count == 0) {
				return result;
			}

			// Walks backwards so that removing an entry does not shift the ones still to be
			// visited.
			for (int i = Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Count - 1; i >= 0; i--) {
				GuideInfo info = Singleton<EntityManager>.Instance._guideEnity._unFinishMap [i];

				for (int j = 0; j < Singleton<EntityManager>.Instance._guideEnity._unFinishMap [i]._condition.Count; j++) {
					if (info._condition [j]._type == ConditionType.CURLEVEL
					    && dontHasLevel (info._condition [j]._param [0])) {
						Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Remove (info);
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// True when `id` is not in `_unfinish`, including when that list is empty.
		/// </summary>
		public bool dontHasLevel (int id)
		{
			bool result = true;

			for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._unfinish.Count; i++) {
				if (Singleton<EntityManager>.Instance._guideEnity._unfinish [i] == id) {
					result = false;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Moves a guide from the not-yet-triggered list to the active list; `save` is not called
		/// here.
		/// </summary>
		public void addWaitGuide (GuideInfo guideInfo)
		{
			Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Remove (guideInfo);
			Singleton<EntityManager>.Instance._guideEnity._waitMap.Add (guideInfo);
		}

		/// <summary>
		/// Only a Level finish condition can fail. Below 100 it needs the stage to be unlocked;
		/// otherwise the id must be absent from `_unfinish`. Every other type passes.
		/// </summary>
		public bool isCanFinish (GuideInfo info)
		{
			bool result = true;

			switch (info._finish._type) {
			case ConditionType.Level:
				if (info._finish._param [0] < 100) {
					if (!Singleton<BusinessManager>.Instance._stageBiz.getStageInfo (info._finish._param [0])._isUnlock) {
						result = false;
					}
				} else {
					for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._unfinish.Count; i++) {
						if (Singleton<EntityManager>.Instance._guideEnity._unfinish [i] == info._finish._param [0]) {
							result = false;
							break;
						}
					}
				}
				break;
			default:
				result = true;
				break;
			}

			return result;
		}

		/// <summary>
		/// Run after a game to settle parked guides. Each entry is removed once it can finish,
		/// without its `_isFinish` flag being changed.
		/// </summary>
		public void endGame (int stageId, bool isWin)
		{
			List<GuideInfo> workList = Singleton<EntityManager>.Instance._guideEnity._waitingArchive;

			for (int i = workList.Count - 1; i >= 0; i--) {
				if (isCanFinish (workList [i])) {
					Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Remove (workList [i]);
					continue;
				}

				bool allResult = true;

				// A parked guide is reset only when every reset condition allows it. A Level reset
				// condition allows it only after a loss on that same stage; other types always
				// allow it, and an empty `_reset` list allows it too.
				for (int j = 0; j < workList[i]._reset.Count; j++) {
					if (!isCanRemove (workList [i]._reset [j], stageId, isWin)) {
						allResult = false;
						break;
					}
				}

				// The guide is unmarked and returned to `_unFinishMap`, so it can be triggered
				// again later.
				if (allResult) {
					workList [i]._isFinish = false;
					GuideInfo t = workList [i];
					Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Remove (t);
					Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Add (t);
				}
			}

			Singleton<EntityManager>.Instance._guideEnity.save ();
		}

		/**
		 * 是否一定能完成
		 * */
		private bool isCanFinish (UnlockConditions unlockConditions, int stageId, bool isWin)
		{
			bool result = true;

			switch (unlockConditions._type) {
			case ConditionType.Level:

				result = false;

				if (isWin && stageId == unlockConditions._param [0]) {
					result = true;
				}
				break;
			default:
				result = true;
				break;
			}

			return result;
		}

		private bool isCanRemove (UnlockConditions unlockConditions, int stageId, bool isWin)
		{
			bool result = true;

			switch (unlockConditions._type) {
			case ConditionType.Level:

				result = false;

				if (!isWin && unlockConditions._param [0] == stageId) {
					result = true;
				}
				break;
			default:
				result = true;
				break;
			}

			return result;
		}

		/**
		 * 清档
		 * 清除存档中的指令
		 * */
		public void clearArchive ()
		{
			for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._waitMap.Count; i++) {
				Singleton<EntityManager>.Instance._guideEnity._waitMap [i]._isFinish = false;

				if (!Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Contains (Singleton<EntityManager>.Instance._guideEnity._waitMap [i])) {
					Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Add (Singleton<EntityManager>.Instance._guideEnity._waitMap [i]);
				}
			}

			for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Count; i++) {
				Singleton<EntityManager>.Instance._guideEnity._waitingArchive [i]._isFinish = false;

				if (!Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Contains (Singleton<EntityManager>.Instance._guideEnity._waitingArchive [i])) {
					Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Add (Singleton<EntityManager>.Instance._guideEnity._waitingArchive [i]);
				}
			}

			Singleton<EntityManager>.Instance._guideEnity._waitMap.Clear ();
			Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Clear ();

			Singleton<EntityManager>.Instance._guideEnity.save ();
		}

		/**
		 * 数学测试关
		 * */
		public bool isHasMath (List<UnlockConditions> math)
		{
			bool result = false;

			for (int i = 0; i < math.Count; i++) {
				if (math [i]._type == ConditionType.Secene
				   && System.Convert.ToInt32 (math [i]._param [0]) == (int)LogicSceneType.TextbookRaceScene) {
					result = true;
					break;
				}
			}
			return result;
		}
		/**
		 * 数学诊断清楚相关引导
		 * */
		public void clearForMath ()
		{
			// Both loops run backwards because matching entries are removed from the list being
			// walked.
			for (int i = Singleton<EntityManager>.Instance._guideEnity._waitMap.Count - 1; i >= 0; i--) {
				GuideInfo info = Singleton<EntityManager>.Instance._guideEnity._waitMap [i];
				if (isHasMath (Singleton<EntityManager>.Instance._guideEnity._waitMap [i]._condition)) {
					info._isFinish = false;
					Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Add (info);
					Singleton<EntityManager>.Instance._guideEnity._waitMap.Remove (info);
				}
			}

			for (int i = Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Count - 1; i >= 0; i--) {
				GuideInfo info = Singleton<EntityManager>.Instance._guideEnity._waitingArchive [i];
				if (isHasMath (Singleton<EntityManager>.Instance._guideEnity._waitingArchive [i]._condition)) {
					info._isFinish = false;
					Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Add (Singleton<EntityManager>.Instance._guideEnity._waitingArchive [i]);
					Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Remove (info);
				}
			}

			Singleton<EntityManager>.Instance._guideEnity.save ();
		}

		/**
		 * 0不引导 1课本小短文 综合引导
		 * */
		public void initGuideType (int type)
		{
			if (type == 1) {
				if (Singleton<EntityManager>.Instance._guideEnity._unfinish == null) {
					Singleton<EntityManager>.Instance._guideEnity._unfinish = new List<byte> ();
				}

				for (int i = 0; i < Singleton<DaoManager>.Instance._stageDao._textbookList.Count; i++) {
					Singleton<EntityManager>.Instance._guideEnity._unfinish.Add (Singleton<DaoManager>.Instance._stageDao._textbookList [i]._id);
				}
			}

			// Keeps only guides whose type equals the chosen type or is 0, so type 0 guides
			// survive any choice.
			for (int i = Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Count - 1; i >= 0; i--) {
				GuideInfo info = Singleton<EntityManager>.Instance._guideEnity._unFinishMap [i];

				if (info._type != type && info._type != 0) {
					Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Remove (info);
				}
			}

			for (int i = Singleton<EntityManager>.Instance._guideEnity._waitMap.Count - 1; i >= 0; i--) {
				GuideInfo info = Singleton<EntityManager>.Instance._guideEnity._waitMap [i];
				if (info._type != type && info._type != 0) {
					Singleton<EntityManager>.Instance._guideEnity._waitMap.Remove (info);
				}
			}

			// The chosen type is stored and saved before any scene change starts.
			Singleton<EntityManager>.Instance._guideEnity._guideType = type;

			Singleton<EntityManager>.Instance._guideEnity.save ();

			// When textbook stages are pending, a race is built for the first one. The race data
			// and test data are posted, the race scene is loaded and the audio is switched.
			if (Singleton<EntityManager>.Instance._guideEnity._unfinish.Count > 0) {
				RaceDataPVE race = Singleton<BusinessManager>.Instance._raceBiz.initTextbook (Singleton<EntityManager>.Instance._guideEnity._unfinish [0]);
				NotificationCenter.getInstance ().postMessage (405,Singleton<BusinessManager>.Instance._raceBiz.testData);
				NotificationCenter.getInstance ().postMessage (11,race);
				SceneManager.GetInstance ().LoadScene (SceneType.RACESCENE, false);

				AudioManager.Instance.stop (2);
				AudioManager.Instance.play (24);
			}
		}
	}
}
