/*
 * Base class whose virtual init lets derived view managers run setup.
 */
namespace Race
{
	public class BaseViewManager
	{

		public BaseViewManager()
		{

		}

        public virtual void init()
        {

        }

	}
}
