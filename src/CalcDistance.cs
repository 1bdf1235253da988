/*
 * Every frame, also in edit mode, stores the straight-line world distance between two transforms
 * in distance; while either is unset the last value stays.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CalcDistance : MonoBehaviour {

	public Transform trans1;
	public Transform trans2;
	public float distance;
	void Start () {
	
	}
	
	void Update () {
		//make sure the value of the transform is not null
		if(trans1 == null || trans2 == null)
		{
			return;
		}

		distance = (trans1.position - trans2.position).magnitude;
	}

}
