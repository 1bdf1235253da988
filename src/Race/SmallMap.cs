/*
 * Drives the race minimap. The constructor loads the current map's sprite and scale, places one
 * marker per car, and fits the map to the screen's aspect ratio. Refresh then scrolls the map
 * against the player's movement so the player marker stays fixed, moves the AI markers with their
 * cars, and in knockout races hides the markers of eliminated cars. GetMapLocalPos scales world X
 * and Z by a fixed factor into map X and Y.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class SmallMap
    {
        private RectTransform _carMark;
        private RectTransform _smallMapObj;

        private RectTransform _smallMap;
        private GameObject _car;
        public List<GameObject> _npcObj = new List<GameObject>();

        private float _mapProportion;
        public float _offsetX = -81f;
        public float _offsetZ = 468.5f;

        public Dictionary<CarBase, GameObject> _carAIMarkDic;

        public Vector3 _playerCarInitPositin;
        public List<CarBase> _cars;
        public Transform _playerBase;
        public Vector3 _smallMapInitPos;

        public bool _isFirst;
        private float _updateTimer;

        public SmallMap(RectTransform father, List<CarBase> cars, RectTransform smallMapObj)
        {
            _cars = cars;
            _smallMapObj = smallMapObj;
            MapData mapData = Singleton<DaoManager>.Instance._stageDao._mapDataList[Singleton<BusinessManager>.Instance._raceBiz._mapId];

            _smallMap = _smallMapObj.Find("SmallMap").GetComponent<RectTransform>();
            _smallMap.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/Base/smallMap", mapData._smallMap);
            _smallMap.GetComponent<Image>().SetNativeSize();

            _mapProportion = mapData._mapProportion;
            _offsetX = mapData._offsetVec.x;
            _offsetZ = mapData._offsetVec.y;
            // This fixed scale replaces the one from mapData and is the one GetMapLocalPos uses:
            // 35 world units become 10 map units.
            _mapProportion = 0.2857143f;

            _smallMapInitPos = _smallMap.transform.localPosition;

            // The car start position from map data replaces the localPosition read just before;
            // initMap then shifts it by the player's offset from its waypoint.
            _smallMapInitPos = mapData._carInitPos;
            // Only five AI markers exist, npc0 to npc4, and initMap hands them out in car order,
            // so at most five AI cars can be shown.
            for (int i = 0; i < 5; i++)
            {
                string str = "SmallMap/npc" + i;
                _npcObj.Add(_smallMapObj.Find(str).gameObject);
            }

            initMap();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Map scrolling and AI markers update at most once every 0.05 seconds, while knockout
            // checks run every frame.
            _updateTimer += Time.deltaTime;
            if (_updateTimer > 0.05f)
            {
                _updateTimer = 0;
                smallMapMove();
                AIPosUpdate();
            }

            checkCar();
        }

        /// <summary>
        /// 击飞赛下检查淘汰的车辆
        /// </summary>
        public void checkCar()
        {
            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.KNOCKOUT)
            {
                // A non-null message is compared as an int with each car's _instanceID. The loop
                // stops right after Remove because changing the dictionary invalidates the foreach
                // enumerator.
                object obj = NotificationCenter.getInstance().recvMessage(19);
                if (obj != null)
                {
                    foreach (CarBase car in _carAIMarkDic.Keys)
                    {
                        if (car._instanceID == (int)obj)
                        {
                            _carAIMarkDic[car].SetActive(false);
                            _carAIMarkDic.Remove(car);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 小地图的移动
        /// </summary>
        private void smallMapMove()
        {
            if (_isFirst)
            {
                _isFirst = false;
            }

            // The player's displacement since initMap is mapped and subtracted from the start
            // position, so the map moves opposite to the car; driving 35 units along world Z
            // shifts the map down by 10.
            Vector3 tmp = GetMapLocalPos(_playerBase.position - _playerCarInitPositin);
            _smallMap.transform.localPosition = new Vector3((_smallMapInitPos.x - tmp.x), (_smallMapInitPos.y - tmp.y), 0);
        }

        /// <summary>
        /// AI车辆的坐标更新
        /// </summary>
        private void AIPosUpdate()
        {
            if (_cars != null && _cars.Count > 0)
            {
                GameObject obj;
                for (int i = 0; i < _cars.Count; i++)
                {
                    if (!_cars[i].isPlayer())
                    {
                        // AI markers are children of the map image, so they move with it. Their
                        // positions add _offsetX and _offsetZ to world X and Z before scaling.
                        Vector3 tmp = _cars[i].getStaticPart().Find("body/model/Anim/Base/Effect/Headicon").position;
                        Vector3 ToPos = GetMapLocalPos(new Vector3(tmp.x + _offsetX, tmp.y, tmp.z + _offsetZ));
                        obj = _carAIMarkDic[_cars[i]];
                        obj.transform.localPosition = ToPos;
                    }
                }
            }
        }

        private void initMap()
        {
            int npcStartIndex = 0;
            GameObject markObj;
            _carAIMarkDic = new Dictionary<CarBase, GameObject>();
            if (_cars != null && _cars.Count > 0)
            {
                for (int i = 0; i < _cars.Count; i++)
                {
                    if (_cars[i].isPlayer())
                    {
                        // The player marker is parented to the minimap frame, not the scrolling
                        // map, and sits at its origin, which is why the map itself scrolls.
                        markObj = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/Base/player");
                        markObj.transform.SetParent(_smallMapObj.transform);
                        markObj.transform.localScale = new Vector3(1f, 1f, 1f);
                        markObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                        _playerBase = _cars[i].getStaticPart().Find("body/model/Anim/Base/Effect/Headicon");
                        // The player's offset from its current waypoint is removed from the start
                        // position, so the map begins aligned with where the car actually stands.
                        Vector3 tmp = _playerBase.position - _cars[i].getCurrentWP()._position;
                        _smallMapInitPos -= GetMapLocalPos(tmp);
                        _playerCarInitPositin = _playerBase.position;
                    }
                    else
                    {
                        markObj = _npcObj[npcStartIndex];
                        markObj.SetActive(true);
                        markObj.transform.localPosition = GetMapLocalPos(_cars[i].getStaticPart().Find("body/model/Anim/Base/Effect/Headicon").position);
                        _carAIMarkDic.Add(_cars[i], markObj);
                        npcStartIndex++;
                    }
                }
            }

            setMaterialOffset();
        }

        private void setMaterialOffset()
        {
            float width = Screen.width;
            float height = Screen.height;

            float rate = width / height;

            // The aspect ratio is rounded to two places before matching, so 1920 by 1080 gives
            // 1.78. An Approximately match wins first. Otherwise the first entry in list order
            // whose ratio is at most 0.1 above the screen's is used, and with no match the
            // material and position stay unchanged.
            float rate2 = Convert.ToSingle(Math.Round(rate, 2));

            foreach (ResolutionData data in Singleton<DaoManager>.Instance._deviceDao._resolutionList)
            {
                if (Mathf.Approximately(rate2, data._aspectRatio))
                {
                    _smallMap.GetComponent<Image>().material.SetFloat("_OffsetX", data._offsetX);
                    _smallMap.GetComponent<Image>().material.SetFloat("_OffsetY", data._offsetY);
                    _smallMapObj.localPosition = new Vector3(data._smallMapOffsetX, data._smallMapOffsetY, 0);
                    return;
                }
            }

            foreach (ResolutionData data in Singleton<DaoManager>.Instance._deviceDao._resolutionList)
            {
                if (data._aspectRatio <= rate2 + 0.1)
                {
                    _smallMap.GetComponent<Image>().material.SetFloat("_OffsetX", data._offsetX);
                    _smallMap.GetComponent<Image>().material.SetFloat("_OffsetY", data._offsetY);
                    _smallMapObj.localPosition = new Vector3(data._smallMapOffsetX, data._smallMapOffsetY, 0);
                    return;
                }
            }
        }

        private Vector3 GetMapLocalPos(Vector3 worldPos)
        {
            // World Z becomes map Y and world X becomes map X, both scaled by _mapProportion;
            // world Y is dropped.
            float x = worldPos.z * _mapProportion;
            float y = worldPos.x * _mapProportion;
            return new Vector3(y, x, 0);
        }
    }
}
