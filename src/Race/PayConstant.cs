/*
 * Product ids with explicit unique values from 1 to 15, and 0 for unknown, so reordering members
 * keeps each id's value.
 */
namespace Race{
    public class PayConstant {
        public enum ProductId {
            UNKNWON = 0,
            CAR_GTR = 1,
            CAR_LBG = 2,
            CAR_BNFLN = 3,
            CAR_DZ = 4,
            CAR_BJD = 5,
            CAR_ROLL = 6,
            GOLD_1 = 7,
            GOLD_2 = 8,
            GOLD_3 = 9,
            MOD_1 = 10,
            MOD_2 = 11,
            ROLE_SHL = 12,
            ROLE_ZYX = 13,
            WEEK_CARD = 14,
            MONTH_CARD = 15
        }
    }
}
