/*
 * Takes a pooled aiming effect, mounts it at a fixed path under the car and leaves it hidden.
 */
using UnityEngine;

namespace Race{
	public class Aim : ArtBase {

		public  Aim(Transform car, CarArtManager artManager): base(car, artManager){
			obj = MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_miaozhun");
			UIHelper.setParent(obj.transform,car.FindChild("body/model/Anim/Base/Effect/Zhunxing"));
			obj.SetActive(false);
		}	
	}
}
