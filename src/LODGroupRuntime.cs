/*
 * Distance-based detail switching: setup validates and squares the level distances. Each frame,
 * the first level whose squared limit covers the squared camera distance gets its renderers
 * enabled, and all other levels are disabled.
 */
using UnityEngine;

public class LODGroupRuntime : MonoBehaviour, Race.ILODGroupRuntime
{
    LODRuntime[] _lods;
    Transform _trans;
    Transform _cameraTrans;

    public float _sqrDistance;
    int _count;
    public int _lodIndex;
    bool _bUpdate;
    /// <summary>
    /// Every level but the last needs renderers, and distances must rise strictly. Distances are
    /// squared in place, so the caller's LODRuntime values change and must not be passed to setup
    /// twice.
    /// </summary>
    public void setup(LODRuntime[] lods)
    {
        _lods = lods;
        _count = _lods.Length;

        for(int i = 0; i < _count - 1; i++)
        {
            if(lods[i]._renderers == null || lods[i]._renderers.Length == 0)
                throw new UnityEngine.UnityException(string.Format("lod {0} renderers is null or empty ",i));

            if (lods[i]._distance >= lods[i+1]._distance)
                throw new UnityEngine.UnityException(string.Format("{0} >= {1}", lods[i]._distance, lods[i + 1]._distance));
        }

        for (int i = 0; i < _count; i++)
        {
            float dist = lods[i]._distance;
            lods[i]._distance = dist * dist;
        }

        _trans = transform;
        if(Camera.main != null)
            _cameraTrans = Camera.main.transform;

        _bUpdate = true;
    }

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
    void Update()
    {
        update();
    }
    public virtual void update()
    {
        if(!_bUpdate)
            return;
        // The main camera may not exist yet, so it is looked up again each frame until found.
        if(_cameraTrans == null)
        {
            if(Camera.main != null)
                _cameraTrans = Camera.main.transform;
            else
                return;
        }

        // Example: limits 10 and 30 become 100 and 900; a squared distance of 400 picks level 1,
        // and 1000 gives -1, which hides every level.
        _sqrDistance = (_trans.position - _cameraTrans.position).sqrMagnitude;

        //重新计算LOD index
        _lodIndex = -1;
        for (int i = 0; i < _count; i++)
        {
            if (_sqrDistance <= _lods[i]._distance)
            {
                _lodIndex = i;
                break;
            }
        }

        //切换
        toggleRenderers(_lodIndex);
    }
    void toggleRenderers(int enabledIndex)
    {
        for (int l = 0; l < _count; l++)
        {
            Renderer[] renderers = _lods[l]._renderers;
            if (renderers == null)
                continue;
            bool enabled = enabledIndex == l ? true : false;
            for (int h = 0; h < renderers.Length; h++)
            {
                renderers[h].enabled = enabled;
            }
        }
    }
}
