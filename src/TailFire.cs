/*
 * Drives two tail-fire trails under TailFire1 and TailFire2, which stay active from creation. Play
 * and stop requests are counted, and the count alone picks the branch. While it is positive, each
 * trail object is placed on its anchor; otherwise it is moved to the art root. checkRecycle hides
 * a trail that reports itself not alive once no play is outstanding.
 */
using System.Collections.Generic;
using Race;
using UnityEngine;

public class TailFire : Race.ArtBase
{
    private int _playCount = 0;
    private Transform[] _posArray = new Transform[2];
    /// <summary>
    /// Index i here matches _gameObject[i] and _posArray[i], and both playparticle and checkRecycle
    /// rely on that pairing.
    /// </summary>
    private List<IImprovedTrail> _improvedTrail = new List<IImprovedTrail>();

    public TailFire(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        init(car, "Effect/Effect_Car_TailFire");
    }

    private void init(Transform car, string prefabName)
    {
        if (prefabName == null)
        {
            return;
        }

        for (int i = 0; i < 2; i++)
        {
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/TailFire{0}", i + 1));
            GameObject go = PrefabPool.Instance.getObject(prefabName);
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            _improvedTrail.Add(go.GetComponent<IImprovedTrail>());
            go.SetActive(true);
            _gameObject.Add(go);
        }
    }


    private bool _isDrift = false;
    public override bool playParticle(bool isPlay, ArtPlayMode playMode)
    {
        _playCount += isPlay ? 1 : -1;
        // Example: play, play, stop leaves a count of 1, so the stop becomes a play and the trails
        // stay on their anchors.
        isPlay = whetherPlay();
        return playparticle(isPlay, playMode);
    }
    bool playparticle(bool isPlay, ArtPlayMode playMode)
    {
        for (int i = 0; i < _gameObject.Count; i++)
        {
            if (isPlay)
            {
                IImprovedTrail IIT = _improvedTrail[i];
                // On play, the trail component is given the art root while its object goes back
                // onto the anchor. On stop, the two parents are swapped.
                _improvedTrail[i].setParent(_artManager._artRoot);
                _gameObject[i].transform.parent = _posArray[i];
                restTransform(_gameObject[i].transform);
            }
            else
            {
                _gameObject[i].transform.parent = _artManager._artRoot;
                IImprovedTrail IIT = _improvedTrail[i];
                _improvedTrail[i].setParent(_posArray[i].transform);
            }
            
        }
        if (!isPlay)
        {
            // Stops skip the base call and report true.
            return true;
        }
        return base.playParticle(isPlay, playMode);
    }

    public override void checkRecycle()
    {
        for (int i = 0; i < _improvedTrail.Count; i++)
        {
            IImprovedTrail iIT = _improvedTrail[i];

            if (_improvedTrail[i].isAlive() == false && whetherPlay() == false)
            {
                _gameObject[i].SetActive(false);
                _improvedTrail[i].setParent(_artManager._artRoot);
            }
        }
    }
    public bool whetherPlay()
    {
        bool isplay = false;
        if (_playCount > 0)
        {
            isplay = true;
        }
        return isplay;
    }

    public override void loop(float dt)
    {
        base.loop(dt);
    }
}
