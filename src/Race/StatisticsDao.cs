/*
 * Persists the player's statistics counters as one PlayerPrefsHelper int per counter on the
 * _statisticsEntity held by the EntityManager singleton. loadData copies a fixed set of stored
 * counters back into that entity in one go, while SaveData writes only the counter matching the
 * given task type, and saveWinStreak writes the two streak counts that SaveData never touches. The
 * key strings link the two directions, so a counter survives a restart only if the key read in
 * loadData is the one written on save.
 */
namespace Race
{
	public class StatisticsDao
	{
		/// <summary>
		/// PlayerPrefs keys, one per counter; renaming one makes loadData look under the new name
		/// and miss values saved under the old one.
		/// </summary>
		string path1 = "KEY_FinishClasic";
		string path2 = "KEY_JoinItem";
		string path3 = "KEY_ItemNumOne";
		string path4 = "KEY_ItemNumLast";
		string path5 = "KEY_FinishItemRace";
		string path6 = "KEY_ItemAttack";
		string path7 = "KEY_ItemDefense";
		string path8 = "KEY_ItemAcc";
		string path9 = "KEY_ItemThreeWin";
		string path10 = "KEY_ItemFiveWin";
		string path11 = "KEY_ItemPickItemBox";
		string path12 = "KEY_RANK";
		string path13 = "KEY_Role";
		string path14 = "KEY_Licence";
		string path15 = "KEY_RoleOneTotalLevel";
		string path16 = "KEY_RoleThreeLevel";
		string path17 = "KEY_ModNum";
		string path18 = "KEY_ModOneSet";
		string path19 = "KEY_ModAll";
		string path20 = "KEY_ModShell";
		string path21 = "KEY_Gold";
		string path22 = "KEY_ModMoney";
		string path23 = "KEY_PR";
		string path24 = "KEY_Drift";
		string path25 = "KEY_AccTime";
		string path26 = "KEY_AirTime";
		string path27 = "KEY_AccTimes";
		/// <summary>
		/// Keys for the streak counts _threeCount and _fiveCount, separate from path9 and path10,
		/// which hold _itemThreeWin and _itemFiveWin.
		/// </summary>
		string KEY_THREEWIN = "ThreeWin";
		string KEY_FIVEWIN = "FiveWin";

		public void loadData ()
		{
			// Each assignment overwrites the in-memory value with what the helper returns for its
			// key, so calling this after counters changed in memory but before they were saved
			// discards those changes.
			Singleton<EntityManager>.Instance._statisticsEntity._itemRaceNum = PlayerPrefsHelper.GetInt (path2);

			Singleton<EntityManager>.Instance._statisticsEntity._itemRankFirst = PlayerPrefsHelper.GetInt (path3);

			Singleton<EntityManager>.Instance._statisticsEntity._itemRankLast = PlayerPrefsHelper.GetInt (path4);

			Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum = PlayerPrefsHelper.GetInt (path6);

			Singleton<EntityManager>.Instance._statisticsEntity._itemDefenseNum = PlayerPrefsHelper.GetInt (path7);

			Singleton<EntityManager>.Instance._statisticsEntity._itemAcc = PlayerPrefsHelper.GetInt (path8);

			Singleton<EntityManager>.Instance._statisticsEntity._itemThreeWin = PlayerPrefsHelper.GetInt (path9);

			Singleton<EntityManager>.Instance._statisticsEntity._itemFiveWin = PlayerPrefsHelper.GetInt (path10);

			Singleton<EntityManager>.Instance._statisticsEntity._itemPickItemBox = PlayerPrefsHelper.GetInt (path11);

			Singleton<EntityManager>.Instance._statisticsEntity._gold = PlayerPrefsHelper.GetInt (path21);

			Singleton<EntityManager>.Instance._statisticsEntity._modMoney = PlayerPrefsHelper.GetInt (path22);

			Singleton<EntityManager>.Instance._statisticsEntity._drift = PlayerPrefsHelper.GetInt (path24);

			Singleton<EntityManager>.Instance._statisticsEntity._accTime = PlayerPrefsHelper.GetInt (path25);

			Singleton<EntityManager>.Instance._statisticsEntity._airTime = PlayerPrefsHelper.GetInt (path26);

			Singleton<EntityManager>.Instance._statisticsEntity._accTimes = PlayerPrefsHelper.GetInt (path27);

			Singleton<EntityManager>.Instance._statisticsEntity._threeCount = PlayerPrefsHelper.GetInt (KEY_THREEWIN);

			Singleton<EntityManager>.Instance._statisticsEntity._fiveCount = PlayerPrefsHelper.GetInt (KEY_FIVEWIN);
		}

