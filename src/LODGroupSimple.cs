/*
 * Simpler detail switch with one renderer per level: distances are squared once at Start. Each
 * frame the first renderer whose limit covers the camera distance is enabled, the rest are
 * disabled, and none show past the last limit.
 */
using UnityEngine;

public class LODGroupSimple : MonoBehaviour {

    [SerializeField]
    private Renderer[] _renderers;

    [SerializeField]
    private float[] _distances;

    [SerializeField]
    private int _count;

    private float[] _sqrDistance;

    private Transform _trans;

    private Transform _camera;

    /// <summary>
    /// Must be called before Start squares the distances; the distances array needs at least as
    /// many entries as there are renderers.
    /// </summary>
    public void setupLOD(Renderer[] renderers, float[] distances)
    {
        _renderers = renderers;
        _distances = distances;
        _count = _renderers.Length;
    }

    void Start()
    {
        _sqrDistance = new float[_count];
        for(int i = 0; i < _count; i++)
        {
            _sqrDistance[i] = _distances[i] * _distances[i];
        }

        _trans = transform;
        _camera = Camera.main.transform; 
    }

    void Update()
    {
        float dist = (_trans.position - _camera.position).sqrMagnitude;

        int index = -1;
        //重新计算LOD index

        for(int i = 0; i < _count; i++)
        {
            if (dist <= _sqrDistance[i])
            {
                index = i;
                break;
            }
        }
        //切换
        bool enabled;
        for(int l = 0; l < _count; l++)
        {
            enabled = (l == index);
            _renderers[l].enabled = enabled;
        }
    }
}
