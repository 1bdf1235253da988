/*
 * Base message object carrying only an integer type tag that every subclass shares.
 */
namespace Race
{
    public class BaseDto
    {
        /// <summary>
        /// dtType
        /// </summary>
        public int _dtType { get; set; }

        public BaseDto()
        { }
    }
}
