/*
 * Builds a hidden protection effect on the car: it takes a pooled prefab, mounts it at a fixed
 * path under the car and keeps its Animator for ArtBase playback.
 */
using UnityEngine;

namespace Race{
	public class ACCProtect : ArtBase {
		
		private GameObject go;
		public ACCProtect(Transform car, CarArtManager carManager) : base(car, carManager){
			init(car,"Effect/Effect_Item_bihu","body/model/Anim/Base/Effect/AngelAsylum");
		}

		private void init(Transform car, string prefabName, string path){
			go = MonoSingleton<PrefabPool>.Instance.getObject(prefabName);
			UIHelper.setParent(go.transform,car.FindChild(path));
			_animator = go.GetComponent<Animator>();
			go.SetActive(false);
		}
	}
}
