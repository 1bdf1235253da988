using System.Xml.Serialization;
namespace Race
{
    public class AIData
    {
        /// <summary>
        /// AI编号
        /// </summary>
        public short _aiId { get; set; }

        /// <summary>
        /// 尝试发动技能的CD
        /// </summary>
        public float _checkCD { get; set; }
    }

    #region 速度AI
    /// <summary>
    /// The three preference values are percentages that use x as their unit.
    /// </summary>
    public class PRAIData : AIData
    {
        /// <summary>
        /// 速度加速时间间隔(这个时间间隔内增加一次加速比，要考虑单位换算)
        /// </summary>
        public float _dt { get; set; }

        /// <summary>
        /// 速度极限值偏好程度（以x为单位,单位：%）
        /// </summary>
        public float _speedPrefPrec { get; set; }

        /// <summary>
        /// Nos极限值偏好程度（以x为单位,单位：%）
        /// </summary>
        public float _nosPrefPrec { get; set; }

        /// <summary>
        /// 加速极限值偏好程度（以x为单位,单位：%）
        /// </summary>
        public float _accPrefPrec { get; set; }
    }

    public class HPRAIData : PRAIData
    {
        /// <summary>
        /// AI与AI之间的相隔距离
        /// </summary>
        public float _AIGapDistance { get; set; }

        /// <summary>
        /// 与玩家之间的剩余路程
        /// </summary>
        public float _playerRemainDistance { get; set; }
    }

    public class LPRAIData : PRAIData
    {
        /// <summary>
        /// AI与AI之间的相隔距离
        /// </summary>
        public float _AIGapDistance { get; set; }
    }

    #endregion

    /// <summary>
    ///NPC车移动的AI
    /// </summary>
    public class MoveAIData : AIData
    {
        /// <summary>
        /// 检测时间间隔
        /// </summary>
        public float _dt { get; set; }

        /// <summary>
        /// 跟车距离
        /// </summary>
        public float _checkDistance { get; set; }

        /// <summary>
        /// AI跑偏概率，格式为随机数组
        /// </summary>
        public int[] _probabilityArr { get; set; }

        /// <summary>
        /// AI跑偏概率，格式为随机数组
        /// </summary>
        public string _probabilityStr { get; set; }
    }

    /// <summary>
    /// 氮气技能的AI
    /// </summary>
    public class NosAIData : AIData
    {
        /// <summary>
        /// 最多能发动多少次技能，单位x%,故为4将代表最大发动4次，提升20%发动
        /// </summary>
        public float _canUsePrec { get; set; }
    }

    /// <summary>
    /// 使用道具氮气AI
    /// </summary>
    public class ItemNosAIData : AIData
    {
        /// <summary>
        /// 道具使用氮气多少时间
        /// </summary>
        public string _randomTime { get; set; }

        /// <summary>
        /// 最小使用时间
        /// </summary>
        public float _minTime;

        /// <summary>
        /// 最大使用时间
        /// </summary>
        public float _maxTime;

        /// <summary>
        /// ai选择进行技能发动的概率，以x%为单位数据。&lt;=成功，攻击执行，&gt;=取消发动不执行
        /// </summary>
        public float _probability { get; set; }

    }

    /// <summary>
    /// 导弹道具的AI
    /// </summary>
    public class ItemMissileAIData : AIData
    {
        /// <summary>
        /// 有车以后使用导弹时间（随机区间 最小时间）
        /// </summary>
        public float _hasCarMinTime;

        /// <summary>
        /// 有车以后使用导弹时间（随机区间 最大时间）
        /// </summary>
        public float _hasCarMaxTime;

        /// <summary>
        /// 有车以后使用导弹时间
        /// </summary>
        public string _hasCarTime { get; set; }

        /// <summary>
        /// 没有车以后使用导弹时间
        /// </summary>
        public float _dontHasCarTime { get; set; }

        /// <summary>
        /// 再次有车以后使用导弹时间（道具命中后,有车时）
        /// </summary>
        public float _laterHasCarMinTime;

        /// <summary>
        /// 再次有车以后使用导弹时间（道具命中后,有车时）
        /// </summary>
        public float _laterHasCarMaxTime;

        /// <summary>
        /// 再次有车以后使用导弹时间（道具命中后,有车时）
        /// </summary>
        public string _laterHasCarTime { get; set; }
    }
    /// <summary>
    /// 护盾道具的AI
    /// </summary>
    public class ItemPotectAIData : AIData
    {
        /// <summary>
        /// 有导弹保护时间（道具被命中以后，随机区间时间）
        /// </summary>
        public float _hasMissileMinTime;

        /// <summary>
        /// 有导弹保护时间（道具被命中以后，随机区间时间）
        /// </summary>
        public float _hasMissileMaxTime;

        /// <summary>
        /// ai选择进行技能发动的概率，以x%为单位数据。&lt;=成功，攻击执行，&gt;=取消发动不执行
        /// </summary>
        public float _probability { get; set; }

        /// <summary>
        /// 有导弹保护时间（道具被命中以后）
        /// </summary>
        public string _hasMissileTime { get; set; }

