/*
 * Snapshot of one car's network sync: ID, lap, time, speed, pose, state and buff bits, and path
 * points; it has no behaviour.
 */
using UnityEngine;

namespace Race
{
	public class NetSynData
	{
		public long _UID;
        public byte _lap;
        public float _timestamp;
        public float _speed;
        public Vector3 _position;
        public Vector3 _rotation;
		public ulong _state;
        public ulong _buffState;
		public int[] _pathPoint;
		public NetSynData(){}
	}
}
