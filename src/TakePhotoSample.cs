/*
 * Garage showcase. It loads a car prefab from Resources, orbits the main camera around the world
 * origin and offers buttons that swap the car. TakePhoto renders photoCamera into a temporary
 * 256x128 texture and copies it into a Texture2D. That texture is drawn in the top-right corner
 * and written as 001.png under the data path.
 */
using UnityEngine;
using System.IO;
public class TakePhotoSample : MonoBehaviour {
	public Camera photoCamera;

	GameObject car;
	Camera mainCamera;
    Transform mainCameraTrans;
	Texture2D image;




	// Use this for initialization
	void Start () {
		mainCamera = GetComponent<Camera>();
        mainCameraTrans = mainCamera.transform;

		car = Object.Instantiate(Resources.Load("Car/Car_AE86(carage)", typeof(GameObject))) as GameObject;
	}
	
	// Update is called once per frame
	void Update () {
        // Orbits at 20 degrees per second about the vertical axis through the origin; the LookAt
        // afterwards keeps the origin centred.
        mainCameraTrans.RotateAround(Vector3.zero, Vector3.up, Time.deltaTime * 20);
        mainCameraTrans.LookAt(Vector3.zero);
	}
	void OnGUI()
	{
		if(GUI.Button(new Rect(0,0,100,50),"TakePhoto"))
		{
			TakePhoto();
		}

		if(GUI.Button(new Rect(0,100,100,50),"car1"))
		{
			// The current car is destroyed before the next is loaded, so only one car exists at a
			// time.
			Destroy(car);
			car = Object.Instantiate(Resources.Load("Car/Car_lyken(carage)", typeof(GameObject))) as GameObject;
		}
		if(GUI.Button(new Rect(0,160,100,50),"car2"))
		{
			Destroy(car);
			car = Object.Instantiate(Resources.Load("Car/Car_dodge(carage)", typeof(GameObject))) as GameObject;
		}
		if(GUI.Button(new Rect(0,220,100,50),"car3"))
		{
			Destroy(car);
			car = Object.Instantiate(Resources.Load("Car/Car_AE86(carage)", typeof(GameObject))) as GameObject;
		}



		if(image != null)
		{
			GUI.DrawTexture(new Rect(mainCamera.pixelWidth-200,0 , 200,100), image);

		}
	
	}
	void TakePhoto()
	{
		RenderTexture previousRT = RenderTexture.GetTemporary(256 ,128 ,24);
		photoCamera.targetTexture = previousRT;
		photoCamera.enabled = true;
		// ReadPixels reads from RenderTexture.active, so the previous active texture is saved here
		// and restored once the pixels are copied.
		RenderTexture previousRTActiveBackup = RenderTexture.active;
		RenderTexture.active = photoCamera.targetTexture;
		photoCamera.Render();
		if (image != null)
			Destroy(image);

		image = new Texture2D(photoCamera.targetTexture.width ,photoCamera.targetTexture.height);        
		// The copy must happen while the photo texture is still active, before the restore below.
		image.ReadPixels(new Rect(0, 0, photoCamera.targetTexture.width, photoCamera.targetTexture.height), 0, 0);
		image.Apply();
		RenderTexture.active = previousRTActiveBackup;
		photoCamera.enabled = false;
		// The temporary texture is released once the pixels have been read, before the write to
		// disk, so a failed write cannot leave it allocated.
		RenderTexture.ReleaseTemporary(previousRT);
        byte[] bytes = image.EncodeToPNG();
		File.WriteAllBytes(Application.dataPath +"/001.png" , bytes);


	}
}
