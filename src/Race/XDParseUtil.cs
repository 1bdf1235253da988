/*
 * Turns delimited text columns into arrays, lists, dictionaries, vectors and animation curves.
 * Every parser splits through parseStringArray, and each element is converted by
 * GenericityUtil.convertType, so number format and type rules are whatever that converter applies.
 * Vectors and curves reuse parseFloatArray, and dictionaries split twice, first on ';' and then on
 * ','. printAnimationCurveInfo runs the other way, logging a curve in the text form
 * parseAnimationCurve reads.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Parses the list-like text columns of the data tables. Elements are separated by ',' unless
    /// a separator is given; a dictionary is "key,value;key,value"; a vector is "x,y[,z]"; an
    /// animation curve is "time,value,inTangent,outTangent[,mode];..." (the mode is ignored). An
    /// empty or null string gives an empty result.
    /// </summary>
    public static class XDParseUtil
    {
        /// <summary>
        /// Parts are not trimmed, so surrounding spaces and empty parts, as in "1,,2", reach
        /// convertType unchanged.
        /// </summary>
        public static T[] parseArray<T>(string s, char sep = ',')
        {
            string[] parts = parseStringArray(s, sep);
            T[] result = new T[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = GenericityUtil.convertType<T>(parts[i]);
            }
            return result;
        }

        public static string[] parseStringArray(string s, char sep = ',')
        {
            // Only null and "" give an empty array; a string of spaces becomes one element.
            if (string.IsNullOrEmpty(s))
            {
                return new string[0];
            }
            // Split keeps empty entries, so "1,2," yields three parts, the last one empty.
            return s.Split(sep);
        }

        public static short[] parseShortArray(string s)
        {
            return parseArray<short>(s);
        }

        public static int[] parseIntArray(string s)
        {
            return parseArray<int>(s);
        }

        public static float[] parseFloatArray(string s)
        {
            return parseArray<float>(s);
        }

        public static List<short> parseShortList(string s)
        {
            return new List<short>(parseArray<short>(s));
        }

        public static List<int> parseIntList(string s)
        {
            return new List<int>(parseArray<int>(s));
        }

        public static List<float> parseFloatList(string s)
        {
            return new List<float>(parseArray<float>(s));
        }

        public static Dictionary<K, V> parseDictionary<K, V>(string s)
        {
            Dictionary<K, V> result = new Dictionary<K, V>();
            foreach (string pair in parseStringArray(s, ';'))
            {
                // Blank parts are skipped, so a trailing ';' as in "1,a;2,b;" adds nothing.
                if (pair.Trim().Length == 0)
                {
                    continue;
                }
                // Only kv[0] and kv[1] are read: text after a second comma is dropped, and a pair
                // with no comma has no kv[1]. A repeated key keeps its last value, because the
                // indexer overwrites it.
                string[] kv = pair.Split(',');
                result[GenericityUtil.convertType<K>(kv[0])] = GenericityUtil.convertType<V>(kv[1]);
            }
            return result;
        }

        /// <summary>
        /// "key,name;key,name" to a dictionary of names.
        /// </summary>
        public static Dictionary<K, string> parseSVDictionary<K>(string s)
        {
            return parseDictionary<K, string>(s);
        }

        public static Vector2 parseVector2(string s)
        {
            float[] v = parseFloatArray(s);
            // Missing components default to 0 and extra ones are ignored, so "3" gives (3, 0).
            return new Vector2(v.Length > 0 ? v[0] : 0f, v.Length > 1 ? v[1] : 0f);
        }

        public static Vector3 parseVector3(string s)
        {
            float[] v = parseFloatArray(s);
            // "1,2" gives (1, 2, 0).
            return new Vector3(v.Length > 0 ? v[0] : 0f, v.Length > 1 ? v[1] : 0f, v.Length > 2 ? v[2] : 0f);
        }

        public static AnimationCurve parseAnimationCurve(string s)
        {
            string[] keys = parseStringArray(s, ';');
            // Blank parts are not skipped here, unlike in parseDictionary. Each part needs at
            // least four numbers, and a fifth is dropped, so "0,0,1,1;1,1,0,0" gives two
            // keyframes.
            Keyframe[] frames = new Keyframe[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                float[] v = parseFloatArray(keys[i]);
                frames[i] = new Keyframe(v[0], v[1], v[2], v[3]);
            }
            return new AnimationCurve(frames);
        }

        public static void printAnimationCurveInfo(AnimationCurve curve)
        {
            StringBuilder sb = new StringBuilder();
            Keyframe[] keys = curve.keys;
            for (int i = 0; i < keys.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(';');
                }
                // Invariant culture writes '.' as the decimal mark, so it never clashes with the
                // ',' separator. Weights and tangent modes are not written.
                sb.Append(keys[i].time.ToString(CultureInfo.InvariantCulture)).Append(',')
                  .Append(keys[i].value.ToString(CultureInfo.InvariantCulture)).Append(',')
                  .Append(keys[i].inTangent.ToString(CultureInfo.InvariantCulture)).Append(',')
                  .Append(keys[i].outTangent.ToString(CultureInfo.InvariantCulture));
            }
            Debug.Log(sb.ToString());
        }
    }
}
