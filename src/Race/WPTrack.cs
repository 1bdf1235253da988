/*
 * Tracks one racer's progress along waypoint ways. Each way is an array of points, linked by
 * _next/_pre inside a way and by the _nextWay/_preWay index arrays between ways. The caller feeds
 * update with the racer's position and heading. It projects the position onto the current point,
 * steps forward or backward across points, and reports crossings, reversals and heading flips to
 * the listener. Each step also refreshes the lateral offsets to the branches ahead and the
 * shortest distance left to the route's end, which the query methods read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using com.tencent.pandora;

namespace Race
{
	public class WPTrack
	{
		public const int WP_CROSS = 201;
		public const int WP_REVERSE = 202;
		public const int WP_TURN = 203;

		private List<WP[]> _ways;
		private WP _cur_wp;
		protected IWPTrackListener _listener;
		protected float _forward = 0F;
		/// <summary>
		/// One slot per entry of the current way's final _nextWay, in the same order; unused slots
		/// hold zero.
		/// </summary>
		protected float[] _offset_to_next = new float[128];
		protected Vector3 _last_forward;
		protected Vector3 _last_pos;
		/// <summary>
		/// True while the heading points against the current point's forward; update fires WP_TURN
		/// whenever this flips.
		/// </summary>
		protected bool _is_last_reverse = false;
		protected float _min_length_to_end;

		public float _offset
		{
			get;
			set;
		}

		public float _minLengthToEnd
		{
			get
			{
				return _min_length_to_end;
			}
		}

		public float _totalLength
		{
			get;
			protected set;
		}

		/// <summary>
		/// The first point of way 0 is the start, and _totalLength is taken while progress is still
		/// zero, so it is the shortest route length from the start. No listener is set yet, so this
		/// first update sends no events.
		/// </summary>
		public WPTrack(List<WP[]> ways)
		{
			_ways = ways;
			_cur_wp = ways [0][0];
			_last_forward = _cur_wp._forward;
			updateMinLengthToEnd();
			_totalLength = _min_length_to_end;
			calcNextWayOffset();
			update(_cur_wp._position, Vector3.zero, 0F);
		}

		public void update(Vector3 pos, Vector3 dir, float dt)
		{
			// is turn
			float lf = Vector3.Dot(dir, _cur_wp._forward);
			// Only the sign of the heading's projection matters; a zero heading, as passed by the
			// constructor and setWP, counts as forward.
			float cf = Vector3.Dot(dir, _cur_wp._forward);
			bool lr = _is_last_reverse;
			_is_last_reverse = cf < 0F;
			if (lr != _is_last_reverse)
			{
				sendEvent(WP_TURN, _cur_wp);
			}
			// One call may step across several points, stepping back while the racer is behind the
			// current point, or forward while its progress exceeds the point's length.
			_forward = getForward(pos, _cur_wp);	
			if (_is_last_reverse)
			{
				while (_forward < 0F)
				{
					movePre(pos);
					_forward = getForward(pos, _cur_wp);
				}
			}
			else
			{
				// move to next waypoint
				while (_forward > _cur_wp._length)
				{
					moveNext(pos);
					_forward = getForward(pos, _cur_wp);
				}
			}
			calcNextWayOffset();
			_offset = getOffset(pos, _cur_wp);
			// Eases the direction 20% toward the current point's forward on each call and
			// renormalizes it, so getForwardDir turns smoothly instead of snapping at every point.
			_last_forward = Vector3.Lerp(_last_forward, _cur_wp._forward, 0.2F);
			_last_forward.Normalize();
			_last_pos = pos;
			updateMinLengthToEnd();
		}

		public void draw()
		{
		}

		/// <summary>
		/// Picks the point moveNext would enter, by the same rules, without changing state; a chain
		/// end with no next way wraps to the first point of way 0.
		/// </summary>
		public Vector3 getNextWPPosition(Vector3 curPos)
		{
			if (null != _cur_wp._next)
			{
				return _cur_wp._next._position;
			}
			if (null == _cur_wp._nextWay || 0 == _cur_wp._nextWay.Length)
			{
				return _ways[0][0]._position;
			}
			else
			{
				int len = _cur_wp._nextWay.Length;
				int[] wayIDs = _cur_wp._nextWay;
				int id = -1;
				if (wayIDs.Length > 1)
				{
					float minLen = float.MaxValue;
					for (int i = 0; i < len; ++i)
					{
						float l = Vector3.Magnitude(curPos - _ways[wayIDs[i]][0]._position);
						if (l < minLen)
						{
							minLen = l;
							id = wayIDs[i];
						}
					}
					return _ways[id][0]._position;
				}
				else
				{
					return _ways[_cur_wp._nextWay[0]][0]._position;
				}
			}
		}

		protected void moveNext(Vector3 pos)
		{
			if (null != _cur_wp._next)
			{
				_cur_wp = _cur_wp._next;
				sendEvent(WP_CROSS, _cur_wp);
			}
			else
			{
				if (null == _cur_wp._nextWay || 0 == _cur_wp._nextWay.Length)
				{
					_cur_wp = _ways[0][0];
					sendEvent(WP_CROSS, _cur_wp);
				}
				else
				{
					// 找距离最近的一条路
					int len = _cur_wp._nextWay.Length;
					int[] wayIDs = _cur_wp._nextWay;
					int id = - 1;
					// At a fork the way whose first point is nearest the racer is taken; on equal
					// distances the earlier entry wins because the comparison is strict.
					if (wayIDs.Length > 1)
					{
						float minLen = float.MaxValue;
						for (int i = 0; i < len; ++i)
						{
							float l = Vector3.Magnitude(pos - _ways[wayIDs[i]][0]._position);
							if (l < minLen)
							{
								minLen = l;
								id = wayIDs[i];
							}
						}
						_cur_wp = _ways[id][0];
					}
					else
					{
						_cur_wp = _ways[_cur_wp._nextWay[0]][0];
					}
					sendEvent(WP_CROSS, _cur_wp);
				}
			}
		}

		protected void movePre(Vector3 pos)
		{
			if (null != _cur_wp._pre)
			{
				_cur_wp = _cur_wp._pre;
				sendEvent(WP_REVERSE, _cur_wp);
			}
			else
			{
				// Reversing past the start of a way with no previous way places the racer on the
				// route's final point, or else on the last point of the last way.
				if (null == _cur_wp._preWay)
				{
					WP wp = getLastWP();
					if (null != wp)
					{
						_cur_wp = wp;
					}
					else
					{
						int id = _ways.Count - 1;
						int wpId = _ways[id].Length - 1;
						_cur_wp = _ways[id][wpId];
					}
					sendEvent(WP_REVERSE, _cur_wp);
				}
				else
				{
					// 找距离最近的一条路
					int len = _cur_wp._preWay.Length;
					int[] wayIDs = _cur_wp._preWay;
					int id = - 1;
					if (wayIDs.Length > 1)
					{
						float minLen = float.MaxValue;
						for (int i = 0; i < len; ++i)
						{
							float l = Vector3.Magnitude(pos - _ways[wayIDs[i]][0]._position);
							if (l < minLen)
							{
								minLen = l;
								id = wayIDs[i];
							}
						}
						_cur_wp = _ways[id][_ways[id].Length - 1];
					}
					else
					{
						WP[] last = _ways[_cur_wp._preWay[0]];
						_cur_wp = last[last.Length - 1];
					}
					sendEvent(WP_REVERSE, _cur_wp);
				}
			}
		}

		/// <summary>
		/// Looks for a point with no _next and no next way. Because break leaves only the inner
		/// loop, the result is the first such point in the highest-indexed way that has one, or
		/// null.
		/// </summary>
		public static WP getLastWP(List<WP[]> wpList)
		{
			WP wp = null;
			for (int i = 0; i < wpList.Count; ++i)
			{
				for (int j = 0; j < wpList[i].Length; ++j)
				{
					if (null == wpList[i][j]._next)
					{
						if (null == wpList[i][j]._nextWay || 0 == wpList[i][j]._nextWay.Length)
						{
							wp = wpList[i][j];
							break;
						}
					}
				}
			}
			return wp;
		}

		public WP getLastWP()
		{
			WP wp = null;
			for (int i = 0; i < _ways.Count; ++i)
			{
				for (int j = 0; j < _ways[i].Length; ++j)
				{
					if (null == _ways[i][j]._next)
					{
						if (null == _ways[i][j]._nextWay || 0 == _ways[i][j]._nextWay.Length)
						{
							wp = _ways[i][j];
							break;
						}
					}
				}
			}
			return wp;
		}

		/// <summary>
		/// Signed lateral distance along the normalized _right: a racer 3 units toward _right gives
		/// 3, and 3 units the other way gives -3.
		/// </summary>
		public float getOffset(Vector3 pos, WP wp)
		{
			Vector3 d = pos - wp._position;
			return Vector3.Dot(d, wp._right.normalized);
		}
		public float getOffsetByLeft(Vector3 pos)
		{
			Vector3 d = pos - (_cur_wp._position + _cur_wp._left);
			return Vector3.Dot(d, _cur_wp._right.normalized);
		}
		public float getOffsetByRight(Vector3 pos)
		{
			Vector3 d = pos - (_cur_wp._position + _cur_wp._right);
			return Vector3.Dot(d, _cur_wp._left.normalized);
		}

		public float getOffsetByCenter(Vector3 pos)
		{
			Vector3 d = pos - _cur_wp._position;
			return Vector3.Dot(d + _cur_wp._right + _cur_wp._left, _cur_wp._right.normalized);
		}

		/// <summary>
		/// Progress on a point is the displacement projected onto wp._forward; a negative value
		/// means the racer is behind the point.
		/// </summary>
		public float getForward(Vector3 pos, WP wp)
		{
			Vector3 d = pos - wp._position;
			return Vector3.Dot(d, wp._forward);
		}

		public float getOffset(Vector3 pos)
		{
			return getOffset(pos, _cur_wp);
		}

		public float getForward(Vector3 pos)
		{
			return getForward(pos, _cur_wp);
		}

		public float getOffset()
		{
			return _offset;
		}

		public float getForward()
		{
			return _forward;
		}

		/// <summary>
		/// The zero heading in the follow-up update clears the reverse flag, which fires WP_TURN if
		/// the flag was set.
		/// </summary>
		public void setWP(WP wp, Vector3 pos)
		{
			_cur_wp = wp;
			_last_pos = wp._position;
			_last_forward = wp._forward;
			update(pos, Vector3.zero, 0F);
		}

		public bool isCross()
		{
			return null != _cur_wp._nextWay && _cur_wp._nextWay.Length > 1;
		}

		public Vector3 getForwardDir()
		{
			return _last_forward;
		}

		public Vector3 getForwardDir(float distance)
		{
			return _last_forward;
		}

		public Vector3 getWayForward()
		{
			return _cur_wp._forward;
		}

		public float[] offsetToNext
		{
			get
			{
				return _offset_to_next;
			}
		}

		public float getLengthToWayEnd()
		{
			return _cur_wp._lengthToWayEnd - getForward();
		}

		/// <summary>
		/// Looks ahead only within the current way and returns null past its end.
		/// </summary>
		public WP getWP(int skip)
		{
			int wayID = _cur_wp._wayID;
			int wpID = _cur_wp._index;
			WP[] wps = _ways[wayID];
			if (wpID + skip < wps.Length)
			{
				return wps[wpID + skip];
			}
			return null;
		}
	
		/// <summary>
		/// Walks ds past the racer along _next links, wrapping to way 0's first point at a chain
		/// end; f receives the distance into the returned point. Example: with progress 2, ds 10
		/// and point lengths 5 then 20, ds becomes 12, then 7, so the second point is returned with
		/// f = 7.
		/// </summary>
		public WP getWP(float ds, out float f)
		{
			WP wp = _cur_wp;
			ds += _forward;
			while (true)
			{
				f = ds;
				ds -= wp._length;
				if (!(ds > 0F))
				{
					break;
				}
				if (null == (wp = wp._next))
				{
					if (null == (wp = _ways [0] [0]))
					{
						break;
					}
				}
			}
			return wp;
		}

		public WP getWP4Camera(float ds)
		{
			WP wp = _cur_wp;
			ds += _forward;
			do
			{
				ds -= wp._length;
				if (null == wp._next)
				{
					break;
				}
				if (null != wp._nextWay && wp._nextWay.Length == 0)
				{
					break;
				}
				wp = wp._next;
			}
			while (ds > 0F);
			return wp;
		}	
	
		/// <summary>
		/// Advances count + 1 points, stopping early at a point without _next; count 0 returns the
		/// next point.
		/// </summary>
		public WP getWP4CameraByCount(int count)
		{
			WP wp = _cur_wp;
			int c = 0;
			while (null != wp)
			{
				if (null != wp._next)
				{	
					if (null != wp._nextWay && wp._nextWay.Length == 0)
					{
						break;
					}
					wp = null != wp._next ? wp._next : _ways[wp._nextWay[0]][0];
					if (++c <= count)
					{
						continue;
					}
				}	
				break;
			}
			return wp;
		}
	
		/// <summary>
		/// Returns the first point, going forward from the current one, whose length exceeds the
		/// position's progress on it, or null if the chain ends first.
		/// </summary>
		public WP getWP(Vector3 pos)
		{
			WP wp = _cur_wp;
			float f = 0F;
			while (null != wp)
			{
				f = getForward(pos, wp);
				if (wp._length > f)
				{
					return wp;
				}
				wp = wp._next;
			}
			return null;
		}

		public Vector3 getLeftBound()
		{
			return _cur_wp._left;
		}

		public Vector3 getRightBound()
		{
			return _cur_wp._right;
		}

		public Vector3 reset()
		{
			_forward = 0F;
			return _cur_wp._position;
		}

		private void sendEvent(int e, WP wp)
		{
			if (null != _listener)
			{
				switch (e)
				{
				case WP_CROSS:
					_listener.onCross(wp);
					break;
				case WP_REVERSE:
					_listener.onReverse(wp);
					break;
				case WP_TURN:
					_listener.onTurn(wp, _is_last_reverse);
					break;
				}
			}
		}

		public void setListener(IWPTrackListener listener)
		{
			_listener = listener;
		}

		/// <summary>
		/// For each way following the current way's last point, stores the lateral offset of that
		/// way's first point, which shows which side each branch lies on.
		/// </summary>
		private void calcNextWayOffset()
		{
			int wayID = _cur_wp._wayID;
			WP wp = _ways[wayID][_ways[wayID].Length - 1];
			Array.Clear(_offset_to_next, 0, _offset_to_next.Length);
			if (null != wp._nextWay)
			{
				int len = wp._nextWay.Length;
				for (int i = 0; i < len; ++i) 
				{
					wayID = wp._nextWay[i];
					WP wp1 = _ways[wayID][0];
					_offset_to_next[i] = getOffset(wp1._position, wp);
				}
			}
		}

		private void calcPreWayOffset()
		{
			int wayID = _cur_wp._wayID;
			WP wp = _ways[wayID][0];
			Array.Clear(_offset_to_next, 0, _offset_to_next.Length);
			if (null != wp._preWay)
			{
				int len = wp._preWay.Length;
				for (int i = 0; i < len; ++i) 
				{
					wayID = wp._preWay[i];
					WP wp1 = _ways[wayID][_ways[wayID].Length - 1];
					_offset_to_next[i] = getOffset(wp._position, wp);
				}
			}
		}
	
		private void updateMinLengthToEnd()
		{
			// 计算最小距离
			int wayID = _cur_wp._wayID;
			// Starts from what is left on the current way, then adds, at each fork, the branch
			// with the smallest _lengthToWayEnd. Example: 30 left on the point with progress 10,
			// followed by a single next way of 50, gives 70. The loop ends only at a way whose
			// last point has a null _nextWay.
			_min_length_to_end = _cur_wp._lengthToWayEnd - _forward;
			WP[] wpList = null;
			WP last = null;
			while (true)
			{
				wpList = _ways[wayID];
				last = wpList[wpList.Length - 1];
				if (null == last._nextWay)
				{
					// 这是最后一条路
					break;
				}
				else if (last._nextWay.Length > 1)
				{
					int len = last._nextWay.Length;
					int minWayID = 0;
					float minLengthToEnd = float.MaxValue;
					for (int i = 0; i < len; ++i)
					{
						wayID = last._nextWay [i];
						wpList = _ways [wayID];
						if (wpList[0]._lengthToWayEnd < minLengthToEnd)
						{
							minWayID = wayID;
							minLengthToEnd = wpList[0]._lengthToWayEnd;
						}
					}
					if (minLengthToEnd != float.MaxValue)
					{
						wayID = minWayID;
						_min_length_to_end += minLengthToEnd;
					}
				}
				else
				{
					// 只有一条路
					wayID = last._nextWay [0];
					_min_length_to_end += _ways[wayID][0]._lengthToWayEnd;
				}
			}
		}
	
		public WP getCurWP()
		{
			return _cur_wp;
		}

		public List<WP[]> getWPList()
		{
			return _ways;
		}
	
		// 根据Uid寻找路点
		public WP getWPByUniqueID(int uid)
		{
			// The upper 16 bits hold the way index and the lower 16 bits the point index: uid
			// 131077 is (2 << 16) | 5, which gives way 2, point 5. An out-of-range index returns
			// null.
			short wpListIndex = (short)(uid >> 16);
			short wpIndex = (short)(uid & 0xffff);
			WP wp;
			try
			{
				wp = _ways[wpListIndex][wpIndex];
			}  
			catch (Exception e)
			{
				D.e(e.Message);
				wp = null;
			}
			return wp;
		}

		/// <summary>
		/// Sets the flag without firing an event; the next update compares its heading against this
		/// value.
		/// </summary>
		public void setIsReverse(bool reverse)
		{
			_is_last_reverse = reverse;
		}

		public bool isReverse()
		{
			return _is_last_reverse;
		}

		public void destroy()
		{}

	}
}
