using System;
using System.Globalization;

namespace Race
{
    /// <summary>
    /// Converts a text value to a given type: enums by name or number, other types through
    /// Convert.ChangeType with the invariant culture.
    /// </summary>
    public static class GenericityUtil
    {
        public static T convertType<T>(string s)
        {
            Type type = typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, s.Trim(), true);
            }
            if (type == typeof(string))
            {
                return (T)(object)s;
            }
            return (T)Convert.ChangeType(s.Trim(), type, CultureInfo.InvariantCulture);
        }
    }
}
