/*
 * Box landmine: usable at once after pickup, with no protection window, so even its dropper can
 * set it off; the drop sound is stopped right after use.
 */
namespace Race
{
	public class ItemLandmineForBox : ItemLandmine
	{
		public ItemLandmineForBox(RaceControllerBase ctrl) : base(ctrl)
		{
			this._id = ITEM_LANDMINE_FOR_BOX;
		}

		public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
		{
			ItemBase result = base.pick(c, ctrl);
			this._unable_time = 0f;
			this._state = STATE_PREPARED;
			return result;
		}

		public override bool use()
		{
			bool result = base.use();
			this._userCar.stopSound(14);
			this._protectedTimer = 0f;
			return result;
		}
	}
}
