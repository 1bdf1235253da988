/*
 * Uses the NPC's shelter item in either of two cases. prepare uses it on any frame the car carries
 * a buff matching the control-buff mask. A warning with user id 5 and under 2 seconds remaining
 * also uses it. check moves straight to prepare.
 */
namespace Race
{
	public class ShelterItemAI : ItemBehaviour
	{
		private float _timer;
		private ItemShelterAIData _data;

		public override void initAIData (AIData data)
		{
			_data = (ItemShelterAIData)data;
			base.initAIData (data);
			_itemId = 6;
		}

		protected override void start (float dt)
		{
			base.start (dt);
			_timer = _data._hasTime;
		}

		protected override void check (float dt)
		{
			base.check (dt);
			changePrepare();
		}

		protected override void prepare (float dt)
		{
			base.prepare (dt);
			if (_car.hasBuff (BuffHelper.s_control_buff_mask)) {

				use ();
			}
		}

		public override void warning (WarningInfo info)
		{
			base.warning (info);
			
			if (info._userID == 5f && info._remainTime < 2f) {
				
				use ();
			}
		}
	}
}
