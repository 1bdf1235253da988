/*
 * Box variant of the trap: usable at once after pickup, and using it traps the user's own car with
 * no delay and stops the launch sound.
 */
namespace Race
{
	public class ItemImprisonForBox : ItemImprison
	{
		public ItemImprisonForBox(RaceControllerBase ctrl) : base(ctrl)
		{
			this._id = ITEM_IMPRISON_FOR_BOX;
		}

		public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
		{
			base.pick(c, ctrl);
			this._unable_time = 0f;
			this._state = STATE_PREPARED;
			return this;
		}

		public override bool use()
		{
			bool result = base.use();
			this._userCar.stopSound(22);
			this._targetCar = this._userCar;
			this._delayTimer = 0f;
			// The base ends the item when its user leads, but the box traps its user anyway.
			this._state = STATE_ACTIVE;
			return result;
		}
	}
}
