/*
 * Lists mod slot types, with UNKNOWN at -1 so that zero names a real slot.
 */
namespace Race {
    public class ModConstant {
        public enum ModType {
            UNKNOWN = -1,
            EMPENNAGE = 0,
            AIRPOART = 1,
            WHEEL = 2,
            SPOILER = 3,
            SHELL = 4,
            AIRMODEL = 5, 
        }
        public static class CARID { public const short BJD = GameConstant.CarType.BJD; }
    }
}
