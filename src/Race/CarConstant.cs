/*
 * Enums that label cars by quality, country, type, planet and factory, plus the car attribute
 * kinds.
 */
namespace Race {
    public class CarConstant {
        /// <summary>
        /// Has one member for each of the five enums that follow, in the same order.
        /// </summary>
        public enum CarLabel {
            CAR_QUALITY = 0,
            CAR_COUNTRY = 1,
            CAR_TYPE = 2,
            CAR_PLANET = 3,
            CAR_FACTORY = 4
        }

        /// <summary>
        /// Values rise from D=0 to S=4, so comparing the integers orders qualities from D up to S.
        /// </summary>
        public enum CarQuality {
            D = 0,
            C = 1,
            B = 2,
            A = 3,
            S = 4
        }

        public enum CarCountry {
            CHINA = 0,
            USA = 1,
            JAPAN = 2,
            UK = 3,
            FRANCE = 4,
            GERMANY = 5,
            ITALY = 6,
            POLAND = 7,
            SWEDEN = 8,
            LEBANON = 9
        }

        //1 HOUSEHOLD_COUPE 家用跑车
        //2 LINEAR_ACC 直线加速者（加速快，漂移稍差）
        //3 STREET_COUPE 竞速街跑（过渡类型）比较平均，直道、弯道一般
        //4 SUPPER 超跑
        //5 SKYLINE Skyline性能 （漂移比较好）（五维比较平均）
        //6 HEV 混合动力
        public enum CarType {
            /// <summary>
            /// The list above counts from 1, but the enum values start at 0, so each value is one
            /// less than its listed number; for example, SKYLINE is listed as 5 and has the value
            /// 4.
            /// </summary>
            HOUSEHOLD_COUPE = 0,
            LINEAR_ACC = 1,
            STREET_COUPE = 2,
            SUPPER = 3,
            SKYLINE = 4,
            HEV = 5
        }

        public enum CarPlanet {
            STAR = 0,   //宇宙
            MOON = 1,   //地月
            SUN = 2     //太阳
        }

        public enum CarFactory {
            /// <summary>
            /// No values are given, so members count up from 0 in declaration order; inserting or
            /// reordering one changes the number of every member after it.
            /// </summary>
            FORD,
            NISSAN,
            MERCEDES,
            BMW,
            LOTUS,
            JAGUAR,
            TESLA,
            FERRARI,
            AUDI,
            MASERATI,
            ASTONMARTIN,
            LAMBORGHINI,
            MCLAREN,
            BUGATTI,
            PAGANI,
            CITROEN,
            KOENIGSEGG,
            LINCOLN,
            SSC,
            ARRINERA
        }


        public enum CarPrefType {
            /// <summary>
            /// UNKNOWN is 0, so a zero or unset value reads as no attribute kind.
            /// </summary>
            UNKNOWN = 0,
            SPEED = 1,
            DRIFT = 2,
            NOS = 3,
            ACC = 4,
            OPERABILITY = 5,
            MASS = 6
        }

    }
}
