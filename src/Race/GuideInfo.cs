/*
 * Holds one tutorial group: its unlock conditions and its steps, which next shows in list order.
 */
using System.Collections.Generic;

namespace Race
{
    public class GuideInfo
    {
        public bool _isFinish;
        public int _guideId;
        public byte _type;
        public List<UnlockConditions> _condition;
        public UnlockConditions _finish;
        public List<UnlockConditions> _reset;
        public List<GuideData> _guide;
    }
}
