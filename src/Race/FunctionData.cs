/*
 * Holds one function's lock state with its unlock and finish conditions.
 */
using System.Collections.Generic;

namespace Race
{
    public class FunctionData
    {
        public Function _function;
        public bool _isLock;
        public List<UnlockConditions> _conditions;
        public List<UnlockConditions> _finish;
    }
}
