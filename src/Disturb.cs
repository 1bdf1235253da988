/*
 * Hit effect built from one pooled prefab that is placed at an anchor on the car, then moved under
 * the manager's art root and hidden until played; each tick it turns its up axis to match the
 * car's.
 */
using UnityEngine;
using DG.Tweening;
using Race;

public class Disturb : Race.ArtBase
{
    private Transform[] _posArray = new Transform[1];
    private Transform _car;
    public Disturb(Transform car, Race.CarArtManager artManager) : base(car, artManager)
    {
        _car = car;
        for (int i = 0; i < 1; i++)
        {
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/HuDun", i + 1));
            GameObject go = PrefabPool.Instance.getObject("Effect/WeiXingGanRao_ShouJi");
            go.SetActive(false);
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            _gameObject.Add(go);
            // Reparenting keeps the world pose set under the anchor, so the effect stays where it
            // was placed instead of following the car.
            go.transform.parent = artManager._artRoot;
        }
    }
    public override void loop(float dt)
    {
        base.loop(dt);
        // Only orientation is refreshed; the object added in the constructor is the one at index
        // 0.
        _gameObject[0].transform.up = _car.up;
    }
}
