/*
 * Mounts a pooled UFO effect under the car, hidden, and drives the Animator on its "U F O" child
 * through playAnimatorByName.
 */
using UnityEngine;
namespace Race{
	public class AirShip:ArtBase {
		public const string START = "Ani_Effect_UFO";
		public const string END = "";
		public const string USERSTART = "START";
		public const string USEEND="END";
		public GameObject go; 
		public AirShip(Transform car, CarArtManager carManager) : base(car, carManager){
			init(car,"Effect/Effect_Item_UFO","body/model/Anim/Base/Effect/Airship");
		}

		private void init(Transform car, string prefabName, string path){
			obj = MonoSingleton<PrefabPool>.Instance.getObject(prefabName);
			UIHelper.setParent(obj.transform,car.FindChild(path));
			_animator = obj.transform.Find("U F O").GetComponent<Animator>();
			obj.SetActive(false);
		}
		
		/// <summary>
		/// USERSTART and USEEND only show or hide go and skip the animator. Any other name shows
		/// obj and passes the name to base playback, except string.Empty, which hides obj again
		/// before that call.
		/// </summary>
		public override bool playAnimatorByName(string name){
			if (name == USERSTART || name == USEEND) {
				if (name == USERSTART) {
					go.SetActive (true);
				} else {
					go.SetActive (false);
				}
				
			} else {
				obj.SetActive(true);
				if (name == string.Empty) {
					obj.SetActive (false);
				}
				base.playAnimatorByName(name);
			}
			return true;
		}
	}
}
