using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Reads a data file (".xd") loaded through Resources as a TextAsset. The file is UTF-8 text
    /// with one record per line and the fields of a record separated by tabs. Lines starting with
    /// '#' are comments, blank lines are skipped, and a first line "#version N" gives Version.
    /// Each read call takes the next field: numbers are decimal, a Vector3 is three fields, and a
    /// read that runs past the end of a line continues on the next record.
    /// </summary>
    public class XDReader : IReader
    {
        public int Version { get; private set; }

        public int RecordCount
        {
            get { return _records.Count; }
        }

        protected string _path;
        private List<string[]> _records = new List<string[]>();
        private int _record;
        private int _field;

        protected XDReader()
        {
        }

        /// <summary>
        /// Returns null when the resource does not exist.
        /// </summary>
        public static XDReader Create(string path)
        {
            XDReader reader = new XDReader();
            return reader.open(path) ? reader : null;
        }

        protected bool open(string path)
        {
            TextAsset asset = Resources.Load(path) as TextAsset;
            if (asset == null)
            {
                return false;
            }
            _path = path;
            string[] lines = asset.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (i == 0 && line.Length > 0 && line[0] == '\uFEFF')
                {
                    line = line.Substring(1);
                }
                if (line.StartsWith("#"))
                {
                    if (_records.Count == 0 && line.StartsWith("#version"))
                    {
                        Version = int.Parse(line.Substring(8).Trim(), CultureInfo.InvariantCulture);
                    }
                    continue;
                }
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                _records.Add(line.Split('\t'));
            }
            return true;
        }

        /// <summary>
        /// The next field as text.
        /// </summary>
        protected string next()
        {
            while (_record < _records.Count && _field >= _records[_record].Length)
            {
                _record++;
                _field = 0;
            }
            if (_record >= _records.Count)
            {
                throw new InvalidOperationException("read past the end of " + _path);
            }
            return _records[_record][_field++];
        }

        private string number()
        {
            string s = next().Trim();
            return s.Length == 0 ? "0" : s;
        }

        public byte readByte()
        {
            return byte.Parse(number(), CultureInfo.InvariantCulture);
        }

        public sbyte readSByte()
        {
            return sbyte.Parse(number(), CultureInfo.InvariantCulture);
        }

        public short readShort()
        {
            return short.Parse(number(), CultureInfo.InvariantCulture);
        }

        public int readInt()
        {
            return int.Parse(number(), CultureInfo.InvariantCulture);
        }

        public ulong readUlong()
        {
            return ulong.Parse(number(), CultureInfo.InvariantCulture);
        }

        public float readFloat()
        {
            return float.Parse(number(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public bool readBool()
        {
            string s = number();
            return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
        }

        public string readString()
        {
            return next();
        }

        public Vector3 readVec3()
        {
            float x = readFloat();
            float y = readFloat();
            float z = readFloat();
            return new Vector3(x, y, z);
        }

        public void close()
        {
            _records.Clear();
            _record = 0;
            _field = 0;
        }
    }
}
