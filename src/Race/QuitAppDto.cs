/*
 * Quit-app request message carrying only the inherited type tag.
 */
namespace Race
{
    public class QuitAppDto : BaseDto
    {
        public QuitAppDto()
        { }
    }
}
