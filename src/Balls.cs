/*
 * Spawns 100 copies of ball under this object at random points within radius 40 around (0, 0, 20).
 * It then keeps asking CameraPostRender to start shockwaves at randomly chosen balls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Balls : MonoBehaviour 
{
	public GameObject ball;
	public CameraPostRender  postRender;
	List<GameObject> balls;

	// Use this for initialization
	void Start () 
	{
		//Create balls on random positions
		balls = new List<GameObject>();
		for(int i  = 0 ; i < 100 ; i++)
		{
			Vector3 pos = Random.insideUnitSphere * 40;
			pos.z += 20;

			GameObject ballClone  = Instantiate(ball,pos , Quaternion.identity) as GameObject;

            ballClone.transform.parent = transform;

			balls.Add(ballClone);
		}
	}

	//Start ripples in random positions
	void  Update () 
	{
		// True only in the last 0.004 s of each 0.137 s window, so at normal frame rates this
		// fires about once per window.
		if(Time.time % 0.137 > 0.133)
		{
			// Integer Random.Range excludes its upper bound, so it returns 2 and the loop runs
			// twice.
			for(int i = 0 ; i < UnityEngine.Random.Range(2,3) ;i++)
			{
					BounceRandom();
			}
		}
	}


	void BounceRandom()
	{
		GameObject b = balls[UnityEngine.Random.Range(0,balls.Count)];
		postRender.startShockWave(b.transform.position);
	}
}
