/*
 * Declares how an IEvent listener is registered with an event source.
 */
namespace Race
{
    public interface IEventNotice
    {
        void addEventListener(IEvent listener);
    }
}
