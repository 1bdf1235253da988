/*
 * Holds no state; it has only a default constructor.
 */
namespace Race
{
	public class LicenseEntity
	{
		public LicenseEntity ()
		{
		}
	}
}
