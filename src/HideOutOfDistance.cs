/*
 * Shows or hides every renderer under this object each frame, depending on whether it is within a
 * set distance of the main camera.
 */
using UnityEngine;
public class HideOutOfDistance : MonoBehaviour
{
    Renderer[] _renderers;
    Transform _trans;
    Transform _camera;
    float _sqrDistMax;

    public HideOutOfDistance()
    {

    }
    /// <summary>
    /// Must run before the first Update, which reads the renderers and camera found here; the limit
    /// is squared to compare with sqrMagnitude.
    /// </summary>
    public void intitialize(float distance)
    {
        _renderers = gameObject.GetComponentsInChildren<Renderer>();
        _sqrDistMax = distance * distance;

        _trans = transform;
        _camera = Camera.main.transform;
    }
	// Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
    void Update()
    {
        if (_renderers.Length == 0)
            return;

        float dist = (_trans.position - _camera.position).sqrMagnitude;
        bool enable = dist < _sqrDistMax;
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = enable;
        }
    }
}
