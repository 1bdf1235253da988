/*
 * Quit-app reply message carrying only the inherited type tag.
 */
namespace Race
{
    public class QuitAppCallbackDto : BaseDto
    {
        public QuitAppCallbackDto()
        { }
    }
}
