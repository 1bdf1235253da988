/*
 * A bag of named values passed with a view or a view event, plus one unnamed object slot. Reading
 * a name that is missing, or that holds another type, gives the type's default.
 */
using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// Every Put call writes into one dictionary under its key and replaces any earlier value
    /// there, whatever its type, and every Get call reads back through the shared get helper. The
    /// unnamed slot is a separate field that no keyed call ever touches.
    /// </summary>
    public class Bundle
    {
        private Dictionary<string, object> _map = new Dictionary<string, object>();
        /// <summary>
        /// The unnamed slot starts null and is replaced by each PutObject(value) call.
        /// </summary>
        private object _object;

        /// <summary>
        /// This is true even for a key stored with null, although the matching Get then returns the
        /// default.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return _map.ContainsKey(key);
        }

        public void PutObject(object value)
        {
            _object = value;
        }

        public object GetObject()
        {
            return _object;
        }

        public void PutObject(string key, object value)
        {
            _map[key] = value;
        }

        public object GetObject(string key)
        {
            return get<object>(key);
        }

        public void PutBoolean(string key, bool value)
        {
            _map[key] = value;
        }

        public bool GetBoolean(string key)
        {
            return get<bool>(key);
        }

        public void PutInt(string key, int value)
        {
            _map[key] = value;
        }

        public int GetInt(string key)
        {
            return get<int>(key);
        }

        public void PutByte(string key, byte value)
        {
            _map[key] = value;
        }

        public byte GetByte(string key)
        {
            return get<byte>(key);
        }

        public void PutFloat(string key, float value)
        {
            _map[key] = value;
        }

        public float GetFloat(string key)
        {
            return get<float>(key);
        }

        public void Putstring(string key, string value)
        {
            _map[key] = value;
        }

        public string GetString(string key)
        {
            return get<string>(key);
        }

        private T get<T>(string key)
        {
            object value;
            // The type test is exact, so values are never converted. For example, an int from
            // PutInt read with GetFloat fails the test and returns 0f. A stored null fails it too.
            if (_map.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }
    }
}
