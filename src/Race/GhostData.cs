/*
 * One sample of a recorded ghost: time, position, car and suspension rotations, and state bits.
 * _during is the gap to the next sample; GhostRecord fills it in when recording or loading,
 * because it is neither written nor read. writeGhostData and readGhostData use the same field
 * order.
 */
using UnityEngine;
using Race;

namespace Race{
	public class GhostData{
		public float _timestamp;
		public Vector3 _position;
		public Vector3 _carRotation;
		public Vector3 _susRotation;
		public ulong _carState;
		
		public float _during;
		public float _distance;

		/// <summary>
		/// A single shared default instance.
		/// </summary>
		public static GhostData Empty = new GhostData();
		/// <summary>
		/// Flag bits for _carState, as the inline comments show.
		/// </summary>
		public static long STATE_NOS = 65536;   //1 << 16;
		public static long STATE_DRIFT = 131072;//1 << 17;

		public GhostData()
		{
		}

		public GhostData(float t, Vector3 p, Vector3 cr, Vector3 sr, ulong s)
		{
			_timestamp = t;
			_position = p;
			_carRotation = cr;
			_susRotation = sr;
			_carState = s;
			_during = 0;
			_distance = 0;
		}
		
		public GhostData(GhostData ghostData)
		{
			_timestamp = ghostData._timestamp;
			_position = ghostData._position;
			_carRotation = ghostData._carRotation;
			_susRotation = ghostData._susRotation;
			_carState = ghostData._carState;
			_during = ghostData._during;
			_distance = ghostData._distance;
		}

		/// <summary>
		/// Field order must match readGhostData; _during is left out and rebuilt from neighbouring
		/// timestamps.
		/// </summary>
		public void writeGhostData(IWriter w)
		{
			w.write(_timestamp);
			w.write(_position);
			w.write(_carRotation);
			w.write(_susRotation);
			w.write(_carState);
			w.write(_distance);
		}
		
		public void readGhostData(IReader r)
		{
			_timestamp = r.readFloat();
			_position = r.readVec3();
			_carRotation = r.readVec3();
			_susRotation = r.readVec3();
			_carState = r.readUlong();
			_distance = r.readFloat();
		}
		
		public void setDuring(float dur)
		{
			_during = dur;
		}
		
		public void setDistance(float d)
		{
			_distance = d;
		}
		
		/// <summary>
		/// Equal means the same state, positions less than 0.5 apart, and y rotations within 3. The
		/// angles are compared as plain numbers, so 359 and 1 count as different.
		/// </summary>
		public bool equals(ref GhostData other)
		{
			return (_carState == other._carState) && ((_position - other._position).magnitude < 0.5f) && Mathf.Abs(_carRotation.y - other._carRotation.y) < 3;
		}
		
	}
}
