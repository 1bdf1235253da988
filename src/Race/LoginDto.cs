/*
 * Login message with no fields beyond the inherited type tag.
 */
namespace Race
{
    public class LoginDto : BaseDto
    {
        public LoginDto()
        { }
    }
}
