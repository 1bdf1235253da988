/*
 * Renders a car, built from CarInfo, into two offscreen textures using a camera loaded from a
 * prefab. The constructor loads the camera. TryToGetImage builds the car and places it at the view
 * marker, then at the garage marker, rendering one texture at each. It then destroys the car.
 * Destory removes the camera component.
 */
using UnityEngine;

namespace Race {
	public class CarImageTool {

		public Camera photoCamera;

		private Transform m_pos_for_view;
		private Transform m_pos_for_garage;

		/// <summary>
		/// Added to the loaded camera's position, which moves the camera and its child markers by
		/// 10000 on each axis.
		/// </summary>
		Vector3 pos  = new Vector3(10000,10000,10000);

		public CarImageTool () {
			initPrefab();
		}

		private void initPrefab() {
			// Loads only once, so later calls from the photo methods reuse the same camera and
			// markers.
			if (photoCamera == null) {
				GameObject go = GameObject.Instantiate(Resources.Load("Camera/PhotoCamera",typeof(GameObject)) as GameObject) as GameObject;	
				photoCamera = go.GetComponent<Camera>();
				photoCamera.transform.position += pos;
				m_pos_for_garage = go.transform.FindChild("pos_for_garage");
				m_pos_for_view = go.transform.FindChild("pos_for_view");
			}
		}

		public bool TryToGetImage (CarInfo info,ref Texture2D view,ref Texture2D carage) {	
			GameObject o = CarHelper.createCarForCarage(info._carModInfo,DaoManager.Instance._mountDao._playerls[info._carID]._prefab);

			if (o == null) {
				return false;
			}
			CarHelper.addCarShadow(info,o);
			// The car is scaled evenly by info._scale before it is posed.
			o.transform.localScale = new Vector3(info._scale,info._scale,info._scale);

			if (o != null) {
				view = TakePhotoForView(o.transform);
				carage = TakePhotoForGarage(o.transform);
				view.name = "view_" + info._carCacheImgID;
				carage.name = "garage_" + info._carCacheImgID;
GameObject.Destroy(o);
			}
	
			return true;
		}

		private Texture2D TakePhotoForGarage(Transform car) {
			initPrefab();
			car.position = m_pos_for_garage.position;
			car.rotation = m_pos_for_garage.rotation;
			return TakePhoto(512,256);
		}

		private Texture2D TakePhotoForView(Transform car) {
			initPrefab();
			car.position = m_pos_for_view.position;
			car.rotation = m_pos_for_view.rotation;
			return TakePhoto(256,128);
		}

		private Texture2D TakePhoto(int w,int h) {
			RenderTexture rt = new RenderTexture(w,h,24);
			photoCamera.targetTexture = rt;
			photoCamera.enabled = true;
			
			// ReadPixels reads from whichever render texture is active, so the current one is
			// saved and restored afterwards.
			RenderTexture activeRenderTexture = RenderTexture.active;
			
			photoCamera.Render();
			
			Texture2D image = new Texture2D(photoCamera.targetTexture.width, photoCamera.targetTexture.height);
			RenderTexture.active = photoCamera.targetTexture;
			
			image.ReadPixels(new Rect(0, 0, photoCamera.targetTexture.width, photoCamera.targetTexture.height), 0, 0);
			image.Apply(false,false);
			RenderTexture.active = activeRenderTexture;
			
			// The camera is disabled again so that it renders only when TakePhoto calls Render.
			photoCamera.enabled = false;

			GameObject.Destroy(rt);
			rt = null;
			return image;
		}

		public void Destory() {
			if (photoCamera != null) {
				GameObject.Destroy(photoCamera);
			}
		}

	}
}
