/*
 * Creates four hidden sand trail effects, one per wheel anchor. Each play call places them on the
 * wheels and lets the base class play them. A stop moves them under the art root, keeping their
 * world pose so drawn trails stay put, and returns true without calling the base class. Calls are
 * not counted.
 */
using Race;
using UnityEngine;
using Assets.Scripts.Game.Battle._W_Status.StatusPools;


public class TireMaskSand : ArtBase
{
    private Transform _artRootTrans;
    private Transform[] _posArray = new Transform[4];
    public TireMaskSand(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        _artRootTrans = _artManager._artRoot;

        for (int i = 0; i < 4; i++)
        {
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Parts/WheelEffect/{0}", i+1));

            GameObject go = PrefabPool.Instance.getObject("Effect/chehen_Sand");
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            _gameObject.Add(go);
            go.SetActive(false);
        }
    }

    public override bool playParticle(bool isPlay, ArtPlayMode playMode)
    {
        for (int i = 0; i < _gameObject.Count; i++)
        {
            if (isPlay )
            {
                _gameObject[i].transform.parent = _posArray[i];
                restTransform(_gameObject[i].transform);
            }
            else
            {
                _gameObject[i].transform.parent = _artRootTrans;
            }
        }
        if (!isPlay) { return true; }
        return base.playParticle(isPlay, playMode);
    }
}
