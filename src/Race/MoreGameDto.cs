/*
 * Message with no fields of its own beyond the inherited type tag.
 */
namespace Race
{
    public class MoreGameDto : BaseDto
    {
        public MoreGameDto()
        { }
    }
}
