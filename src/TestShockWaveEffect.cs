/*
 * Pressing the GUI button finds the ShockWaveEffect on this object and arms a sequence. Update
 * then fires one wave per transform in transList, in order, and starts the next only after the
 * previous wave's timer has run out.
 */
using UnityEngine;

public class TestShockWaveEffect : MonoBehaviour
{

    public Transform[] transList;
    public float speed = 2;
    public float duration = 2;

    private UnityEngine.Camera camera;
    private ShockWaveEffect m_effect;
    private bool m_bEffect;
    private int m_index;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // m_effect is assigned only by the button, and the && chain checks m_bEffect first, so
        // isActive is never called before the first press.
        if (m_bEffect == true && m_effect.isActive() == false && m_index < transList.Length)
        {
            m_effect.StartShockWave(transList[m_index].position, speed, duration);
            m_index++;
        }
    }

    void OnGUI()
    {
        if(GUI.Button(new Rect(10, 10, 50, 50), "test") == true)
        {
            m_effect = gameObject.GetComponent<ShockWaveEffect>();

            UnityEngine.Camera cam = gameObject.GetComponent<UnityEngine.Camera>();

            Vector3 t = cam.transform.position + cam.transform.forward * 10 + cam.transform.up * 10;

            m_bEffect = true;
            // Resetting the index lets each press replay the whole list from the start.
            m_index = 0;
        }
    }
}
