/*
 * Attaches one pooled wind-line effect to the main camera, 2 units below and 8.5 units ahead in
 * the camera's local space, so it follows the view rather than the car. If no main camera exists
 * at construction, the effect is left unparented. In that case every play entry point retries the
 * attachment before delegating to the base class. Only playParticle counts requests: a stop there
 * is dropped until the count returns to zero.
 */
using UnityEngine;
using Race;

public class NosWindLineByCam : ArtBase
{
    private Transform[] _posArray = new Transform[1];
    private int _playCount = 0;

	public NosWindLineByCam(Transform car, CarArtManager artManager) : base(car, artManager){
	    for (int i = 0; i < 1; i++)
        {
            GameObject go = PrefabPool.Instance.getObject("Effect/Effect_Car_FengXian");
            go.SetActive(false);
            if (Camera.main != null)
            {
                _posArray[i] = Camera.main.gameObject.transform;
                go.transform.parent = _posArray[i];
            }
            // The localPosition set on the next line replaces whatever position restTransform
            // leaves.
            restTransform(go.transform);
            go.transform.localPosition = new Vector3(0, -2, 8.5f);
            _gameObject.Add(go);
        }
	    
	}

    public override bool playParticle(bool isPlay, ArtPlayMode playMode)
    {
        // Counting happens before the camera check, so a stop dropped here never reattaches.
        // Example: play, play, stop gives 1 and returns false; a second stop gives 0 and reaches
        // the base call.
        _playCount += isPlay ? 1 : -1;
        if (isPlay == false && _playCount != 0)
        {
            return false;
        }

        // _posArray[0] serves as the attached flag. Once set, this class never clears it.
        if (_posArray[0] == null)
        {
            if (Camera.main != null)
            {
                for (int i = 0; i < 1; i++)
                {
                    _posArray[i] = Camera.main.gameObject.transform;
                    _gameObject[i].transform.parent = _posArray[i];
                    restTransform(_gameObject[i].transform);
                    _gameObject[i].transform.localPosition = new Vector3(0, -2, 8.5f);
                }
            }
        }
        return base.playParticle(isPlay, playMode);
    }

    public override bool playParticleImmediately(bool isPlay)
    {
        // This is the same lazy camera attachment as in playParticle, but it leaves _playCount
        // untouched. playParticleNormal below repeats it.
        if (this._posArray[0] == null)
        {
            if (Camera.main != null)
            {
                for (int i = 0; i < 1; i++)
                {
                    _posArray[i] = Camera.main.gameObject.transform;
                    _gameObject[i].transform.parent = _posArray[i];
                    restTransform(_gameObject[i].transform);
                    _gameObject[i].transform.localPosition = new Vector3(0, -2, 8.5f);
                }
            }
        }
        return base.playParticleImmediately(isPlay);
    }

    public override bool playParticleNormal(bool isPlay)
    {
        if (this._posArray[0] == null)
        {
            if (Camera.main != null)
            {
                for (int i = 0; i < 1; i++)
                {
                    _posArray[i] = Camera.main.gameObject.transform;
                    _gameObject[i].transform.parent = _posArray[i];
                    restTransform(_gameObject[i].transform);
                    _gameObject[i].transform.localPosition = new Vector3(0, -2, 8.5f);
                }
            }
        }
        return base.playParticleNormal(isPlay);
    }
}
