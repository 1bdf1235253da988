/*
 * Plays a sprite sheet by setting the _MainTex offset and scale each frame. A frame number from
 * time and fps wraps over tileX*tileY tiles and is split into a column and a row.
 */
using UnityEngine;

public class UvAnimator : MonoBehaviour {
	public float tileX = 24.0f; //number of tiles along the X axis
	public float tileY = 1.0f; //number of tiles along the Y axis

	public float fps =10.0f; //frames per second
	

	void Update () {
		int index;
		Vector2 size;
		int uIndex;
		int vIndex;
		Vector2 offset;


		index =(int) (Time.time * fps);

		// e.g. with 24x1 tiles, frame 30 wraps to 6.
		index = index % (int)(tileX*tileY);

		//Size of every tile
		size = new Vector2 ( 1.0f/tileX ,1.0f/tileY);

		//split into horizontal and vertical index
		uIndex =(int) (index % tileX);
		// e.g. index 5 with tileX 24 gives column 5, row 0, offset (5/24, 0).
		vIndex =(int) (index / tileX);

		//build offset
		offset = new Vector2(uIndex*size.x, vIndex*size.y);


		// Renderer.material gives this renderer its own material instance, so other objects using
		// it are unaffected.
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex",size);


	}
}
