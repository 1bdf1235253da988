using UnityEngine;
/// <summary>
/// 这个是完赛树立的东西
/// </summary>
public class CarFinshAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
		    	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
