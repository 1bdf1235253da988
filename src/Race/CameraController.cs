/*
 * Declares camera states and camera types, and a struct holding the settings of an opening camera
 * move: start and end poses, an axis, look-at and move modes, a speed, fade times and a duration.
 */
using UnityEngine;
using SimpleJSON;

namespace Race
{
    public enum CameraState
    {
        Start,
        StartRoam,
        Racing,
        Finish,
    };
    public enum CameraType
    {
        GARAGE,
        TOP,
        Loading,
    };
    /// <summary>
    /// Serializable so that Unity can store instances and edit them in the inspector.
    /// </summary>
    [System.Serializable]
    public struct CameraStartData
    {
        public Vector3 _startPosition;
        public Vector3 _startRotation;
        public Vector3 _endPosition;
        public Vector3 _endRotation;

        public Vector3 _axisPosition;
        public Vector3 _axisUpDirection;
        public StartCamLookAtWayType _lookAtWay;
        public StartCamMoveWayType _moveWay;
        public float _distanceSpeedOrAngleSpeed;
        public float _startGradientTime;
        public float _endGradientTime;
        public float _durationTime;
    }
}
