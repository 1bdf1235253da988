/*
 * Each frame, points the object's forward axis away from the main camera, using the camera's up
 * vector. The camera is looked up again until one exists.
 */
using UnityEngine;

public class FacingCam : MonoBehaviour
{
    private Transform camTrans;
    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        if (camTrans == null && Camera.main != null)
            camTrans = Camera.main.transform;

        if (camTrans != null)
        {
            Vector3 toCam = transform.position - camTrans.position;
            transform.LookAt(transform.position + toCam, camTrans.up);
        }
    }

}
