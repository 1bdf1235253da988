/*
 * Declares one operation, which starts a shock wave at a given position.
 */
using UnityEngine;

namespace Race
{
    public interface ICameraPostRender
    {
        void startShockWave(Vector3 pos);
    }
}
