/*
 * Base for extra waypoint events: `load` reads way id and index as shorts, subclasses read their
 * payload after calling it, and `execute` calls the handler given to `addExecutor`.
 */
using UnityEngine;

namespace Race
{
	public abstract class ExEventBase
	{
		public short _wayId { get; set; }
		public short _index { get; set; }
		public int _uniqueID { get; set; }
		public short _eventType { get; protected set; }

		protected ExEventBase()
		{}

		public virtual void load(SReader r)
		{
			_wayId  = r.readShort();
			_index  = r.readShort();
		}
		
		private ExEventHandler _delegate;
		public virtual void addExecutor(ExEventHandler e)
		{
			// Only one handler is kept; a later call replaces it.
			_delegate = e;
		}
		
		public virtual void execute()
		{
			// Raises NullReferenceException if `addExecutor` was never called.
			_delegate(this);
		}
	}
}
