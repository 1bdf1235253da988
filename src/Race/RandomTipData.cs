/*
 * One tip entry: a short id and its display text.
 */
namespace Race
{
    public class RandomTipData
    {
        public short _id { get; set; }

        public string _tip { get; set; }

        public RandomTipData()
        { }
    }
}
