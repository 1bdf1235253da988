using UnityEngine;

namespace Race
{
    /// <summary>
    /// Writes the fields of data records one after another; an IReader reads them back in the
    /// same order.
    /// </summary>
    public interface IWriter
    {
        void write(int value);
        void write(float value);
        void write(ulong value);
        void write(Vector3 value);
    }
}
