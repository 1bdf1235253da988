/*
 * Receiver of race events (drift, nos, collisions and the like), implemented by cars, their art
 * and suspension. Each event id comes with an optional int, float, Collision or Collider.
 */
using UnityEngine;

namespace Race
{
    public interface IEvent
    {
        bool onStart(int eventId);
        bool onStart(int eventId, int param);
        bool onStart(int eventId, float param);
        bool onStart(int eventId, Collision param);
        bool onStart(int eventId, Collider param);

        bool onExit(int eventId);
        bool onExit(int eventId, int param);
        bool onExit(int eventId, float param);
        bool onExit(int eventId, Collision param);
        bool onExit(int eventId, Collider param);

        bool onEvent(int eventId, Collision param);
    }
}
