/*
 * Waypoint on a track way. create reads it from binary data, whose layout depends on a version
 * number, and linkWay chains one way's points into a doubly linked list with running distances.
 * _nextWay and _preWay hold the IDs of connected ways for branches. Gravity is worked out on the
 * first request and then cached. Extended events attach only when their unique ID matches the
 * waypoint's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Race;

namespace Race
{
    public class WP
    {
        public byte _gravityType { get; protected set; }
        public byte _WPType { get; protected set; }
        public int _type;
        public bool _isCruve { get; protected set; }
        public Vector3 _up{get;private set;}
        public WP _pre { get; private set; }
        public WP _next { get; private set; }
        public int[] _preWay { get; private set; }
        public int[] _nextWay { get; private set; }
        public Vector3 _position { get; private set; }
        public Vector3 _forward { get; private set; }
        public Vector3 _left { get; private set; }
        public Vector3 _right { get; private set; }
        public float _length { get; private set; }
        public float _distance { get; private set; }
        public float _lengthToWayEnd { get; private set; }
        public short _wayID;
        public short _index;
        //物理环境参数
        public float _slope { get; private set; }
        public float _far { get; private set; }
        public float _lerpSpeed { get; private set; }
	    public int _uniqueID{get;private set;}
		public List<ExEventBase> _exEvents;
        /// <summary>
        /// True only at the end of a way that has no connected next way.
        /// </summary>
        public bool isEndPoint
        {
            get { return _next == null && _nextWay == null; }
        }
        public void addExEvent(ExEventBase ex_event)
        {
        	// An event whose unique ID differs is ignored; the list is created on the first
        	// matching add.
        	if(ex_event._uniqueID == this._uniqueID)
        	{
				if(this._exEvents == null)
				{
					this._exEvents = new List<ExEventBase>(5);
				}
	            this._exEvents.Add(ex_event);
			}
        }
        public bool isBeginPoint
        {
            get { return _pre == null && _preWay == null; }
        }
		protected Vector3 _gravity = Vector3.zero;
		public Vector3 getGravity()
		{
			// Vector3.zero means "not worked out yet"; after the first call the cached value is
			// returned.
			if(_gravity == Vector3.zero)
			{
				switch (_gravityType)
				{
					case WPHelper.GRAVITY_DEFINED:
						_gravity = _up * -1;
						break;
					// Inherits the previous waypoint's gravity, recursing back along the chain
					// until a start point, which uses down.
					case WPHelper.GRAVITY_FOLLOW:
						if (_pre == null)
							_gravity = Vector3.down;
						else
							_gravity = _pre.getGravity();
						break;
					default:
						_gravity = Vector3.down;
						break;
				}
			}
			return _gravity;
		}

        public bool clingWay()
        {
            return _WPType == WPHelper.WP_GRAVITY;
        }

        public static WP create(short way, short index, IReader br, int ver)
        {
            WP wp = new WP();
            wp._position = br.readVec3();
            // Version 102 stores three one-byte fields and a fourth byte that is read and
            // discarded. Other versions store a single int type and leave _gravityType and _WPType
            // at 0.
            if (ver == WPHelper.WP_VER_102)
            {
                wp._gravityType = br.readByte();
                wp._WPType = br.readByte();
                wp._type = br.readByte();
                br.readByte();
            }
            else
            {
                wp._type = br.readInt();
            }
            // Any non-zero byte means true.
            wp._isCruve = Convert.ToBoolean(br.readByte());
            wp._forward = br.readVec3();
            wp._left = br.readVec3();
            wp._right = br.readVec3();
            wp._length = br.readFloat();
            wp._lengthToWayEnd = br.readFloat();
            wp._slope = br.readFloat();
            wp._far = br.readFloat();
            wp._lerpSpeed = br.readFloat();
            int c = br.readInt();
            wp._wayID = way;
            wp._index = index;
            // Way ID in the high bits, index in the low 16: way 3, index 5 gives 196608 | 5 =
            // 196613.
            wp._uniqueID = (way << 16) | index;

			// Example: forward (0,0,1) and right (1,0,0) give up (0,1,0).
			wp._up = Vector3.Cross(wp._forward, wp._right).normalized;
            int[] nw;
            // A count of 0 leaves _nextWay null, which isEndPoint relies on.
            if (c > 0)
            {
                nw = new int[c];
                for (int j = 0; j < c; j++)
                {
                    nw[j] = br.readShort();
                }
                wp._nextWay = nw;
            }
            c = br.readInt();
            if (c > 0)
            {
                int[] pw;
                pw = new int[c];
                for (int j = 0; j < c; j++)
                {
                    pw[j] = br.readShort();
                }
                wp._preWay = pw;
            }
            return wp;
        }

        public static void linkWay(WP[] way)
        {
            if (way == null)
            {
                return;
            }
            float len = 0;
            // _distance is the total length of the earlier points: lengths 5 and 3 give distances
            // 0 and 5 for the first two points.
            for (int i = 0; i < way.Length - 1; i++)
            {
                way[i]._next = way[i + 1];
                way[i + 1]._pre = way[i];
                way[i]._distance = len;
                len += way[i]._length;
            }
        }
    }

}
