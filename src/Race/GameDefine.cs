/*
 * Declares delegates that take the three Unity EventSystems event data types: base, axis and
 * pointer.
 */
using UnityEngine;
using SimpleJSON;
using GDGeek;

namespace Race
{
	public delegate void _baseEvent (UnityEngine.EventSystems.BaseEventData eventData);
	public delegate void _axisEvent (UnityEngine.EventSystems.AxisEventData eventData);
	public delegate void _pointEvent (UnityEngine.EventSystems.PointerEventData eventData);
}
