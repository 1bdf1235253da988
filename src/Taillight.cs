/*
 * Controls the car's two existing tail light objects, Carlight_L and Carlight_R. Both are hidden
 * at construction and registered in _gameObject. playParticle records the requested state before
 * handing it to the base class.
 */
using Race;
using UnityEngine;

public class Taillight : ArtBase
{
    private bool _isPlay;
    private Transform _cameraTrans;
    private Transform _car;
    private float distance;

    public Taillight(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        _car = car;
        // The camera transform is captured only if a main camera exists at construction.
        if (Camera.main != null)
        {
            this._cameraTrans = Camera.main.transform;
        }
        GameObject taillight = car.FindChild("body/model/Anim/Base/Effect/Carlight_L").gameObject;
        taillight.SetActive(false);
        _gameObject.Add(taillight);
        taillight = car.FindChild("body/model/Anim/Base/Effect/Carlight_R").gameObject;
        taillight.SetActive(false);
        _gameObject.Add(taillight);
    }

    public override void loop(float dt)
    {
        base.loop(dt);
    }

    public override bool playParticle(bool isPlay, ArtPlayMode playMode)
    {
        this._isPlay = isPlay;
        return base.playParticle(isPlay, playMode);
    }
}
