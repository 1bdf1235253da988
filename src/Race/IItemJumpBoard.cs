/*
 * Declares one query, which returns the gravity rate of a jump board.
 */
using UnityEngine;
namespace Race
{
    public interface IItemJumpBoard
    {
        float getGravityRate();
    }
}
