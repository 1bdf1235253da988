/*
 * Plain record of one track's settings: ids, asset, waypoint and minimap names, skybox, and start
 * placement for cars.
 */
using System.Xml.Serialization;
using UnityEngine;
namespace Race
{
    public class MapData
    {
        public byte _mapID;
        public string _mapName;
        public string _prefabName;
        public string _wayPointPath;
        public string _sceneEvent;
        public string _smallMap;
        /// <summary>
        /// 天空盒
        /// </summary>
        public string _skybox { get; set; }
        public string _carPos;
        public Vector3 _carInitPos;
        /// <summary>
        /// 预留初始化位置
        /// </summary>
        public string _offset;
        public Vector2 _offsetVec;

        public float _mapProportion;

        /// <summary>
        /// _advancePic and _state start as empty strings rather than null, so reading them before
        /// assignment yields an empty value.
        /// </summary>
        public string _advancePic = string.Empty;

        public string _state = string.Empty;
    }
}
