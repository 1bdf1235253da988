/*
 * Declares how the opening camera shot aims and moves, as used by CameraStartData.
 */
using UnityEngine;

namespace Race
{   //开场镜头的类型定义
	public enum StartCamLookAtWayType
	{
		LookAtCar,
		LookAtForword,
		LookAtAxis
	}
    //移动类型
	public enum StartCamMoveWayType
	{
		StraightWithEndPoint,
		StraightWithoutEndPoint,
		AroundAxis,
		Unkown
	}
}
