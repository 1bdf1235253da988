/*
 * Times an NPC's use of the random item box. start picks a random delay if getMinBehind is under
 * _maxDistance, otherwise _dontHasCarTime. check moves to prepare when a car was seen, one comes
 * into range, or the timer expires. prepare uses the item when the timer reaches zero.
 */
namespace Race
{
	public class RandomItemBoxItemAI : ItemBehaviour
	{

		private float _timer;
		private ItemRandomMitemboxAIData _data;
		private bool _isHas;

		public override void initAIData (AIData data)
		{
			_data = (ItemRandomMitemboxAIData)data;

			_itemId = 10;
		}

		protected override void start (float dt)
		{
			_carLs = _ctrl.getCars ();
			base.start (dt);
			if (getMinBehind () < _maxDistance) {
				_isHas = true;

				_timer = UnityEngine.Random.Range (_data._hasCarMinTime, _data._hasCarMaxTime);
			} else {
				_timer = _data._dontHasCarTime;
			}
		}

		protected override void check (float dt)
		{
			base.check (dt);

			_timer -= dt;

			if (_isHas) {
				changePrepare ();
			} else if (getMinBehind () < _maxDistance || _timer < 0) {
				// Zeroing the timer makes prepare use the item on its first frame.
				_timer = 0;
				changePrepare ();
			}
		}

		protected override void prepare (float dt)
		{
			base.prepare (dt);
			_timer -= dt;
			if (_timer <= 0) {
				use ();
			}
		}
	}
}
