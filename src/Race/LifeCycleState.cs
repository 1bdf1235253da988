/*
 * Holds one global flag recording whether the main menu was entered.
 */
namespace Race
{
    public class LifeCycleState : Singleton<LifeCycleState>
    {
        public bool _isEnterMain { get; set; }
    }
}
