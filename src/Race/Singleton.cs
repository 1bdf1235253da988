/*
 * Base of the game's plain singletons: Instance is created with new T() on first access and is
 * never replaced. A class reaches its own instance either as Singleton<X>.Instance or as
 * X.Instance.
 */
namespace Race
{
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}

namespace Race.Module
{
    /// <summary>
    /// The same singleton under the name Module.Singleton (RaceAI reaches DaoManager this way); it
    /// shares the instance of Race.Singleton.
    /// </summary>
    public class Singleton<T> : Race.Singleton<T> where T : class, new()
    {
    }
}
