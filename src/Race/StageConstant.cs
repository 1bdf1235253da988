/*
 * Race competition types, and the condition types that stage goals are checked against.
 */
namespace Race {
    public class StageConstant {

        /// <summary>
        /// The values are explicit. CLASICAL and ITEM are 1 and 5 here but 1 and 2 in
        /// AchievementType, so values can't be cast between the two enums.
        /// </summary>
        public enum CompetitionType {
            UNKNOWN = 0,
            CLASICAL = 1,
            TIME = 2,
            KNOCKOUT = 3,
            PURSUIT = 4,
            ITEM = 5,
            LICENSE =6,
            GHOST = 7,
            TEXTBOOK =8,
            TRY_DRIVE = 9
        }
        public enum SpecialItemType { GHOST = 101, GAIN = 102, FURY = 103 }
        //1 RANK ,rank at last (条件码3)   
        //2 DRIFT_METER ,drift distance at all (3)  
        //3 NOS_TIME ,acc time at all (3)
        //4 CD_OVERTAKE , rank at last, lvPostion(3,4,4)
        //5 COLLISION_TIMES , Collide times(5)
        //6 USE_CAR_STAR , name---name(1,1)
        //7 MAX_SPEED , max speed in a way one(7)
        //8 LIMIT_TIME , cost time at a way (8)
        //9 LEAD_DISTANCE_PASS ,distance ahead at most(9)
        //10 COLLISION_WALL ,not Collision wall at a way(4)
        //11 IN3_NOT_OUT3 ,never out first three rank at a way one ,time ,rank(6)
        //12 ACC_TIME , acc time at a way one (10)
        //13 FLY_TIMES ,fly times at a way one (12)
        //14 FLY_TIME , fly time at a way one (13)
        //15 SINGLE_CYCLE_TIME,single cycle time(14)
        public enum ConditionType {
            /// <summary>
            /// Each value matches the number in front of its line in the list above. The numbers in
            /// brackets in that list are separate condition codes, not these enum values.
            /// </summary>
            UNKNOWN = 0,
            RANK = 1,
            DRIFT_METER = 2,
            NOS_TIME = 3,
            CD_OVERTAKE = 4,
            COLLISION_TIMES = 5,
            USE_CAR_STAR =6,
            MAX_SPEED = 7,
            LIMIT_TIME = 8,
            LEAD_DISTANCE_PASS = 9,
            COLLISION_WALL =10,
            IN3_NOT_OUT3 =11,
            ACC_TIME =12,
            FLY_TIMES =13,
            FLY_TIME =14,
            SINGLE_CYCLE_TIME =15
        }
    }
}
