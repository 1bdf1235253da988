/*
 * Declares three enums: the kinds of guide step, the conditions that gate a guide, and game
 * function kinds.
 */
using UnityEngine;

namespace Race{
	public enum GuideType
	{
		/// <summary>
		/// DIALOGUE is set to 1, so the members after it count up to NEXTSTAGE at 7, and zero is
		/// not a member.
		/// </summary>
		DIALOGUE = 1,
		STRONG,
		SOFT,
		TIP,
		POP,
		CONDITION,
		NEXTSTAGE
	}

	public enum ConditionType
	{
		None = 0,
		Level = 1,
		Role = 2,
		Function = 3,
		Secene = 4,
		GameSatate = 5,
		ExistView = 6,
		NotExistView = 7,
		FinishGuideId = 8,
		DeleyTime = 9,
		WayPoint = 10,
		RankScore = 11,
		HasBeatLevel = 12,
		HasNumber = 13,
		CURLEVEL = 14,
		HasName = 15
	}

	public enum Function
	{
		UNKNOWN = 0,
		ROLE = 1,
		REFIT = 2,
		LADDER = 3,
		ACHIEVEMENT = 4,
		DEBUG = 5,
		LICENSE = 6,
		SIGNIN = 7
	}
}
