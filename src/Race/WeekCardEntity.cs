/*
 * Week card state; adds nothing to the shared card fields.
 */
namespace Race
{
	public class WeekCardEntity:CardProductEntity
	{
		public WeekCardEntity ()
		{}
	}
}
