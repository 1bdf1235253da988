/*
 * Runs the avatar picker. start builds one HeadBtn per head entry under the chooser content, then
 * clicks the one matching the user's saved icon so that it is marked and previewed. Clicking a
 * head only previews it through setHead. isConfirm saves the preview and closes the panel. isShow,
 * polled while the panel is open, closes it on any click outside the panel and restores the saved
 * icon, which drops an unconfirmed preview.
 */
using UnityEngine;
using System.Collections.Generic;
using Race;
using System.Linq;
using UnityEngine.UI;
namespace Race{
	public class ChoosePhoto {
		private bool _isConfirm;//确定按钮状态
		private bool _isChooseShow=false;
		private Transform _choose;
		private Transform _choose1;
		public Transform _content;
		public ResourceBarView _resourceBarView;
		public Button confirm;
		public Button _headBtn;
		private Button _headPhotoBtn;
		private Image _headPhotoImg;
		private int _headPhotoBtnNewId;
		private string _headPhotoPath;
		/// <summary>
		/// Read once, when the object is constructed. List position id - 1 must hold head id, as
		/// initHead and setHead assume.
		/// </summary>
		private List<HeadData> _headData = Singleton<DaoManager>.Instance._userDao._head;
		List<HeadBtn> _headBtnList = new List<HeadBtn>();
		private Transform _rootTrans;
		public void start(Transform root){
			_rootTrans = root;
			_headPhotoBtnNewId = -1;
			_isChooseShow = false;
			_isConfirm = false;
			_choose = _rootTrans.Find("InfoBG/ChooseBg");
			_choose1 = _rootTrans.Find("InfoBG/ChooseBg1");
			// _content must be set before any HeadBtn is created, because each button parents
			// itself under it.
			_content = _rootTrans.Find("InfoBG/ChooseBg/ScrollView/Content");
			_headBtn = PrefabPool.Instance.getPrefab("UI/Prefab/MainScene/Main/Photo1").GetComponent<Button>();
			_headPhotoBtn = _rootTrans.Find("InfoBG/PhotoBg/PhotoBtn").GetComponent<Button>();
			_headPhotoImg = _rootTrans.Find("InfoBG/PlayerHead").GetComponent<Image>();
			for (int i = 0; i < _headData.Count; i++) {
				Info info = new Info();
				info._name = _headData[i]._pictureName;
				info._id = _headData[i]._id;
				info._choose = this;
				HeadBtn headBtn = new HeadBtn(this);
				headBtn.init(info);
				_headBtnList.Add(headBtn);
			}
			// SingleOrDefault throws if two buttons share the user's icon id, so ids must be
			// unique.
			_headBtnList.SingleOrDefault(x=>x.getHeadId()==Singleton<EntityManager>.Instance._userEntity._iconId)?.onClick();
		}
		private GameObject curObj;
		public void isShow() {
			if(!_isChooseShow){return;}
			if (Input.GetMouseButtonDown (0)) {
				int lm = LayerMask.GetMask ("UI");
				Ray ray = Singleton<ViewManager>.Instance._UI2DCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// The ray uses the UI camera, a 100-unit range and only the "UI" layer.
				if(Physics.Raycast(ray.origin,ray.direction,out hit,100,lm)){
					curObj = hit.collider.gameObject;
					// Hitting either chooser background keeps the panel open. Any other collider,
					// or no hit at all, closes it and reselects the saved icon.
					if(curObj.GetInstanceID()==_choose.gameObject.GetInstanceID() || curObj.GetInstanceID()==_choose1.gameObject.GetInstanceID()){
						return;
					}else if(curObj.GetInstanceID()!=_choose.gameObject.GetInstanceID() || curObj.GetInstanceID()!=_choose1.gameObject.GetInstanceID()){
						_isChooseShow = !_isChooseShow;
						_choose.gameObject.SetActive(_isChooseShow);
						_headBtnList.SingleOrDefault(x=>x.getHeadId()==Singleton<EntityManager>.Instance._userEntity._iconId)?.onClick();
					}
				}else{
					_isChooseShow = !_isChooseShow;
					_choose.gameObject.SetActive(_isChooseShow);
					_headBtnList.SingleOrDefault(x=>x.getHeadId()==Singleton<EntityManager>.Instance._userEntity._iconId)?.onClick();
				}
			}
		}
		public void isChooseShow() {
			_isChooseShow = !_isChooseShow;
			_choose.gameObject.SetActive(_isChooseShow);
		}
		public void isConfirm(){
			_isConfirm = true;
			refreshPhoto();
			isChooseShow();
		}
		public void initHead(){//初始化头像
			int id = Singleton<EntityManager>.Instance._userEntity._iconId;
			// Ids start at 1, so an id of 0 or less leaves the current sprite.
			if (id > 0) {
				_headPhotoImg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon",_headData[id - 1]._pictureName);
			}
		}
		public void setHead(int id,string path){
			// A new preview clears the confirm flag, so only a later isConfirm saves it.
			_isConfirm = false;
			_headPhotoBtnNewId = id;
			_headPhotoPath = path;
			_headPhotoImg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon",_headData[id - 1]._pictureName);
		}
		public void refreshPhoto(){//更改头像
			// Saves only after confirmation and once a head has been previewed, since -1 means
			// none yet.
			if (_isConfirm && _headPhotoBtnNewId >= 0) {
				int id = _headPhotoBtnNewId;
				Singleton<BusinessManager>.Instance._userBiz.saveHead(id);//保存选择的头像
			}
		}
		public void resetChoose(){
			for(int i=0;i<_headBtnList.Count;i++){
				_headBtnList[i].resetChoose();
			}
		}
	}
}
