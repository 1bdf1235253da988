namespace Race
{
	/// <summary>
	/// Constants shared by the race AI behaviours.
	/// </summary>
	public class AIConstant
	{

		/**AI*/
        public enum AIType
        {
            /// <summary>
            /// UNKNOWN comes first, so it is the enum's default value.
            /// </summary>
            UNKNOWN,
            /**出发起步*/
            HPR_BEGIN,
            /**高PR，落后，距离终点近*/
            HPR_BEHIND2END,
            /**高PR，落后，远距离*/
            HPR_BEHIND_FAR,
            /**高PR，落后，近距离*/
            HPR_HEHIND_NEAR,
            /**高PR，领先，距离终点近*/
            HPR_LEAD2END,
            /**高PR，领先*/
            HPR_LEAD,
            /**高PR，玩家释放氮气*/
            HPR_NOS,
            /**低PR，领先*/
            LPR_LEAD,
            /**低PR，落后*/
            LPR_BEHIND,
            /**低PR，玩家释放氮气*/
            LPR_NOS,
            /**碰撞前方AI*/
            BLOCK,
            /**碰撞侧方AI*/
            COOLISION,
            /**躲避前车AI*/
            DODGE,
            /**躲避道具AI*/
            DODGE_ITEM,
            /**靠近道具AI*/
            MOVE2_ITEM,
            /**选择道路AI*/
            CHOOSE_WAY,
            /**氮气AI*/
            NOS,
            /**氮气道具AI*/
            ITEM_NOS,
            /**导弹道具AI*/
            ITEM_MISSILE,
            /**导弹防护道具sAI*/
            ITEM_PROTECT,
            /**禁锢道具道具AI*/
            ITEM_IMPRISON,
            /**保护罩道具AI*/
            ITEM_SHELTER,
            /**地雷道具AI*/
            ITEM_LANDMINE,
            /**冰路道具AI*/
            ITEM_ICE_ROAD,
            /**飞行道具AI*/
            ITEM_AIRSHIP,
            /**道具箱道具AI*/
            ITEM_RANDOMITEMBOX,
            /**双重护盾道具AI*/
            ITEM_ACCPROTECT,
        }

	}
}
