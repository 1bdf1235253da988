/*
 * Sets up a showcase orbit. The main camera is placed 30 units along this object's up axis and
 * aimed at its start point. The object is then pushed 10 units forward and circles that start
 * point.
 */
using UnityEngine;

public class DemoShow : MonoBehaviour {

    Transform m_trans;

    Vector3 m_pos0;

	// Use this for initialization
	void Start () {
        m_trans = this.transform;

        m_pos0 = m_trans.position;

        Camera.main.transform.position = m_trans.position + m_trans.up * 30;
        Camera.main.transform.LookAt(m_trans.position);

        m_trans.position += m_trans.forward * 10;
	}
	
	// Update is called once per frame
	void Update () {
        // A fixed 10 degrees per frame, so the orbit speed depends on frame rate.
        m_trans.RotateAround(m_pos0, Vector3.up, 10f);
	}
}
