/*
 * Holds one shockwave's world position, elapsed time, active flag and shader vector; Enable
 * restarts it at a new position.
 */
using UnityEngine;

public class ShockWaveSource {

	public Vector3 pos;
		
	public float t;
		
	public bool active;

        public Vector4 para;

    public ShockWaveSource()
    {
        pos = Vector3.zero;
        t = 0;
		active = false;

        para = Vector4.zero;
    }

    public void Enable(Vector3 pos)
    {
        this.pos = pos;
        t=0;
        active = true;
    }
	
}
