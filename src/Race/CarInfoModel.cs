/*
 * Fills the garage stats panel for one car. The constructor takes a pooled CarInfo panel, parents
 * it under the garage node, places it at (215, 0) at unit scale and caches its child widgets.
 * setInfo and setInfoByMountData write the name art, rating, four stat values and quality badge,
 * either from a CarInfo or from mount data looked up by id. The setAdd methods and addPrValue show
 * or hide the bonus labels beside each stat.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Race;
namespace Race{
	public class CarInfoModel {
		public Image _carName;
		public List<Image> _prList;
		public List<Sprite> _prSprite;
		public Text _maxSpeed;
		public Text _acc;
		public Text _nos;
		public Text _opa;
		public RectTransform _obj;
		public Image _star;
		public Text _prValue;
		public Text _speedAdd;
		public Text _accAdd;
		public Text _nosAdd;
		public Text _opaAdd;
		public Text _prAdd;
		public RectTransform _infoNode;
		public GarageView _garageView;
		public CarInfoModel(GarageView view){
			_garageView = view;
			_obj = PrefabPool.Instance.getObject ("UI/Prefab/MainScene/Garage/CarInfo").GetComponent<RectTransform>();
			UIHelper.setParent(_obj,_garageView._carInfoNode.transform);
			// setPosition later overrides this placement.
			_obj.anchoredPosition = new Vector2(215,0);
			_obj.localScale = new Vector3(1,1,1);
			_obj.GetComponent<Image>().SetNativeSize ();
			_prList = new List<Image> ();
			_prSprite = new List<Sprite> ();
			initView();
		}
		public void initView(){
			_carName = _obj.Find("infoNode/CarNameBg/Name").GetComponent<Image>();
			_maxSpeed = _obj.Find("infoNode/MaxSpeed/Value").GetComponent<Text>();
			_acc = _obj.Find("infoNode/Acc/Value").GetComponent<Text>();
			_nos = _obj.Find("infoNode/Nos/Value").GetComponent<Text>();
			_opa = _obj.Find("infoNode/Opa/Value").GetComponent<Text>();
			_infoNode = _obj.Find("infoNode").GetComponent<RectTransform>();
			_star = _obj.Find ("infoNode/Star").GetComponent<Image> ();
			_prValue = _obj.Find ("infoNode/Star/prValue").GetComponent<Text> ();
			_speedAdd = _obj.Find ("infoNode/MaxSpeed/add").GetComponent<Text> ();
			_accAdd = _obj.Find ("infoNode/Acc/add").GetComponent<Text> ();
			_nosAdd = _obj.Find ("infoNode/Nos/add").GetComponent<Text> ();
			_opaAdd= _obj.Find ("infoNode/Opa/add").GetComponent<Text> ();
			_prAdd = _obj.Find ("infoNode/Star/prValue/add").GetComponent<Text> ();

		}
		public void addPrValue(float value,Color color){
			setAddPRShow (true);
			// The sign is prefixed only for nonnegative values, since negatives already print "-".
			// For example, 0 shows "+0".
			_prAdd.text = ((value >= 0) ? "+" : string.Empty) + value.ToString ();
			_prAdd.color = color;
		}
		public void setAddPRShow(bool isShow){
			_prAdd.gameObject.SetActive (isShow);
		}
		public void setAddValue(ModData data){
			if (data._maxSpeed != 0) {
				_speedAdd.gameObject.SetActive (true);
				// The float product's text is not rounded, so 0.125 shows "+12.5%". A zero bonus
				// hides the label.
				_speedAdd.text = "+"+(data._maxSpeed * 100).ToString()+"%";
			} else {
				_speedAdd.gameObject.SetActive (false);
			}
			if (data._maxAcc != 0) {
				_accAdd.gameObject.SetActive (true);
				_accAdd.text = "+"+(data._maxAcc * 100).ToString()+"%";
			} else {
				_accAdd.gameObject.SetActive (false);
			}
			if (data._nosPerformance != 0) {
				_nosAdd.gameObject.SetActive (true);
				_nosAdd.text = "+"+(data._nosPerformance * 100).ToString()+"%";
			} else {
				_nosAdd.gameObject.SetActive (false);
			}
			if (data._operationPerformance != 0) {
				_opaAdd.gameObject.SetActive (true);
				_opaAdd.text = "+"+(data._operationPerformance * 100).ToString()+"%";
			} else {
				_opaAdd.gameObject.SetActive (false);
			}

		}
		/// <summary>
		/// Does not touch the rating bonus label; setAddPRShow handles that one.
		/// </summary>
		public void setAddActive(bool isShow){
			_speedAdd.gameObject.SetActive(isShow);
			_accAdd.gameObject.SetActive(isShow);
			_opaAdd.gameObject.SetActive(isShow);
			_nosAdd.gameObject.SetActive(isShow);
		}

		public void setPosition(Vector3 vec1,Vector3 vec2){
			_obj.transform.localPosition = vec1;
			_infoNode.transform.localPosition = vec2;
		}
		public void setInfo(CarInfo info){
			// Name art and quality both come from _playerls indexed by the car id.
			_carName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas",Singleton<DaoManager>.Instance._mountDao._playerls[info._carID]._carIcon + ".png");
			_carName.SetNativeSize ();
			_prValue.text = info.getPRValue().ToString();
			// Each value passes through float text, decimal.Parse and decimal.Round. decimal.Round
			// rounds half to even, so a speed of 50 gives 180, an acceleration of 3.14 gives 3.1,
			// a nos base of 0.0125 gives 12.5 and then 12, and a handling value of 2450 gives 50.
			_maxSpeed.text = decimal.Round(decimal.Parse((info._maxSpeed * 3.6f).ToString()), 0).ToString();
			_acc.text = decimal.Round(decimal.Parse(info._maxAcc.ToString()), 1).ToString();
			_nos.text = decimal.Round(decimal.Parse((info._maxSpeedNosBase * 1000).ToString()), 0).ToString();
			_opa.text = decimal.Round(decimal.Parse((info._operationPerformance - 2400f).ToString()), 0).ToString();

			// Quality 1 to 5 picks badge d, c, b, a or s. Any other value leaves the previous
			// sprite.
			switch(Singleton<DaoManager>.Instance._mountDao._playerls[info._carID]._quality){
			case 1:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-d.png");
				break;
			case 2:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-c.png");
				break;
			case 3:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-b.png");
				break;
			case 4:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-a.png");
				break;
			case 5:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-s.png");
				break;
			}
		}
		public void setInfoByMountData(short id){
			MountData data = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById (id);
			_carName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas",Singleton<DaoManager>.Instance._mountDao._playerls[id]._carIcon + ".png");
			_carName.SetNativeSize ();
			// The rating is computed here from mount data instead of CarInfo.getPRValue.
			_prValue.text = getPRvalue (data).ToString();
			_maxSpeed.text = decimal.Round(decimal.Parse((data._maxSpeed * 3.6f).ToString()), 0).ToString();
			_acc.text = decimal.Round(decimal.Parse(data._maxAcc.ToString()), 1).ToString();
			// Uses _nosPerformance where setInfo uses _maxSpeedNosBase, with the same times-1000
			// scaling.
			_nos.text = decimal.Round(decimal.Parse((data._nosPerformance * 1000).ToString()), 0).ToString();
			_opa.text = decimal.Round(decimal.Parse((data._operationPerformance - 2400f).ToString()), 0).ToString();
			switch(Singleton<DaoManager>.Instance._mountDao._playerls[id]._quality){
			case 1:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-d.png");
				break;
			case 2:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-c.png");
				break;
			case 3:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-b.png");
				break;
			case 4:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-a.png");
				break;
			case 5:
				_star.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-s.png");
				break;
			}
		}
		public int getPRvalue (MountData data){
			// The formula is evaluated in double and truncated toward zero. A speed of 73,
			// acceleration 7.56 and nos 0.16 give 180 + 40 + 100 = 320, and 320 × 3 − 900 = 60.
			return (int)(((data._maxSpeed * 3.6/1.46)+(data._maxAcc/0.189)+(data._nosPerformance/0.0016))*3-900);
		}
		public void setAddValue(float speed,float acc,float nos,float opera){
			if (speed != 0) {
				_speedAdd.gameObject.SetActive (true);
				// Unlike the ModData overload, this rounds to a whole percent with
				// Mathf.RoundToInt, which rounds half to even, so 0.125 shows "+12%".
				_speedAdd.text = "+" + Mathf.RoundToInt (speed * 100) + "%";
			} else {
				_speedAdd.gameObject.SetActive (false);
			}
			if (acc != 0) {
				_accAdd.gameObject.SetActive (true);
				_accAdd.text = "+" + Mathf.RoundToInt (acc * 100) + "%";
			} else {
				_accAdd.gameObject.SetActive (false);
			}
			if (nos != 0) {
				_nosAdd.gameObject.SetActive (true);
				_nosAdd.text = "+" + Mathf.RoundToInt (nos * 100) + "%";
			} else {
				_nosAdd.gameObject.SetActive (false);
			}
			if (opera != 0) {
				_opaAdd.gameObject.SetActive (true);
				_opaAdd.text = "+" + Mathf.RoundToInt (opera * 100) + "%";
			} else {
				_opaAdd.gameObject.SetActive (false);
			}
		}
	}
}
