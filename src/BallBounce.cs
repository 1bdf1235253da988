/*
 * Bounce snaps the object to four times its starting scale, and Update eases it back toward that
 * scale.
 */
using UnityEngine;

public class BallBounce : MonoBehaviour {
	private Vector3 s;
	void Start () {
		s = transform.localScale;
	}

	public void Bounce()
	{
		transform.localScale = s;
		transform.localScale *= 4.0f;
	}

	void Update () {
		transform.localScale = Vector3.Lerp (transform.localScale, s, Time.deltaTime * 2.0f);
	}
}
