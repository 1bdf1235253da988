/*
 * Two light trails at the car's TuoWeiLight1 and TuoWeiLight2 anchors, reference-counted so
 * overlapping play requests keep them on until every request is stopped. While playing, each
 * object sits under its anchor. On stop it moves to the art root and its trail component is handed
 * the anchor, and checkRecycle hides a trail once it is no longer alive and no play is pending.
 */
using UnityEngine;
using Race;
using DG.Tweening;
using System.Collections.Generic;

public class LightTrail : Race.ArtBase
{
    /// <summary>
    /// Net count of play minus stop calls; the trails play while it is above zero.
    /// </summary>
    private int _playCount;
    private bool _isDrift;
	private Transform[] _posArray = new Transform[2];
    private List<Race.IImprovedTrail> _improvedTrail = new List<Race.IImprovedTrail>();
    public LightTrail(Transform car, Race.CarArtManager artManager):base(car, artManager)
    {
        // Assigned before init, because init reads _artManager._artRoot.
        _artManager = artManager;
        init(car, "Effect/Effect_Car_LightTrail");
    }
    
    private void init(Transform car, string prefabName)
    {
        if(prefabName == null)
        {
            return;
        }

        for (int i = 0; i < 2; i++)
        {
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/TuoWeiLight{0}", i + 1));
            GameObject go = PrefabPool.Instance.getObject(prefabName);
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            _improvedTrail.Add(go.GetComponent<Race.IImprovedTrail>());
            go.SetActive(false);
            _gameObject.Add(go);
            go.transform.parent = _artManager._artRoot;
        }
    }

    public override bool playParticle(bool isPlay, Race.ArtPlayMode playMode)
    {
		// Example: play, play, stop leaves the count at 1, so the trails keep playing; one more
		// stop brings it to 0 and they stop.
		_playCount += isPlay ? 1 : -1;
        isPlay = whetherPlay();
        return playparticle(isPlay, playMode);
    }

    private bool playparticle(bool isPlay, Race.ArtPlayMode playMode)
    {
        for (int i = 0; i < _gameObject.Count; i++)
        {
            if (isPlay)
            {
                Race.IImprovedTrail improvedTrail = _improvedTrail[i];
                _improvedTrail[i].setParent(null);
                _gameObject[i].transform.parent = _posArray[i];
                restTransform(_gameObject[i].transform);
            }
            else
            {
                _gameObject[i].transform.parent = _artManager._artRoot;
                Race.IImprovedTrail improvedTrail = _improvedTrail[i];
                _improvedTrail[i].setParent(_posArray[i].transform);
            }
        }

        // Stopping returns here without calling the base method; the objects stay active until
        // checkRecycle hides them.
        if (!isPlay)
        {
            return true;
        }
        return base.playParticle(isPlay, playMode);
    }

    public override void checkRecycle()
    {
        for (int i = 0; i < _improvedTrail.Count; i++)
        {
            Race.IImprovedTrail improvedTrail = _improvedTrail[i];
            // Hides only trails that report not alive while no play is pending.
            if (!_improvedTrail[i].isAlive()&&!whetherPlay())
            {
                _gameObject[i].SetActive(false);
                _improvedTrail[i].setParent(_artManager._artRoot);
            }
        }
    }

    public bool whetherPlay()
    {
        bool isPlay = false;
        if (_playCount > 0)
        {
            isPlay = true;
        }
        return isPlay;
    }

	public override void loop(float dt)
	{
        base.loop(dt);
	}
}
