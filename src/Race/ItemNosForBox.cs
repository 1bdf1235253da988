/*
 * Box boost, usable the moment it is picked, skipping the one-second wait.
 */
namespace Race
{
	public class ItemNosForBox : ItemNos
	{
		public ItemNosForBox(RaceControllerBase ctrl) : base(ctrl)
		{
			this._id = ITEM_NOS_FOR_BOX;
		}

		public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
		{
			base.pick(c, ctrl);
			this._unable_time = 0f;
			this._state = STATE_PREPARED;
			return this;
		}
	}
}
