/*
 * Holds a racer's uid, rank byte and final time as public fields.
 */
namespace Race
{
    public class BreakTapeData
    {
        //增加防连续碰撞效果
        public long _uid;
        //增加排名校验
        public byte _rank;
        //计时
        public int _final_time;
    }
}
