/*
 * Game-wide notifications by integer id (the Event ids and their other spellings). notify calls
 * every handler registered for the id at once; postMessage leaves one piece of data under an id,
 * replacing any earlier one, and recvMessage takes it out (null when nothing waits).
 */
using System.Collections.Generic;

namespace Race
{
    public class NotificationCenter
    {
        public delegate bool func_notify(int id, object param);

        /// <summary>
        /// Ids used through (int) casts: the race state (601), the race start countdown time (20,
        /// a float), the race data (11) and the test data (405).
        /// </summary>
        public enum Enum
        {
            RaceData = 11,
            PopRaceBlockTime = 20,
            TESTDATA = 405,
            StopRace = 601
        }

        /// <summary>
        /// Hides or shows a car; CarBase registers its hideCar under this id.
        /// </summary>
        public const int ID_EVENT_GMHIDECAR = 22;

        private static NotificationCenter _instance;

        private Dictionary<int, List<func_notify>> _handlerMap = new Dictionary<int, List<func_notify>>();
        private Dictionary<int, object> _messageMap = new Dictionary<int, object>();

        public static NotificationCenter getInstance()
        {
            if (_instance == null)
            {
                _instance = new NotificationCenter();
            }
            return _instance;
        }

        public void regNotify(int id, func_notify handler)
        {
            List<func_notify> list;
            if (!_handlerMap.TryGetValue(id, out list))
            {
                list = new List<func_notify>();
                _handlerMap[id] = list;
            }
            list.Add(handler);
        }

        /// <summary>
        /// Removes one registration of an equal delegate (same target and method).
        /// </summary>
        public void unregNotify(int id, func_notify handler)
        {
            List<func_notify> list;
            if (_handlerMap.TryGetValue(id, out list))
            {
                list.Remove(handler);
            }
        }

        public void notify(int id, object param)
        {
            List<func_notify> list;
            if (!_handlerMap.TryGetValue(id, out list) || list.Count == 0)
            {
                return;
            }
            // A copy, because handlers may register or unregister while they run; a handler taken
            // out by an earlier one is skipped.
            func_notify[] handlers = list.ToArray();
            for (int i = 0; i < handlers.Length; i++)
            {
                if (list.Contains(handlers[i]))
                {
                    handlers[i](id, param);
                }
            }
        }

        public void postMessage(int id, object data)
        {
            _messageMap[id] = data;
        }

        public object recvMessage(int id)
        {
            object data;
            if (_messageMap.TryGetValue(id, out data))
            {
                _messageMap.Remove(id);
                return data;
            }
            return null;
        }
    }
}
