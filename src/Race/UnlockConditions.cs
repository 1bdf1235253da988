/*
 * Holds a condition type with integer parameters; for a DeleyTime condition, _param[0] is the
 * delay in seconds.
 */
using System.Collections.Generic;

namespace Race
{
    public class UnlockConditions
    {
        public ConditionType _type;
        public List<int> _param;
    }
}
