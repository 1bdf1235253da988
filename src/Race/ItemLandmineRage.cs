/*
 * Landmine with id 55, placed to one side of the car through setPosition before use.
 */
namespace Race
{
	public class ItemLandmineRage : ItemLandmine
	{
		public ItemLandmineRage(RaceControllerBase ctrl) : base(ctrl)
		{
			this._id = ITEM_LANDMINE_RAGE;
		}

		public override bool use()
		{
			return base.use();
		}
	}
}
