/*
 * Declares effect flags, speed states, road surface kinds and waypoint kinds.
 */
using UnityEngine;


namespace Race
{
	/// <summary>
	/// Each member holds a single distinct bit, so values can be combined with bitwise OR and
	/// tested with AND; the bits 0x10, 0x80 and 0x100 are not assigned.
	/// </summary>
	public enum EffectType
	{
		Nos =0x01,
		TireMask =0x02,
		Smoke = 0x04,
		Spark =  0x08,
		Explode = 0x20,
		NosWindLine = 0x40,
		Disturb =	0x200,
		Aiming =0x400,
		Locked = 0x800,
		TipArrow = 0x1000,
		Taillight = 0x2000,
		LightTrail = 0x4000,
		CollisionEffect =0x8000,
		VintageScreen = 0x10000,
		NosWindLineByCam = 0x20000,
		NosRadialBlur = 0x40000,
		TailFire = 0x80000,
		Shelter = 0x100000,
		AirShip = 0x200000,
		Imprison = 0x400000,
		Protect = 0x800000,
		BlueFire = 0x1000000,
		Ghost = 0x2000000,
		Rage = 0x4000000
	}

	//updateMode 速度状态
	public enum SpeedType
	{
		SPEED_TYPE_NOS,			//	氮气
		SPEED_TYPE_CLASH,		//	冲撞
		SPEED_TYPE_BOARD,		//	跳板
		SPEED_TYPE_DRIFT,		//	漂移
		SPEED_TYPE_AI,
		SPEED_TYPE_TURN,
		SPEED_TYPE_ALPHA
	}

	public enum RoadType
	{
		Normal = 0,
		Sand,
		Water,
		Board,
		Brick,
		SandNoEffect,
		Grass
	}

	public enum WayPointType
	{
		Start,
		Normal,
		Crossroads,
		Merger,
		End,
		Root
	}
}
