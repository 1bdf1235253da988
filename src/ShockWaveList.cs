using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fixed set of shockwave sources that CameraPostRender feeds to its shader, one per shader
/// slot. AddNew starts a free source, or restarts the oldest when all are running; Update ages the
/// running sources by the frame time and frees each one after LIFE_TIME seconds.
/// </summary>
public class ShockWaveList : List<ShockWaveSource>
{
    /// <summary>
    /// The shader reads _Shock0 to _Shock3.
    /// </summary>
    public const int SOURCE_COUNT = 4;

    /// <summary>
    /// Seconds a wave lasts, as the test scene's default duration.
    /// </summary>
    public const float LIFE_TIME = 2f;

    public ShockWaveList()
        : base(SOURCE_COUNT)
    {
        for (int i = 0; i < SOURCE_COUNT; i++)
        {
            Add(new ShockWaveSource());
        }
    }

    public void AddNew(Vector3 pos)
    {
        ShockWaveSource target = null;
        for (int i = 0; i < Count; i++)
        {
            ShockWaveSource sw = this[i];
            if (!sw.active)
            {
                target = sw;
                break;
            }
            if (target == null || sw.t > target.t)
            {
                target = sw;
            }
        }
        target.Enable(pos);
    }

    public void Update()
    {
        for (int i = 0; i < Count; i++)
        {
            ShockWaveSource sw = this[i];
            if (!sw.active)
            {
                continue;
            }
            sw.t += Time.deltaTime;
            if (sw.t >= LIFE_TIME)
            {
                sw.active = false;
            }
        }
    }
}
