/*
 * Represents one car entry in a scrolling garage carousel owned by a CarItemList. Construction
 * takes a CarItem prefab from the pool, parents it to the list's scroll view, caches its widgets,
 * forwards drag and click events to the list and requests the car image asynchronously. Clicking
 * an entry selects its car in the garage, shows the use or buy controls depending on ownership,
 * and asks the list to animate by the offset from v to 0.5. The list moves entries by calling
 * drag, which accumulates the position parameter v and derives x position, background alpha and
 * scale from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class GarageCarItem
    {
        /// <summary>
        /// The owning list, which supplies the scroll view, drag handlers, garage view and the
        /// mappings from v to layout.
        /// </summary>
        private CarItemList _carItemList;

        [HideInInspector]
        public RectTransform rect;

        public Image _bg;

        public Button _btn;

        public GameObject _selectObj;

        public int _index;

        /// <summary>
        /// Position parameter along the carousel, changed only through drag; btnOnClick uses it to
        /// compute the scroll offset.
        /// </summary>
        public float v = 0;

        /// <summary>
        /// Scratch vectors that drag fills in before assigning them to rect.
        /// </summary>
        private Vector3 p = new Vector3();

        private Vector3 s = new Vector3();

        /// <summary>
        /// Current scale, derived from v by the list.
        /// </summary>
        public float sv;

        /// <summary>
        /// Background colour captured at init; drag changes only its alpha.
        /// </summary>
        private Color _bgColor;

        public Transform _itemPrefab;

        public MountData _data;

        public Image _carImage;

        public Text _price;

        public GameObject _valueBg;

        public GarageCarItem(CarItemList carItemList, MountData data)
        {
            _data = data;
            _carItemList = carItemList;
            init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void init()
        {
            // The same transform is parented to the scroll view, reset by UIHelper against it, and
            // cached as rect for drag.
            _itemPrefab = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Garage/CarItem").transform;
            _itemPrefab.transform.SetParent(_carItemList._scrollView);
            UIHelper.Reset(_itemPrefab.transform.GetComponent<RectTransform>(), _carItemList._scrollView);
            rect = _itemPrefab.transform.GetComponent<RectTransform>();

            _bg = _itemPrefab.Find("bg").GetComponent<Image>();

            _btn = _itemPrefab.Find("bg").GetComponent<Button>();

            _carImage = _itemPrefab.Find("bg/car").GetComponent<Image>();
            _price = _itemPrefab.Find("bg/valueBg/Value").GetComponent<Text>();
            _valueBg = _itemPrefab.Find("bg/valueBg").gameObject;
            _bgColor = _bg.color;

            _selectObj = _itemPrefab.Find("bg/Select").gameObject;

            // Clicks go to btnOnClick; the PointerClick binding in bindEvent also notifies the
            // list.
            _btn.onClick.AddListener(btnOnClick);

            bindEvent();

            setItemView();
        }

        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="i"></param>
        public void setItemName(int i)
        {
            _itemPrefab.name = i.ToString();
        }

        /// <summary>
        /// 绑定拖动事件
        /// </summary>
        public void bindEvent()
        {
            // Forwards drag events to the list, so dragging any item scrolls the whole carousel.
            UIHelper.bindEvent(_itemPrefab.gameObject, UnityEngine.EventSystems.EventTriggerType.BeginDrag, _carItemList.OnBeginDrag);
            UIHelper.bindEvent(_itemPrefab.gameObject, UnityEngine.EventSystems.EventTriggerType.Drag, _carItemList.OnDrag);
            UIHelper.bindEvent(_itemPrefab.gameObject, UnityEngine.EventSystems.EventTriggerType.EndDrag, _carItemList.OnEndDrag);
            UIHelper.bindEvent(_itemPrefab.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, _carItemList.OnPointerClick);
        }

        /// <summary>
        /// 加載ui
        /// </summary>
        public void setItemView()
        {
            CarInfo _carInfo =null;

            // Owned cars are built with their owned mod ids; other cars use the base info for
            // their ID. The image arrives later through setCarImage.
            if (Singleton<EntityManager>.Instance._mountEntity._carOwnDic.ContainsKey(_data._mountID))
            {
                _carInfo = Singleton<BusinessManager>.Instance._mountBiz.getCarInfo(_data._mountID, Singleton<EntityManager>.Instance._mountEntity._carOwnDic[_data._mountID]);
            }
            else
            {
                _carInfo = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(_data._mountID);
            }

            Singleton<CarImagePool>.Instance.getCarImage(_carInfo, setCarImage, CameraType.GARAGE);
        }

        public void setCarImage(UInt64 id, Sprite spr)
        {
            // Callback for CarImagePool. The id argument is ignored, and the sprite is assigned
            // only while _carImage is non-null.
            if (_carImage != null) {
                _carImage.sprite = spr;
            }
        }

        /// <summary>
        /// ui的点击响应
        /// </summary>
        public  void btnOnClick()
        {
            short _carID = _data._mountID;

            // Clicking the already selected car does nothing, not even scrolling.
            if (_carID == _carItemList._garageView._selectCar._carID)
            {
                return;
            }

            //判断是否已经购买自动切换
             Dictionary<short, CarModIds> _carOwnDic = new Dictionary<short, CarModIds>();

            // A missing ownership map is replaced by an empty one on the entity, so every car is
            // then treated as not owned.
            if (Singleton<EntityManager>.Instance._mountEntity._carOwnDic == null)
            {
                Singleton<EntityManager>.Instance._mountEntity._carOwnDic = new Dictionary<short,CarModIds>();
            }
            _carOwnDic = Singleton<EntityManager>.Instance._mountEntity._carOwnDic;

            // Owned: the current car takes this car's id and mods, the scene shows it, the
            // selection becomes a clone of it, and the use button replaces the buy node.
            if (_carOwnDic.ContainsKey(_carID))
            {
                _carItemList._garageView._currentCar._carModInfo = Singleton<BusinessManager>.Instance._modBiz.getCarModInfoByIds(_carOwnDic[_carID], _carID);
                _carItemList._garageView._currentCar._modIds = _carOwnDic[_carID];
                _carItemList._garageView._buyNode.SetActive(false);
                _carItemList._garageView._currentCar._carID = _carID;
                _carItemList._garageView.changeMainSceneCar(Singleton<BusinessManager>.Instance._modBiz.getCarModInfoByIds(_carOwnDic[_carID], _carID), _carID);
                _carItemList._garageView._selectCar = _carItemList._garageView._currentCar.cloneSelf();
                _carItemList._garageView._useBtn.gameObject.SetActive(true);
                _carItemList._garageView.setUseState();

            }
            else
            {
                // Not owned: only the selection changes, to the car's base info, while the current
                // car keeps its previous id. The buy node replaces the use button.
                _carItemList._garageView._selectCar = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(_carID);
                _carItemList._garageView.changeMainSceneCar(_carItemList._garageView._selectCar._carModInfo,_carID);
                _carItemList._garageView._useBtn.gameObject.SetActive(false);
                _carItemList._garageView._buyNode.SetActive(true);
            }

            // Passes the offset from v to 0.5; an item at v = 0.7 gives -0.2.
            float _num = 0.5f - v;

            //算出来移动的距离 
            _carItemList.AnimToEnd(_num);
        }

        /// <summary>
        /// 设置购买状态为false
        /// </summary>
        public void setBuyState()
        {
            _valueBg.SetActive(false);
        }

        /// <summary>
        /// 设置选中状态
        /// </summary>
        /// <param name="isShow"></param>
        public void setSelectState(bool isShow)
        {
            _selectObj.SetActive(isShow);
        }

        /// <summary>
        /// 拖动
        /// </summary>
        /// <param name="value"></param>
        public void drag(float value)
        {
            // Accumulates v, then has the list recompute x position, background alpha and uniform
            // XY scale from it, keeping z scale at 1.
            v += value;
            p = rect.localPosition;
            p.x = _carItemList.GetPosition(v);
            rect.localPosition = p;
            _bgColor.a = _carItemList.GetApa(v); //得到x位置对应的透明度
            _bg.color = _bgColor;
            sv = _carItemList.GetScale(v);  //得到x位置对应的等级
            s.x = sv;
            s.y = sv;
            s.z = 1;
            rect.localScale = s;
        }
    }
}
