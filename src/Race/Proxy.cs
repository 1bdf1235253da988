/*
 * Declares scene kinds and a callback that takes one; UNKNOWN is -1, so LAUNCHER can be zero.
 */
using GDGeek;
using UnityEngine;
using SimpleJSON;

namespace Race
{
    public delegate void SceneLoadDelegate(SceneType type);

    public enum SceneType
    {
        UNKNOWN = -1,
        LAUNCHER = 0,
        LOGINSCENE = 1,
        MAINSCENE = 2,
        LOADSCENE = 3,
        RACESCENE = 4,
        EMPTYSCENE = 5
    }
}
