/*
 * Triggers the car's special item in response to pickups and buffs. A rage item fires when an ice
 * road or shelter is picked up. A ghost item fires on buffs 21, 18 or 17 when a 0 to 99 roll is at
 * most 50, which is 51 in 100. On the third such buff, it fires regardless of the roll.
 */
namespace Race
{
	public class SpecialItemAI
	{
	
		private bool _isUsed;

		private  CarBase _car;
		private float _probability = 0.5f;
		private int addNum ;
		public void init (CarBase car)
		{
			_car = car;
		}

		public void pickItem (int itemId)
		{
			if (_isUsed) {
				return;
			}
			if (_car._specialItem != null) {
				if (_car._specialItem.getID () == ItemBase.ITEM_RAGE) {
					if (itemId == ItemBase.ITEM_ICE_ROAD || itemId == ItemBase.ITEM_SHELTER) {
						_car.useSpecialItem ();
					}
				}
			}
		}


		public void addBuff (int buffId)
		{
			if (_isUsed) {
				return;
			}
			if (_car._specialItem != null) {
				if (_car._specialItem.getID () == ItemBase.ITEM_GHOST) {
					if (buffId == 21 || buffId == 18 || buffId == 17) {
						addNum++;
						if(UnityEngine.Random.Range (0, 100) <= _probability*100){
							_car.useSpecialItem ();
						}
						if(addNum == 3)
							_car.useSpecialItem ();
					}
				}
			}
		}
	}
}
