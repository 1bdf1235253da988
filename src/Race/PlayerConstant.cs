/*
 * Sex and login-channel codes with explicit values; the channel codes skip 3 and 4.
 */
namespace Race {
    public class PlayerConstant{
        public enum PlayerSex
        {
            UNKNOWN = -1,
            MALE = 1,
            FEMALE = 2
        }
        public enum Channel
        {
            UNKNOWN = 0,
            WX = 1,
            QQ = 2,
            GUSET = 5
        }
    }
}
