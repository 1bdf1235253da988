/*
 * Holds one in-memory record for each game area, such as the user, role, stages, ladder,
 * achievements, payments and tutorial progress, all reached through this singleton. init creates
 * all of them at once, and every property is null until it runs. The setters are public, so any
 * code can replace a record later.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 实体管理类
    /// </summary>
    public class EntityManager : Singleton<EntityManager>
    {
        /// <summary>
        /// 用户信息
        /// </summary>
        public UserEntity _userEntity { get; set; }

        public RoleEntity _roleEntity { get; set; }

        public ModEntity _modEntity { get; set; }

        public MountEntity _mountEntity { get; set; }

        public StageEntity _stageEntity { get; set; }

        public LadderEntity _ladderEntity { get; set; }

        public AchievementEntity _achievementEntity { get; set; }
        public StatisticsEntity _statisticsEntity { get; set; }
        public SignInEntity _signInEntity { get; set; }
        public PayEntity _payEntity { get; set; }
        /// <summary>
        /// GuideProcess reads and writes this record for the current tutorial group, the step
        /// index, the waiting and unfinished lists, the guide type and the race state.
        /// </summary>
        public GuideEnity _guideEnity { get; set; }
        public LogEntity _logEntity { get; set; }
        /// <summary>
        /// Calling init again puts new instances in every slot, and references held elsewhere keep
        /// pointing to the old objects.
        /// </summary>
        public void init()
        {
            _userEntity = new UserEntity();
            _roleEntity = new RoleEntity();
            _modEntity = new ModEntity();
            _mountEntity = new MountEntity();
            _stageEntity = new StageEntity();
            _ladderEntity = new LadderEntity();
            _achievementEntity = new AchievementEntity();
            _statisticsEntity = new StatisticsEntity();
            _signInEntity = new SignInEntity();
            _payEntity = new PayEntity();
            _guideEnity = new GuideEnity();
            _logEntity = new LogEntity();
        }
    }
}
