using System;
using System.Globalization;

namespace Race
{
    /// <summary>
    /// Reads a data table (".xd" under Resources) in the text form described on XDReader. The
    /// table loaders call the reads in both spellings (readShort and ReadShort), so both exist.
    /// </summary>
    public class SReader : XDReader
    {
        protected SReader()
        {
        }

        /// <summary>
        /// Returns null when the resource does not exist.
        /// </summary>
        public static new SReader Create(string path)
        {
            SReader reader = new SReader();
            return reader.open(path) ? reader : null;
        }

        public byte ReadByte()
        {
            return readByte();
        }

        public sbyte ReadSByte()
        {
            return readSByte();
        }

        public short ReadShort()
        {
            return readShort();
        }

        public float ReadFloat()
        {
            return readFloat();
        }

        public string ReadString()
        {
            return readString();
        }

        /// <summary>
        /// One field holding the shorts separated by ','; an empty field is an empty array.
        /// </summary>
        public short[] ReadShortArray()
        {
            string s = readString().Trim();
            if (s.Length == 0)
            {
                return new short[0];
            }
            string[] parts = s.Split(',');
            short[] result = new short[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = short.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return result;
        }

        public void Close()
        {
            close();
        }
    }
}
