using UnityEngine;

/// <summary>
/// One detail level for LODGroupRuntime: the renderers shown up to _distance from the camera.
/// setup squares _distance in place.
/// </summary>
public class LODRuntime
{
    public float _distance;
    public Renderer[] _renderers;
}
