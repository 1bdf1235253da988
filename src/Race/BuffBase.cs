/*
 * Base type of the race buffs and the bitmask helpers. Each buff has an integer id, which GetMask
 * turns into a single bit (1 << id), a remaining time _during, and the car it is attached to.
 * setCar attaches a buff once and runs enable at that moment. loop, disable and the timer methods
 * are virtual hooks that subclasses fill, and remFromCar asks the car to remove the buff.
 * BuffHelper.init builds fixed masks from these ids once, grouping the attack and control buffs
 * with their clash buffs.
 */
namespace Race
{
    public class BuffBase
    {
        public const int BUFF_PAUSE = 1;     //撞击
        public const int BUFF_ADDSPEED = 2;     //道具上有
        public const int BUFF_SHIELD = 3;     //无敌护盾
        [System.Obsolete] public const int BUFF_FALSHING = 4;     //加速带
        public const int BUFF_EXPLODE = 5;     //赛车手雷
        [System.Obsolete] public const int BUFF_TESLAMATRIX = 6;	//磁场
        [System.Obsolete] public const int BUFF_TESLAPROTECT = 7;   //战车
        public const int BUFF_NOSADDSPEED = 8;     //氮气爆
        public const int BUFF_DISTURB = 9;     //道具上无
        [System.Obsolete] public const int BUFF_UNSTOPPABLE = 10;    //道具上无
        public const int BUFF_ACCLV1 = 11;    //道具上有
        [System.Obsolete] public const int BUFF_SLIGHTIMPACT = 12;    //道具上无
        [System.Obsolete] public const int BUFF_NORMALIMPACT = 13;    //道具上无
        [System.Obsolete] public const int BUFF_SERIOUSIMPACT = 14;    //道具上无
        public const int BUFF_ACCLV2 = 15;    //道具上有
        public const int BUFF_ACCLV3 = 16;    //道具上有
        public const int BUFF_IMPRISON = 17;  //hp上
        public const int BUFF_ICE_ROAD = 18;  //hp上
        public const int BUFF_SHELTER = 19;   //protect tech 发射瞬间时间释放
        public const int BUFF_PROTECT = 20;
        public const int BUFF_SLOW = 21;   
        public const int BUFF_PROTECT_2LVL = 22;
        public const int BUFF_PAUSE_2LVL = 23;
        public const int BUFF_JUMP_BOARD = 24;     //飞跃板效果
        public const int BUFF_RESET = 25;    //带有重置功能的buff


        public const int BUFF_DIR_ACC = 26;

        public const int BUFF_ACCLV4 = 27;

        public const int BUFF_RAGE = 28;    //狂暴道具

        public const int BUFF_GHOST = 29;    //幽灵道具

        /// <summary>
        /// Ids are bit positions, so each must be unique. GetMask shifts a 32-bit uint and C# keeps
        /// only the low five bits of the shift count, so an id of 32 or more would land on an
        /// existing bit; for example, 33 gives the same mask as 1.
        /// </summary>
        public const int BUFF_SHOCK_WAVE = 30;


        /// <summary>
        /// Set by each subclass constructor and fed to GetMask for hasBuff checks.
        /// </summary>
        protected int _id;

        /// <summary>
        /// The timed subclasses count this down in loop and treat zero or below as expired.
        /// </summary>
        protected float _during;  //持续时间

        /// <summary>
        /// Null until setCar attaches a car. enable runs only once this is set.
        /// </summary>
        protected CarBase _car;

        protected ItemBase _item;
		
        public BuffBase()
        {
        }

        public int getID()
        {
            return _id;
        }

        /// <summary>
        /// For example, BUFF_SHIELD (3) gives 8 and BUFF_PAUSE (1) gives 2; OR-ing them gives 10, a
        /// mask holding both.
        /// </summary>
        public static uint GetMask(int buff_id)
        {
            return ((uint)1) << buff_id;
        }

