using System;
using System.Collections.Generic;
using System.Reflection;

namespace Race
{
    /// <summary>
    /// Fills a table row object from a reader. The columns are the public instance properties
    /// with a setter, base class first and then in declaration order; each is read by its type
    /// (bool as 0/1, an enum as its underlying number). Properties of other types (arrays, lists,
    /// dictionaries, vectors) are not columns: the loaders fill them afterwards from a text
    /// column.
    /// </summary>
    public static class ReflectionUtil
    {
        private static Dictionary<Type, List<PropertyInfo>> _columns = new Dictionary<Type, List<PropertyInfo>>();

        public static T dezelizebile<T>(T obj, ref SReader reader)
        {
            foreach (PropertyInfo p in columns(obj.GetType()))
            {
                p.SetValue(obj, read(p.PropertyType, reader), null);
            }
            return obj;
        }

        private static List<PropertyInfo> columns(Type type)
        {
            List<PropertyInfo> list;
            if (_columns.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<PropertyInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                List<PropertyInfo> own = new List<PropertyInfo>(t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
                own.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                foreach (PropertyInfo p in own)
                {
                    if (p.CanWrite && p.GetIndexParameters().Length == 0 && isColumn(p.PropertyType))
                    {
                        list.Add(p);
                    }
                }
            }
            _columns[type] = list;
            return list;
        }

        private static bool isColumn(Type type)
        {
            return type.IsEnum || type == typeof(string) || type == typeof(bool) || type == typeof(byte)
                || type == typeof(sbyte) || type == typeof(short) || type == typeof(int)
                || type == typeof(ulong) || type == typeof(float);
        }

        private static object read(Type type, SReader reader)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, read(Enum.GetUnderlyingType(type), reader));
            }
            if (type == typeof(string)) return reader.readString();
            if (type == typeof(bool)) return reader.readBool();
            if (type == typeof(byte)) return reader.readByte();
            if (type == typeof(sbyte)) return reader.readSByte();
            if (type == typeof(short)) return reader.readShort();
            if (type == typeof(int)) return reader.readInt();
            if (type == typeof(ulong)) return reader.readUlong();
            return reader.readFloat();
        }
    }
}