        /// <summary>
        /// 没有导弹保护时间（道具被命中以后）
        /// </summary>
        public float _dontHasMissileTime { get; set; }
    }
    /// <summary>
    /// 监禁道具的AI
    /// </summary>
    public class ItemImprisonAIData : AIData
    {
        /// <summary>
        /// 有车以后使用监禁时间（首次,随机区间时间）
        /// </summary>
        public float _hasCarMinTime;

        /// <summary>
        /// 有车以后使用监禁时间（首次,随机区间时间）
        /// </summary>
        public float _hasCarMaxTime;

        /// <summary>
        /// 有车以后使用监禁时间
        /// </summary>
        public string _hasCarTime { get; set; }

        /// <summary>
        /// 没有车以后使用监禁时间
        /// </summary>
        public float _dontHasCarTime { get; set; }

        /// <summary>
        /// 再次有车以后使用监禁时间（道具命中后）
        /// </summary>
        public float _laterHasCarMinTime;

        /// <summary>
        /// 再次有车以后使用监禁时间（道具命中后）
        /// </summary>
        public float _laterHasCarMaxTime;

        /// <summary>
        /// 再次有车以后使用监禁时间（道具命中后）
        /// </summary>
        public string _laterHasCarTime { get; set; }
    }
    /// <summary>
    /// 避风港道具的AI
    /// </summary>
    public class ItemShelterAIData : AIData
    {
        /// <summary>
        /// 自动使用避风港时间
        /// </summary>
        public float _hasTime { get; set; }
    }
    /// <summary>
    /// 地雷道具的AI
    /// </summary>
    public class ItemLandmineAIData : AIData
    {
        /// <summary>
        /// 有车以后使用地雷时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMinTime;

        /// <summary>
        /// 有车以后使用地雷时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMaxTime;

        /// <summary>
        /// 有车以后使用地雷时间
        /// </summary>
        public string _hasCarTime { get; set; }

        /// <summary>
        /// 无车以后使用地雷时间
        /// </summary>
        public float _dontHasCar { get; set; }
    }
    /// <summary>
    /// 冰爆道具的AI
    /// </summary>
    public class ItemIceAIData : AIData
    {
        /// <summary>
        /// 有车以后使用冰爆时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMinTime;

        /// <summary>
        /// 有车以后使用冰爆时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMaxTime;

        /// <summary>
        /// 有车以后使用冰爆时间
        /// </summary>
        public string _hasCarTime { get; set; }

        /// <summary>
        /// 没有车以后使用冰爆时间
        /// </summary>
        public float _dontHasCarTime { get; set; }

        /// <summary>
        /// 再次有车以后使用冰爆时间（道具命中后）
        /// </summary>
        public float _laterHasCarMinTime;

        /// <summary>
        /// 再次有车以后使用冰爆时间（道具命中后）
        /// </summary>
        public float _laterHasCarMaxTime;

        /// <summary>
        /// 再次有车以后使用冰爆时间（道具命中后）
        /// </summary>
        public string _laterHasCarTime { get; set; }
    }

    /// <summary>
    /// 飞艇道具AI
    /// </summary>
    public class ItemAirshipAIData : AIData
    {
        /// <summary>
        ///有车以后使用飞艇时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMinTime;

        /// <summary>
        /// 有车以后使用飞艇时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMaxTime;

        /// <summary>
        /// 有车以后使用飞艇时间
        /// </summary>
        public string _hasCarTime { get; set; }

        /// <summary>
        /// 没有车以后使用飞艇时间
        /// </summary>
        public float _dontHasCarTime { get; set; }

        /// <summary>
        /// 再次有车以后使用飞艇时间（道具命中后）
        /// </summary>
        public float _laterHasCarMinTime;

        /// <summary>
        /// 再次有车以后使用飞艇时间（道具命中后）
        /// </summary>
        public float _laterHasCarMaxTime;

        /// <summary>
        /// 再次有车以后使用飞艇时间（道具命中后）
        /// </summary>
        public string _laterHasCarTime { get; set; }
    }

    /// <summary>
    /// Time to use the random item box: a first-use random range plus a fixed time for when there
    /// is no car. This record has no timing for after a hit.
    /// </summary>
    public class ItemRandomMitemboxAIData : AIData
    {
        /// <summary>
        /// 有车以后使用随机道具盒时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMinTime;

        /// <summary>
        /// 有车以后使用随机道具盒时间（首次，随机区间时间）
        /// </summary>
        public float _hasCarMaxTime;

        /// <summary>
        /// 有车以后使用随机道具盒时间
        /// </summary>
        public string _hasCarTime { get; set; }

        /// <summary>
        /// 没有车以后使用随机道具盒时间
        /// </summary>
        public float _dontHasCarTime { get; set; }
    }

    /// <summary>
    /// _time is the raw text; _minTime and _maxTime are its bounds, filled in elsewhere.
    /// </summary>
    public class ItemAccProtectAIData : AIData
    {
        /// <summary>
        /// 使用加速护罩的最小时间
        /// </summary>
        public float _minTime;

        /// <summary>
        /// 使用加速护罩的最大时间
        /// </summary>
        public float _maxTime;

        /// <summary>
        /// 使用加速护罩的时间
        /// </summary>
        public string _time { get; set; }
    }
}
