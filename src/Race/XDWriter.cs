using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Writes a data file that XDReader reads back. As in a table header, the first value written
    /// is the record count; the values after it are laid out that many records to the file, the
    /// same number of tab-separated fields on each line.
    /// </summary>
    public class XDWriter : IWriter
    {
        private string _path;
        private List<string> _fields = new List<string>();

        private XDWriter(string path)
        {
            _path = path;
        }

        public static XDWriter Create(string fullPath)
        {
            string dir = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return new XDWriter(fullPath);
        }

        public void write(int value)
        {
            _fields.Add(value.ToString(CultureInfo.InvariantCulture));
        }

        public void write(float value)
        {
            _fields.Add(value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void write(ulong value)
        {
            _fields.Add(value.ToString(CultureInfo.InvariantCulture));
        }

        public void write(Vector3 value)
        {
            write(value.x);
            write(value.y);
            write(value.z);
        }

        public void close()
        {
            StringBuilder sb = new StringBuilder();
            int count = _fields.Count > 0 ? int.Parse(_fields[0], CultureInfo.InvariantCulture) : 0;
            int total = _fields.Count - 1;
            int perRecord = count > 0 ? total / count : 0;
            int index = 1;
            for (int i = 0; i < count; i++)
            {
                // Any fields left over after the even split go on the last line.
                int end = (i == count - 1) ? _fields.Count : index + perRecord;
                for (int j = index; j < end; j++)
                {
                    if (j > index)
                    {
                        sb.Append('\t');
                    }
                    sb.Append(_fields[j]);
                }
                sb.Append('\n');
                index = end;
            }
            File.WriteAllText(_path, sb.ToString(), new UTF8Encoding(false));
            _fields.Clear();
        }
    }
}
