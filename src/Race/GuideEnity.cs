/*
 * Tracks tutorial progress. init fills the unfinished list from every guide, initStep resets the
 * current guide and step and persists them, and a notification handler keeps _gameState in step
 * with game state changes.
 */
using System.Collections.Generic;

namespace Race
{
	public class GuideEnity
	{
		public const int LOWGUIDE = 1;
		public const int HIGHGUIDE = 2;

		public List<byte> _unfinish = new List<byte>();
		public List<GuideInfo> _unFinishMap = new List<GuideInfo>();
		/// <summary>
		/// 存储当前引导的状态 并非整个引导流程的状态
		/// </summary>
		public RaceControllerBase.GAMESTATE _gameState {
			get;
			set;
		}

		public int _guideType {
			get;
			set;
		}

		public List<GuideInfo> _waitMap = new List<GuideInfo>();
		public List<GuideInfo> _waitingArchive = new List<GuideInfo>();
		public GuideInfo _curGuide{ get; set; }

		public int _curStepId
		{ get; set; }

		public List<FunctionData> _functionMap = new List<FunctionData>();

		public GuideEnity ()
		{
			// Listens on notification 601; the payload is unboxed as an int, then cast to
			// GAMESTATE.
			NotificationCenter.getInstance().regNotify(601,func_notify);
		}

		public void init(Dictionary<int, GuideInfo> _allGuide)
		{
			// Replaces the list, dropping earlier entries; the order follows the dictionary's
			// enumeration order.
			_unFinishMap = new List<GuideInfo>();
			foreach (var item in _allGuide)
			{
                _unFinishMap.Add(item.Value);
			}
		}

		public void initStep()
		{
            // Clears archived guide data before the local reset; save then writes the reset
            // values.
            Singleton<BusinessManager>.Instance._guideBiz.clearArchive();
			_curStepId = 0;
			_curGuide = null;
			_gameState = RaceControllerBase.GAMESTATE.NOTMATH;
            save();
		}

		private bool func_notify(int a, object o)
		{
			_gameState = (RaceControllerBase.GAMESTATE)((int)o);
			return false;
		}

        public void save()
        {
            Singleton<DaoManager>.Instance._userDao.saveGuide();
        }
	}
}
