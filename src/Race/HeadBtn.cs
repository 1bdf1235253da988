/*
 * Wraps one pooled avatar button inside the picker. init pulls the instance, parents it under the
 * owner's content, loads its icon and wires the click. onClick clears every mark through the
 * owner, shows its own mark and hands its id to setHead for preview.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Race;
namespace Race{
	public class HeadBtn {
		private const string HEAD_IMG_PATH ="UITexture/MainScene/HeadImg/";
		private Button _btn;
		private Image _photoImg;
		private Info _info;
		private ChoosePhoto _choosePhoto;
		private Transform _transform;
		private Transform _chooseMark;
		public HeadBtn(ChoosePhoto cp){
			_choosePhoto = cp;
		}
		public void init(Info i){
			_info = i;
			initTransfrom ();
		}
		private void initTransfrom(){//初始化transform
			_transform = PrefabPool.Instance.getObject ("UI/Prefab/MainScene/Main/Photo1").transform;
			_btn = _transform.GetComponent<Button> ();
			_photoImg = _transform.Find ("PhotoImg").GetComponent<Image> ();
			_chooseMark = _transform.Find ("ChooseMark");
			// Relies on _info._choose._content having been set by ChoosePhoto.start.
			UIHelper.setParent(_transform.GetComponent<RectTransform> (),_info._choose._content);
			_photoImg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon",_info._name);
			UIHelper.addListener (_btn,onClick);
		}
		public void resetChoose(){
			_chooseMark.gameObject.SetActive (false);
		}
		public void onClick(){
			_choosePhoto.resetChoose ();
			_chooseMark.gameObject.SetActive (true);
			_info._choose.setHead(_info._id,HEAD_IMG_PATH);//设置当前的头像
		}
		public int getHeadId(){
			return _info._id;
		}
	}
}
