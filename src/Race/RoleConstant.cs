/*
 * Three distinct integer codes, 1 to 3, for the role states named below.
 */
namespace Race
{
    public class RoleConstant
    {
        public const int IS_CHOOSED = 1;
        public const int IS_UNCHOOSED = 2;
        public const int IS_UNBUYED = 3;
    }
}
