/*
 * Shared lifecycle for an NPC car behaviour. loop counts the cooldown down to zero. checkCondition
 * refuses while the behaviour is executing or the cooldown is above zero. runAction sets the
 * executing flag; stopAction clears it and restarts the cooldown from the data's value.
 */
using UnityEngine;

namespace Race
{
	public class BaseAIBehavior
	{
		protected CarNPC _npc;
		protected CarPlayer _player;
		protected RaceControllerBase _raceCtrl;
		protected RaceAI _raceAI;
		protected bool _isExecuting;
		protected AIConstant.AIType _aiType;
		protected AIData _aiData;
		protected bool _isShowLog;
		protected float _checkCD = 5f;

		public BaseAIBehavior(RaceAI raceAI, AIData data)
		{
			_aiData = data;
			_raceAI = raceAI;
			_npc = raceAI._npc;
			_player = raceAI._player;
			_raceCtrl = raceAI._raceCtrl;
			_checkCD = _aiData._checkCD;
		}

		public virtual bool checkCondition ()
		{
			if (_isExecuting) {
				return false;
			}
			if (_checkCD > 0) {
				return false;
			}
			return true;
		}

		public virtual void runAction ()
		{
			_isExecuting = true;
		}

		public virtual void stopAction ()
		{
			_isExecuting = false;
			resetCheckCD ();
		}

		public virtual void loop (float dt)
		{
			if (_checkCD > 0) {
				_checkCD -= dt;
			}
			if (_checkCD < 0) {
				_checkCD = 0;
			}
		}

		public bool isExecuting ()
		{
			return _isExecuting;
		}

		public void resetCheckCD ()
		{
			_checkCD = _aiData._checkCD;
		}

		/**是否领先*/

		protected bool checkLead ()
		{
			// A lower rank number counts as ahead, so rank 1 against the player's rank 2 returns
			// true.
			return _npc.getRank () < _player.getRank ();
		}

		protected void log (string msg)
		{
		}
	}
}