        public uint getMask()
        {
            return GetMask(getID());
        }

        public virtual void loop(float dt)
        {
        }

        /*
         * is buff instant
         */
        public virtual bool isInstant()
        {
            return false;
        }

        /// <summary>
        /// Empty here. BuffIceRoad overrides it to restore its full time.
        /// </summary>
        public virtual void resetTime()
        {

        }

        public virtual void addDuring(float dt)
        {
            _during += dt;
        }

        public virtual void setDuring(float dt)
        {
            _during = dt;
        }

        public virtual float getDuring()
        {
            return _during;
        }

        protected virtual void enable()
        {
        }

        public virtual void disable()
        {
        }

        /// <summary>
        /// Attaches only when no car is held or when detaching with null. For example, setCar(a)
        /// runs enable; setCar(b) is ignored; setCar(null) clears the car without calling disable;
        /// setCar(b) then runs enable again.
        /// </summary>
        public virtual void setCar(CarBase c)
        {
            if (null == c || null == _car)
            {
                _car = c;

                if (null != _car)
                {
                    enable();
                }
            }
        }

        public virtual CarBase getCar()
        {
            return _car;
        }
		
        public virtual void setItem(ItemBase item)
        {
            _item = item;
        }

        public virtual ItemBase getItem()
        {
            return _item;
        }

        /// <summary>
        /// This method leaves _car set, so code after it in a subclass's disable still reaches the
        /// car.
        /// </summary>
        public virtual void remFromCar()
        {
            if (null != _car)
            {
                _car.remBuff(this);
            }
        }
    }
}

/// <summary>
/// Static masks built from BuffBase ids, grouped into attack, control and clash sets.
/// </summary>
public static class BuffHelper
{
    /// <summary>
    /// Guards init so the masks are computed only once.
    /// </summary>
    static bool s_isInit = false;

    /// <summary>
    /// Each mask is written only inside init and reads as zero until init has run.
    /// </summary>
    public static uint s_attack_1lvl_mask
    {
        get;
        private set;
    }

    public static uint s_attack_clash_1lvl_mask
    {
        get;
        private set;
    }

    public static uint s_attack_2lvl_mask
    {
        get;
        private set;
    }

    public static uint s_attack_clash_2lvl_mask
    {
        get;
        private set;
    }

    public static uint s_control_buff_mask
    {
        get;
        private set;
    }

    public static uint s_control_clash_buff_mask
    {
        get;
        private set;
    }

    public static uint s_control_high_clash_buff_mask
    {
        get;
        private set;
    }

    public static void init()
    {
        if (s_isInit)
        {
            return;
        }
        s_control_high_clash_buff_mask = Race.BuffBase.GetMask(Race.BuffBase.BUFF_GHOST);
        s_control_buff_mask = Race.BuffBase.GetMask(Race.BuffBase.BUFF_IMPRISON) | Race.BuffBase.GetMask(Race.BuffBase.BUFF_ICE_ROAD) | Race.BuffBase.GetMask(Race.BuffBase.BUFF_SLOW);
        s_control_clash_buff_mask = Race.BuffBase.GetMask(Race.BuffBase.BUFF_SHELTER);

        s_attack_2lvl_mask = Race.BuffBase.GetMask(Race.BuffBase.BUFF_PAUSE_2LVL);
        s_attack_clash_2lvl_mask = Race.BuffBase.GetMask(Race.BuffBase.BUFF_PROTECT_2LVL);
        s_attack_1lvl_mask = Race.BuffBase.GetMask(Race.BuffBase.BUFF_PAUSE);
        // The level-one clash set also contains the level-two one: bits 22 and 20, that is (1 <<
        // 22) | (1 << 20).
        s_attack_clash_1lvl_mask = s_attack_clash_2lvl_mask | Race.BuffBase.GetMask(Race.BuffBase.BUFF_PROTECT);
        s_isInit = true;
    }
}