		/// <summary>
		/// Writes one counter chosen by type; a TaskType without a case here is not persisted, so
		/// adding a tracked counter needs both a case here and a read in loadData.
		/// </summary>
		public void SaveData (AchievementConstant.TaskType type)
		{
			switch (type) {
			case AchievementConstant.TaskType.KEY_JoinItem:
				PlayerPrefsHelper.SaveInt (path2, Singleton<EntityManager>.Instance._statisticsEntity._itemRaceNum);
				break;

			case AchievementConstant.TaskType.KEY_ItemNumOne:
				PlayerPrefsHelper.SaveInt (path3, Singleton<EntityManager>.Instance._statisticsEntity._itemRankFirst);
				break;

			case AchievementConstant.TaskType.KEY_ItemNumLast:
				PlayerPrefsHelper.SaveInt (path4, Singleton<EntityManager>.Instance._statisticsEntity._itemRankLast);
				break;

			case AchievementConstant.TaskType.KEY_ItemAttack:
				PlayerPrefsHelper.SaveInt (path6, Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum);
				break;

			case AchievementConstant.TaskType.KEY_ItemDefense:
				PlayerPrefsHelper.SaveInt (path7, Singleton<EntityManager>.Instance._statisticsEntity._itemDefenseNum);
				break;

			case AchievementConstant.TaskType.KEY_ItemAcc:
				PlayerPrefsHelper.SaveInt (path8, Singleton<EntityManager>.Instance._statisticsEntity._itemAcc);
				break;

			case AchievementConstant.TaskType.KEY_ItemThreeWin:
				PlayerPrefsHelper.SaveInt (path9, Singleton<EntityManager>.Instance._statisticsEntity._itemThreeWin);
				break;

			case AchievementConstant.TaskType.KEY_ItemFiveWin:
				PlayerPrefsHelper.SaveInt (path10, Singleton<EntityManager>.Instance._statisticsEntity._itemFiveWin);
				break;

			case AchievementConstant.TaskType.KEY_ItemPickItemBox:
				PlayerPrefsHelper.SaveInt (path11, Singleton<EntityManager>.Instance._statisticsEntity._itemPickItemBox);
				break;

			case AchievementConstant.TaskType.KEY_Gold:
				PlayerPrefsHelper.SaveInt (path21, Singleton<EntityManager>.Instance._statisticsEntity._gold);
				break;

			case AchievementConstant.TaskType.KEY_ModMoney:
				PlayerPrefsHelper.SaveInt (path22, Singleton<EntityManager>.Instance._statisticsEntity._modMoney);
				break;

			case AchievementConstant.TaskType.KEY_Drift:
				// _drift, _accTime and _airTime need an explicit int cast, so if they hold
				// fractions only the whole part is stored, e.g. 12.7 is saved and reloaded as 12.
				PlayerPrefsHelper.SaveInt (path24, (int)Singleton<EntityManager>.Instance._statisticsEntity._drift);
				break;

			case AchievementConstant.TaskType.KEY_AccTime:
				PlayerPrefsHelper.SaveInt (path25, (int)Singleton<EntityManager>.Instance._statisticsEntity._accTime);
				break;

			case AchievementConstant.TaskType.KEY_AirTime:
				PlayerPrefsHelper.SaveInt (path26, (int)Singleton<EntityManager>.Instance._statisticsEntity._airTime);
				break;

			case AchievementConstant.TaskType.KEY_AccTimes:
				PlayerPrefsHelper.SaveInt (path27, Singleton<EntityManager>.Instance._statisticsEntity._accTimes);
				break;
			}
		}

		/// <summary>
		/// Streak counts are written only here, never by SaveData; loadData reads them back from
		/// KEY_THREEWIN and KEY_FIVEWIN.
		/// </summary>
		public void saveWinStreak ()
		{
			PlayerPrefsHelper.SaveInt (KEY_THREEWIN, Singleton<EntityManager>.Instance._statisticsEntity._threeCount);
			PlayerPrefsHelper.SaveInt (KEY_FIVEWIN, Singleton<EntityManager>.Instance._statisticsEntity._fiveCount);
		}
	}
}
