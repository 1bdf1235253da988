/*
 * Wraps the stage progress list, which the constructor leaves null.
 */
using System.Collections.Generic;

namespace Race
{
    public class StageEntity
    {
        public StageEntity()
        { }

        public List<StageInfoEntity> _stageInfoList { get; set; }

    }
}
