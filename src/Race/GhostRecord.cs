/*
 * Stores ghost samples in time order, both to record them and to play them back. When recording, a
 * sample is kept only if it is forced, more than _recordRate after the last one, or carries a
 * different state. Each kept sample fills in the _during of the one before it. Playback runs
 * through LerpTo, which moves a cursor forward, or GetData, which binary-searches with the time
 * wrapped around the recording length. _totalTime is the timestamp of the last sample.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Race
{

	public class GhostRecord
	{
		public float _totalTime {
			get;
			private set;
		}
		private List<GhostData> _ghostList;
		private int _curIndex; 
		private int _pre = -1;
		/// <summary>
		/// Minimum gap in seconds between kept samples when the state has not changed.
		/// </summary>
		private float _recordRate = 0.125f;
		
		public GhostRecord()
		{
			// Starts with room for 1000 * 60 * 30 / 100 = 18000 samples; this is a capacity, not a
			// limit.
			_ghostList = new List<GhostData> (1000 * 60 * 30 / 100);
		}
		
		public void addGhostData(ref GhostData data)
		{
			addGhostData(ref data, false);
		}
		
		public void addGhostData(ref GhostData data, bool force)
		{
			if (_ghostList.Count > 0) {
				// Example: last sample at 1.0 with the same state; a new sample at 1.1 is dropped,
				// and one at 1.2 is kept (gap 0.2 > 0.125).
				if (force || data._timestamp - _ghostList.Last()._timestamp > _recordRate || (data._carState != _ghostList.Last()._carState)) {
					_ghostList.Add (data);
					_totalTime = data._timestamp;
				} else
					return;
			} else {
				_ghostList.Add (data);
				_totalTime = data._timestamp;
			}
			if (_ghostList.Count > 1) {
				GhostData pre = _ghostList[_ghostList.Count - 2];
				// The newly added sample keeps _during 0 until another sample follows it.
				_ghostList[_ghostList.Count - 2].setDuring (_ghostList.Last()._timestamp - pre._timestamp);
			}
		}
		
		public int GetDataCount()
		{
			return _ghostList.Count;
		}
		
		public GhostData GetGhostAt(int index)
		{
			// An index out of range returns null instead of throwing.
			if (index < 0 || index >= _ghostList.Count)
				return null;
			return _ghostList [index];
		}
		
		public void Save(IWriter fw)
		{
			// A null writer writes nothing; otherwise the count comes first, then each sample.
			if (fw != null) {
				fw.write(_ghostList.Count);
				for (int i = 0; i < _ghostList.Count; i++) {
					_ghostList [i].writeGhostData (fw);
				}
			}
		}
		
		public void Load(XDReader r)
		{
			// Replaces any existing samples; the last loaded sample keeps _during 0.
			_ghostList = new List<GhostData>(r.RecordCount);
			for (int i = 0; i < r.RecordCount; ++i)
			{
				GhostData data = new GhostData();
				data.readGhostData(r);
				if (i > 0)
				{
					_ghostList[i-1].setDuring(data._timestamp - _ghostList[i-1]._timestamp);
				}
				_ghostList.Add(data);
				_totalTime = data._timestamp;
			}
			
		}
		
		public GhostData GetData(float timestamp)
		{
			if (_ghostList.Count == 0)
				return null;
			int l = 0;
			int r = _ghostList.Count - 1;
			int m = 0;
			// Wraps the time into one recording: with the last timestamp at 60, a time of 130
			// gives passTime 2 and becomes 10.
			int passTime = (int)(timestamp / _ghostList.Last()._timestamp);
			timestamp -= passTime * _ghostList.Last()._timestamp;
			// Searches for the sample whose range [timestamp, timestamp + _during) holds the time;
			// if none matches, m stays at the last index tried.
			do {	
				m = (l + r)/2;
				GhostData el = _ghostList[m];
				if (timestamp < el._timestamp)
				{
					r = m - 1;
				}
				else if (timestamp >= el._timestamp + el._during)
				{
					l = m + 1;
				}
				else
				{
					break;
				}
			} while(r >= l);
			_curIndex = m;
			
			if (m < _ghostList.Count - 1)
			{
				GhostData cur = _ghostList[m];
				GhostData next = _ghostList[m+1];
				float t = (timestamp - cur._timestamp)/cur._during;
				Vector3 rota = cur._carRotation;
				Vector3 susRota = cur._susRotation;
				// Only the y angles are blended, and LerpAngle takes the short way across 360; x
				// and z, and the state, come from the earlier sample.
				rota.y = Mathf.LerpAngle(rota.y, next._carRotation.y, t);
				susRota.y = Mathf.LerpAngle(susRota.y, next._susRotation.y, t);
				return new GhostData(timestamp, Vector3.Lerp(cur._position, next._position, t), rota, susRota, cur._carState);
			}
			
			// The last sample is returned as the stored object itself, not a new GhostData.
			return _ghostList.Last();
		}
		
		public GhostData LerpTo(float time)
		{
			// Needs at least one sample; indexing an empty list throws.
			GhostData cur = _ghostList [_curIndex];
			// A time earlier than the cursor's sample rewinds the cursor to 0 before scanning
			// forward.
			if (time < cur._timestamp)
				_curIndex = 0;
			// Example: samples at 0, 0.2 and 0.4, cursor 0, time 0.3: i = 1 moves the cursor to 1,
			// and i = 2 stops it at 1, so t = (0.3 - 0.2) / 0.2 = 0.5.
			for (int i = _curIndex + 1; i < _ghostList.Count; i++) {
				cur = _ghostList[i];
				if(time <= cur._timestamp)
				{
					_curIndex = i - 1;
					break;
				}
				else
				{
					_curIndex = i;
				}
			}

			if (_curIndex < _ghostList.Count - 1)
			{
				
				GhostData curData = _ghostList[_curIndex];
				GhostData next = _ghostList[_curIndex + 1];
				float t = 0.5f;
				// A zero gap gives no usable ratio, so it falls back to the halfway point.
				if(curData._during > 0) t = (time - curData._timestamp)/curData._during;
				Vector3 rota = curData._carRotation;
				Vector3 susRota = curData._susRotation;
				rota.y = Mathf.LerpAngle(rota.y, next._carRotation.y, t);
				susRota.y = Mathf.LerpAngle(susRota.y, next._susRotation.y, t);
				return new GhostData(time, Vector3.Lerp(curData._position, next._position, t), rota, susRota, curData._carState);
			}
			// Past the final sample, the stored last sample is returned unchanged.
			return _ghostList [_curIndex];
		}
		/// <summary>
		/// Only affects samples added after the call.
		/// </summary>
		public void setRecordRate(float rate)  
		{
			_recordRate = rate;
		}
	}  
}
