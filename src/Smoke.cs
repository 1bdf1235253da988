/*
 * Drives tire smoke that depends on the road. Three sets of two particle systems (normal, sand and
 * water) are created up front. Each play picks the set for the current road type before delegating
 * to the base class. Switching sets stops the old set immediately and replaces the contents of
 * _particle. Play and stop calls are counted, so the smoke keeps running until every play has been
 * matched by a stop.
 */
using UnityEngine;
using System.Collections.Generic;
using Race;
using Assets.Scripts.PureMVC.Patterns;
using Assets.Scripts.Game.Battle._W_Status.StatusPools;

public class Smoke:ArtBase {

    private Transform _artRootTrans;
    private RoadType _roadType;
    private int _playCount = 0;
    protected List<ParticleSystem> _smoke_normal = new List<ParticleSystem>();
    protected List<ParticleSystem> _smoke_sand = new List<ParticleSystem>();
    protected List<ParticleSystem> _smoke_water = new List<ParticleSystem>();
    /// <summary>
    /// This is the set loaded into _particle. It starts null, so the first play always switches,
    /// even though _particle already holds the normal set.
    /// </summary>
    protected List<ParticleSystem> _smoke;
    private List<Transform> _posList = new List<Transform>();

    public Smoke(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        _artManager = artManager;
        init(car, "Effect/Smoke", this._smoke_normal, "body/model/Anim/Base/Effect/Smoke{0}");
        init(car, "Effect/Smoke_Sand", this._smoke_sand, "body/model/Anim/Base/Effect/Smoke{0}");
        init(car, "Effect/Water_Smoke", this._smoke_water, "body/model/Anim/Base/Effect/Water{0}");
        for (int i = 0; i < _smoke_normal.Count; i++)
        {
            _particle.Add(_smoke_normal[i]);
        }
    }

    private void init(Transform car, string prefabName, List<ParticleSystem> smoke, string path)
    {
        Transform[] pAr = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            pAr[i] = car.FindChild(string.Format(path, i + 1));

            GameObject go = PrefabPool.Instance.getObject(prefabName);
            // Parenting and resetting first puts the effect on its anchor. Moving it to the art
            // root afterwards keeps that world pose, but the effect no longer follows the anchor.
            go.transform.parent = pAr[i];
            restTransform(go.transform);
            smoke.Add(go.GetComponent<ParticleSystem>());
            go.SetActive(false);
            // The normal and sand sets both use the Smoke anchors, so _posList ends with six
            // entries and lists each of those anchors twice.
            _posList.Add(pAr[i]);
            go.transform.parent = _artManager._artRoot;
        }
    }

    private bool setRoad(RoadType type)
    {
        List<ParticleSystem> smoke = getParticle(type);
        if (smoke != this._smoke)
        {
            if (this._smoke != null)
            {
                // This calls this class's own override, which with false only calls the base
                // immediate stop.
                playParticleImmediately(false);
                _smoke = null;
            }
            _smoke = smoke;
            _particle.Clear();
            for (int i = 0; i < _smoke.Count; i++)
            {
                _particle.Add(_smoke[i]);
            }
            return true;
        }
        return false;
    }

    protected List<ParticleSystem> getParticle(RoadType type)
    {
        List<ParticleSystem> result = null;
        switch (type)
        {
            case RoadType.Normal:
                result = _smoke_normal;
                break;
            case RoadType.Sand:
                result = _smoke_sand;
                break;
            case RoadType.Water:
                result = _smoke_water;
                break;
            case RoadType.Board:
                result = _smoke_normal;
                break;
            case RoadType.Brick:
                result = _smoke_normal;
                break;
            case RoadType.Grass:
                result = _smoke_normal;
                break;
            // Road types not listed here return null.
            case RoadType.SandNoEffect:
                result = _smoke_sand;
                break;
        }
        return result;
    }

    public override bool playParticle(bool isPlay, ArtPlayMode playMode)
    {
        bool flag = false;
        _playCount += isPlay ? 1:-1;
        // isPlay only moves the count; the count alone decides. Example: a stop at count 0 drops
        // it to -1, and the next play only brings it back to 0, so the smoke stays off.
        if (_playCount <= 0)
        {
            flag = base.playParticle(false, playMode);
        }
        else
        {
            setRoad(_artManager.getRoadType());
            flag = base.playParticle(true, playMode);
        }
        return flag;
    }

    public override bool playParticleImmediately(bool isPlay)
    {
        // The road set is chosen only on play, and _playCount is left untouched.
        if (isPlay) setRoad(_artManager.getRoadType());
        return base.playParticleImmediately(isPlay);
    }

    public override void loop(float dt)
    {
        base.loop(dt);
    }

    public override void attach(bool isAttach)
    {
        // This toggles the anchors only. init moved the smoke objects under the art root, so they
        // are not under these anchors.
        for (int i = 0; i < _posList.Count; ++i)
        {
            if (isAttach)
            {
                _posList[i].gameObject.SetActive(true);
            }
            else
            {
                _posList[i].gameObject.SetActive(false);
            }
        }
    }
    
}
