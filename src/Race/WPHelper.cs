/*
 * Loads a track's waypoint ways and its extra events from data files. `loadWay` reads each record
 * as a count followed by that many waypoints and links each way. `loadExEvent` then attaches the
 * events to the waypoints that `loadWay` returned, so it must run after it.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;


namespace Race
{
	public static class WPHelper
	{
		public const int WP_VER_101 = 101;
		public const int WP_VER_102 = 102;

		public const byte GRAVITY_NORMAL   = 0;
		public const byte GRAVITY_DEFINED  = 1;
		public const byte GRAVITY_FOLLOW   = 2;

		public const byte WP_NORMAL = 0;
		public const byte WP_GRAVITY = 1;

		public static List<WP[]> loadWay(string path)
		{
			List<WP[]> _ways   = null;
			XDReader r          = XDReader.Create(path);

			// A missing or unreadable file makes `loadWay` return null instead of an empty list.
			if (r == null)
			{

			}
			else
			{
				int version     = r.Version;
				int wayCount    = r.RecordCount; //这个赛道WP段数

				_ways           = new List<WP[]>(wayCount);

				for (short i = 0; i < wayCount; i++) //把这个赛道WP段数逐个加载出来
				{
					// Each record starts with the waypoint count of that way.
					int wpCount   = r.readInt();

					WP[] _way     = new WP[wpCount];

					for (short j = 0; j < wpCount; j++) //把WP逐个加载出来
					{
						//因为读的顺序必须 和写的时候相同 所以用工厂模式有利
						_way[j] = WP.create(i, j, r, version);
					}

					// Links the waypoints only after the whole way is loaded, so every neighbour
					// exists.
					WP.linkWay(_way);

					_ways.Add(_way);
				}

				r.close();
			}

			return _ways;
		}

		public static void loadExEvent(List<WP[]> ways, string path)
		{
			SReader r = SReader.Create(path);

			if (r != null)
			{
				int c = r.RecordCount;

				for (int i = 0; i < c; i++)
				{
					short eventType = r.readShort();

					ExEventBase o = null;
					// Only type 1001, the `_eventType` that `ExEventVisiable` sets, creates an
					// event; other types create none.
					if (eventType == 1001)
					{
						o = new ExEventVisiable();
					}

					if (o != null)
					{
						o.load(r);

						int pid = o._uniqueID;
						// The high 16 bits of `_uniqueID` pick the way and the low 8 bits the
						// waypoint: 0x00020005 gives way 2, waypoint 5.
						short wayIdx = (short)(pid >>16);
						short pidx = (short)(pid & 0x0ff);

						// Ids that point outside the loaded ways are dropped.
						if (ways.Count > wayIdx && ways[wayIdx].Length > pidx)
						{
							ways[wayIdx][pidx].addExEvent(o);
						}
					}
				}

				r.close();
			}
		}
	}
}
