using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Ripple effect for several shockwaves at once. startShockWave hands a world position to swList.
/// Before each frame is drawn, UpdateParas calls the list's Update, fills each active source's
/// shader vector and marks inactive ones with w = -1. The shader pass runs only if at least one
/// source is active.
/// </summary>
public class CameraPostRender : ImageEffectBase , Race.ICameraPostRender
{


	private Camera cam;
	
	ShockWaveList swList;
	
	private bool bActive = false;
	
	void Start () 
	{
		swList = new ShockWaveList();
		Debug.Log(swList.Count);
		cam = GetComponent<Camera>();
		bActive = false;
		// Fixed wave look shared by all shockwaves.
		material.SetFloat("_ShockSpeed", 0.40f);
		material.SetFloat("_WaveWidth", 0.008f);
		material.SetFloat("_WaveIntensity", 0.25f);
		material.SetFloat("_DistanceEffect", 0.2f);
		material.SetFloat("_WaveDecayFactor", 55.0f);
		material.SetColor("_WaveTintColor",  Color.white);
	}
	
	public void startShockWave(Vector3 pos)
	{
		swList.AddNew(pos);
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		UpdateParas();
		
		if(bActive)
		{
			material.SetFloat("_Ratio",(float)cam.pixelWidth/(float)cam.pixelHeight);
			
			// Reads entries 0 to 3, so swList must hold at least four sources.
			material.SetVector("_Shock0",swList[0].para);
			material.SetVector("_Shock1",swList[1].para);
			material.SetVector("_Shock2",swList[2].para);
			material.SetVector("_Shock3",swList[3].para);
			
			Graphics.Blit (source, destination,material);
		}
		else
		{
			Graphics.Blit (source, destination);
		}
	}
	
	void UpdateParas()
	{
		swList.Update();
		// Reset every frame so the effect falls back to a plain copy once no source is active.
		bActive = false;
		foreach(ShockWaveSource sw in swList)
		{
			if(!sw.active)
			{
				sw.para.w= -1;
				continue;
			}
			
			bActive = true;
            Vector3 p = cam.WorldToScreenPoint(sw.pos);
			
			sw.para.x = p.x/cam.pixelWidth;
			// Flipped to count from the top, because WorldToScreenPoint counts y from the bottom.
			sw.para.y = 1-p.y/cam.pixelHeight;
			
			// pixelHeight / (2·tan(fov/2)) is the focal length in pixels, and dividing by depth
			// gives pixels per world unit at the source, e.g. fov 60, height 1080, depth 10 gives
			// about 93.5.
			sw.para.z = 1.0f/p.z / (2*Mathf.Tan(cam.fieldOfView/2*Mathf.Deg2Rad)) * cam.pixelHeight;
			sw.para.w = sw.t;
		}
	}
}
