/*
 * Drives blue-fire tire trails on a car's wheel-effect mounts. The constructor creates two trail
 * objects and records the mounts. The play methods move the trails onto the mounts before base
 * particle playback, stopCurrentEffect moves them under the art root, and checkRecycle deactivates
 * trails whose isAlive is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Race
{
    public class BlueFire : ArtBase
    {
        private Transform _wheelEffectTrans;
        private Transform _partsTrans;
        private Transform _artRootTrans;
        private RoadType _roadType;
        private int _playCount;
        /// <summary>
        /// Mount i pairs with _gameObject[i] in startCurrentEffect, so no more than four trails may
        /// be mounted.
        /// </summary>
        private Transform[] _posArray = new Transform[4];
        private List<IImprovedTrail> _improvedTrail = new List<IImprovedTrail>();
        protected List<GameObject> _objList = new List<GameObject>();
        /// <summary>
        /// This starts as its own empty list, so the first setRoad call always swaps in _objList.
        /// </summary>
        protected List<GameObject> _tire_mask = new List<GameObject>();
        protected List<GameObject> _destroypool = new List<GameObject>();

        public BlueFire(Transform car, CarArtManager artManager) : base(car, artManager)
        {
            _artRootTrans = _artManager._artRoot;
            for (int i = 0; i < 4; i++)
            {
                _posArray[i] = car.FindChild(string.Format("body/model/Anim/Parts/WheelEffect/{0}", i + 1));
            }
            _objList = createTireMask("Effect/Effect_Car_TaiHen_BlueFire", 2);
            for (int j = 0; j < _objList.Count; j++)
            {
                _gameObject.Add(_objList[j]);
            }
            // The path lookups put all four mounts under one WheelEffect node. Mount 1's parent is
            // therefore that whole group, and its parent is the node that attach(true) puts the
            // group back under.
            _wheelEffectTrans = _posArray[0].parent;
            _partsTrans = _wheelEffectTrans.parent;
        }
        
        /// <summary>
        /// Copy i is parented to mount i, so num must not exceed 4. Each copy starts inactive with
        /// its trail registered, and a null name yields an empty list.
        /// </summary>
        private List<GameObject> createTireMask(string prefabName, int num)
        {
            List<GameObject> temp = new List<GameObject>();
            if (prefabName == null)
            {
                return new List<GameObject>();
            }
            else
            {
                for (int i = 0; i < num; i++)
                {
                    GameObject go = UnityEngine.Object.Instantiate(Resources.Load(prefabName)) as GameObject;
                    go.transform.parent = _posArray[i];
                    restTransform(go.transform);
                    _improvedTrail.Add(go.GetComponent<IImprovedTrail>());
                    temp.Add(go);
                    go.SetActive(false);
                }
            }
            return temp;
        }

        /// <summary>
        /// Acts only when _tire_mask is not already _objList. It then stops the trails, turns base
        /// particles off and rebuilds _gameObject from _objList; while _objList stays the same
        /// list, later calls do nothing.
        /// </summary>
        private void setRoad(RoadType type)
        {
            List<GameObject> list = _objList;
            if (_tire_mask != list)
            {
                if (_tire_mask != null)
                {
                    stopCurrentEffect();
                    base.playParticle(false, ArtPlayMode.Normal);
                }
                _tire_mask = list;
                _gameObject.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    _gameObject.Add(list[i]);
                }
            }
        }

        public override void attach(bool isAttach)
        {
            if (isAttach)
            {
                _wheelEffectTrans.parent = _partsTrans;
                restTransform(_wheelEffectTrans);
            }
            else
            {
                _wheelEffectTrans.parent = _artRootTrans;
            }
        }

        /// <summary>
        /// Reference-counted: true, true, false leaves the count at 1 and keeps playing, and a
        /// second false reaches 0 and stops. The count is not clamped, so after an extra false a
        /// later true only brings it back to 0 and the trails stay stopped.
        /// </summary>
        public override bool playParticleNormal(bool isPlay)
        {
            _playCount += ((!isPlay) ? -1 : 1);
            bool result;
            if (_playCount <= 0)
            {
                stopCurrentEffect();
                result = false;
                return result;
            }
            setRoad(_artManager.getRoadType());
            startCurrentEffect();
            result = base.playParticle(_playCount > 0, ArtPlayMode.Normal);
            return result;
        }

        /// <summary>
        /// Ignores _playCount and leaves it unchanged.
        /// </summary>
        public override bool playParticleImmediately(bool isPlay)
        {
            if (!isPlay)
            {
                stopCurrentEffect();
            }
            else
            {
                setRoad(_artManager.getRoadType());
                startCurrentEffect();
                base.playParticleImmediately(isPlay);
            }
            return true;
        }

        protected void startCurrentEffect()
        {
            for(int i = 0; i < _gameObject.Count; i++)
            {
                _gameObject[i].transform.parent = _posArray[i];
                restTransform(_gameObject[i].transform);
            }
        }

        protected void stopCurrentEffect()
        {
            for(int i = 0; i < _gameObject.Count; i++)
            {
                _gameObject[i].transform.parent = _artRootTrans;
            }
        }

        /// <summary>
        /// Walks _destroypool backwards so RemoveAt does not skip entries. Inactive entries lose
        /// their trail registration and are destroyed.
        /// </summary>
        public override void checkRecycle()
        {
            for (int i = _destroypool.Count - 1; i >= 0; i--)
            {
                if (!_destroypool[i].activeInHierarchy)
                {
                    IImprovedTrail trail = _destroypool[i].GetComponent<IImprovedTrail>();
                    if (_improvedTrail.Contains(trail))
                    {
                        _improvedTrail.Remove(trail);
                    }
                    UnityEngine.Object.Destroy(_destroypool[i]);
                    _destroypool.RemoveAt(i);
                }
            }
            for (int j = 0; j < _improvedTrail.Count; j++)
            {
                IImprovedTrail trail2 = _improvedTrail[j];
                if (!trail2.isAlive())
                {
                    trail2.getObj().SetActive(false);
                }
            }
        }

        public override void loop(float dt)
        {
            base.loop(dt);
        }
    }
}
