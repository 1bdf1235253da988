using UnityEngine;

namespace Race
{
    /// <summary>
    /// Reads the fields of a data record one after another, in the order they were written.
    /// </summary>
    public interface IReader
    {
        byte readByte();
        short readShort();
        int readInt();
        float readFloat();
        ulong readUlong();
        Vector3 readVec3();
    }
}
