namespace Race
{
    /// <summary>
    /// Standard CRC-32 (reflected polynomial 0xEDB88320, initial and final value 0xFFFFFFFF).
    /// Crc may be called several times to continue over more data.
    /// </summary>
    public class Crc32
    {
        private static uint[] _table;
        private uint _crc = 0xFFFFFFFF;

        public long Value
        {
            get { return (long)(_crc ^ 0xFFFFFFFF); }
        }

        public void Crc(byte[] data, int offset, int length)
        {
            if (_table == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                _table = table;
            }
            for (int i = offset; i < offset + length; i++)
            {
                _crc = _table[(_crc ^ data[i]) & 0xFF] ^ (_crc >> 8);
            }
        }
    }
}
