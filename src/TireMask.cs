/*
 * Lays tire marks. Two sets are built, normal (player or NPC prefab) and ice, and each holds two
 * trail objects on wheel anchors 1 and 2. Each play picks the set for the car's state, places its
 * objects on the wheels and lets the base class play them. A stop moves them under the art root,
 * so marks already drawn stay where they are. Play and stop calls are counted, and checkRecycle
 * hides trails that are no longer alive.
 */
using System.Collections.Generic;
using Race;
using UnityEngine;
using Assets.Scripts.Game.Battle._W_Status.StatusPools;

public class TireMask : ArtBase
{

    private Transform _wheelEffectTrans;
    private Transform _partsTrans;
    private Transform _artRootTrans;
    private RoadType _roadType;
    private Transform[] _posArray = new Transform[4];
    private List<IImprovedTrail> _improvedTrail = new List<IImprovedTrail>();
    protected List<GameObject> _tireMask_normal = new List<GameObject>();
    protected List<GameObject> _tireMaskIceRoad = new List<GameObject>();
    /// <summary>
    /// This starts as an empty list rather than null, so the first setRoad treats it as a real set
    /// and stops it before switching.
    /// </summary>
    protected List<GameObject> _tire_mask = new List<GameObject>();
    protected List<GameObject> _destroypool = new List<GameObject>();
    private int _playCount = 0;
    public TireMask(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        _artRootTrans = _artManager._artRoot;
        for (int i = 0; i < 4; i++)
		{
            // Four anchors are found, but createTireMask only uses as many as its count argument
            // asks for, here the first two.
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Parts/WheelEffect/{0}", i+1));
		}

        if (_artManager._car.isPlayer())
        {
            _tireMask_normal = createTireMask("Effect/Effect_Car_TaiHen", 2);
        }
        else
        {
            _tireMask_normal = createTireMask("Effect/Effect_Car_TaiHen_NPC", 2);
        }

        _tireMaskIceRoad = createTireMask("Effect/Effect_Car_IceRoadTaiHen", 2);

        for (int i = 0; i < _tireMask_normal.Count; i++)
        {
            _gameObject.Add(_tireMask_normal[i]);
        }
        // WheelEffect, the anchors' shared parent, and its parent Parts are kept so that attach
        // can detach and restore the whole wheel group.
        _wheelEffectTrans = this._posArray[0].parent;
        _partsTrans = _wheelEffectTrans.parent;
    }

    private List<GameObject> createTireMask(string prefabName, int num)
    {
        List<GameObject> result = new List<GameObject>();
        if (prefabName == null)
        {
            return new List<GameObject>();
        }
        for (int i = 0; i < num; i++)
        {
            GameObject go = PrefabPool.Instance.getObject(prefabName);
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            // Trails from both sets go into _improvedTrail, four in all, so checkRecycle also
            // covers the set not in use.
            _improvedTrail.Add(go.GetComponent<IImprovedTrail>());
            result.Add(go);
            go.SetActive(false);
        }
        return result;
    }

    private void setRoad(RoadType type)
    {
        List<GameObject> taiHen = getTireMask(type);
        if (taiHen != this._tire_mask)
        {
            if (this._tire_mask != null)
            {
                stopCurrentEffect();
                // Only the base normal stop is called, not this class's playParticle, so
                // _playCount is unaffected.
                base.playParticle(false, ArtPlayMode.Normal);
            }
            this._tire_mask = taiHen;
            this._gameObject.Clear();
            for (int i = 0; i < taiHen.Count; i++)
            {
                _gameObject.Add(taiHen[i]);
            }
        }
    }

    private List<GameObject> getTireMask(RoadType type)
    {
        List<GameObject> result = null;
        switch (type)
        {
            case RoadType.Water:
                result = _tireMask_normal;
                break;
            default:
                result = _tireMask_normal;
                break;
        }
        // The buff check overrides the road type: while the car has it, the ice set is used on
        // every road.
        if (_artManager._car.hasBuff(BuffBase.GetMask(18)))
        {
            result = _tireMaskIceRoad;
        }
        return result;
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
            // Detaching leaves the wheel group at its current world pose under the art root.
            // attach later restores it under Parts and resets it.
            _wheelEffectTrans.parent = _artRootTrans;
        }
    }

    public override bool playParticle(bool isPlay, ArtPlayMode playMode)
    {
        _playCount += isPlay ? 1 : -1;
        bool flag = false;
        // Example: play, stop, stop gives 1, 0, -1, so the next play only reaches 0 and stays
        // stopped. A stop here never calls the base class.
        if (_playCount <= 0)
        {
            stopCurrentEffect();
            return false;
        }
        else
        {
            setRoad(_artManager.getRoadType());
            startCurrentEffect();
            return base.playParticle(_playCount > 0, playMode);
        }
    }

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
        // This reports true in both cases, and a stop only detaches the marks.
        return true;
    }

    protected void startCurrentEffect()
    {
        for (int i = 0; i < _gameObject.Count; i++)
        {
            // Index i pairs each current object with wheel anchor i, so only as many wheels as the
            // set has objects get marks.
            _gameObject[i].transform.parent = _posArray[i];
            restTransform(_gameObject[i].transform);
        }
    }

    protected void stopCurrentEffect()
    {
        for (int i = 0; i < _gameObject.Count; i++)
        {
            // The parent setter keeps world pose, so the marks stop following the car and stay
            // where they are.
            _gameObject[i].transform.parent = _artRootTrans;
        }
    }
    public override void checkRecycle()
    {

        // Walking backwards lets RemoveAt run without skipping the next entry.
        for (int i = _destroypool.Count - 1; i >= 0; i--)
        {
            if (!_destroypool[i].activeInHierarchy)
            {
                IImprovedTrail IIT = _destroypool[i].GetComponent<IImprovedTrail>();
                if (_improvedTrail.Contains(IIT))
                {
                    _improvedTrail.Remove(IIT);
                }
                GameObject.Destroy(_destroypool[i]);
                _destroypool.RemoveAt(i);
            }
        }

        for (int i = 0; i < _improvedTrail.Count; i++)
        {
            IImprovedTrail taiHen = _improvedTrail[i];
            if (taiHen.isAlive() == false)
            {
                taiHen.getObj().SetActive(false);
            }
        }
    }


    public override void loop(float dt)
    {
        // This only records the road type; the set itself changes in setRoad on play.
        if (_roadType != _artManager.getRoadType())
        {
            _roadType = _artManager.getRoadType();
        }
        base.loop(dt);
    }

}
