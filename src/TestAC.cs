/*
 * Prints the details of the Inspector-assigned animation curve once when the component starts.
 */
using UnityEngine;
using Race;

public class TestAC : MonoBehaviour {
    public AnimationCurve ac;
	// Use this for initialization
	void Start () 
    {
        XDParseUtil.printAnimationCurveInfo(ac);
	}

	void Update ()
	{
	}
	
}
