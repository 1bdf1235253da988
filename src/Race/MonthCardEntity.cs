/*
 * Month card state; adds nothing to the shared card fields.
 */
namespace Race
{
	public class MonthCardEntity:CardProductEntity
	{
		public MonthCardEntity ()
		{}
	}
}
