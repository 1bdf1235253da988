/*
 * Times an NPC's use of a protection item against missiles. start and check read the incoming
 * missile distance from the waypoint binder; when it is within _maxDistance, a roll against
 * _probability sets the timer before moving to prepare. prepare uses the item once the timer drops
 * below zero. A warning with user id 3 and under 2 seconds left uses it at once if the last roll
 * passed.
 */
namespace Race
{
	public class ProtectItemAI : ItemBehaviour
	{

		private float _timer;
		private bool _isUse;
		private ItemPotectAIData _data;
		private bool iswarning;


		public override void initAIData (AIData data)
		{
			_data = (ItemPotectAIData)data;

			_itemId = 4;
		}

		protected override void start (float dt)
		{
			base.start (dt);
			float distance = _ctrl._wpBinder.getMissileDistance (_car);
			// A distance of 0 or less is treated as no missile, so the _dontHasMissileTime wait is
			// used instead.
			if (distance > 0 && distance < _maxDistance) {
				_isUse = UnityEngine.Random.Range (0f, 1f) < _data._probability;
				if (_isUse) {
	
					_timer = 0;

				} else {
					_timer = UnityEngine.Random.Range (_data._hasMissileMinTime, _data._hasMissileMaxTime);
				}
				changePrepare ();
			} else {
				_timer = _data._dontHasMissileTime;
			}
		}

		protected override void check (float dt)
		{
			base.check (dt);

			_timer -= dt;

			if (_ctrl._wpBinder.getMissileDistance (_car) > 0 && _ctrl._wpBinder.getMissileDistance (_car) < _maxDistance) {
				_isUse = UnityEngine.Random.Range (0f, 1f) < _data._probability;



				if (_isUse) {
					_timer = UnityEngine.Random.Range (_data._hasMissileMinTime, _data._hasMissileMaxTime);
				} else {
					_timer = _data._dontHasMissileTime;
				}
				changePrepare ();
			} else if (_timer < 0) {
				changePrepare ();
			}
		}

		protected override void prepare (float dt)
		{
			base.prepare (dt);
			_timer -= dt;
			if (_timer < 0) {
				use ();
			}
		}

		public override void warning (WarningInfo info)
		{
			base.warning (info);

			if (info._userID == 3f && info._remainTime < 2f) {
				iswarning = true;
				if (_isUse) {
					use ();
				}
			}
		}
	}

}
