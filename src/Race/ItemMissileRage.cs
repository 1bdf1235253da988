/*
 * Rage missile aimed two places ahead, made usable inside use so it launches straight after
 * pickup; a user at index 3 targets index 1, and a user at index 0 or 1 finds no target.
 */
namespace Race
{
	public class ItemMissileRage : ItemMissile
	{
		public ItemMissileRage(RaceControllerBase ctrl) : base(ctrl)
		{
			this._id = ITEM_MISSILE_RAGE;
		}

		public override bool use()
		{
			this._unable_time = 0f;
			this._state = STATE_PREPARED;
			return base.use();
		}

		public override void fixedUpdate(float dt)
		{
			base.fixedUpdate(dt);
		}

		protected override CarBase getPreviousCar()
		{
			CarBase result = null;
			int num = -1;
			for (int i = 0; i < this.fc.getCars().Count; i++)
			{
				if (this.fc.getCars()[i] == this._userCar)
				{
					num = i;
					break;
				}
			}
			if (num > 1)
			{
				result = this.fc.getCars()[num - 2];
			}
			return result;
		}
	}
}
