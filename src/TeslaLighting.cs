/*
 * Creates one hidden pooled lightning effect under the car's HuDun anchor and registers it in
 * _gameObject, leaving all playback to the base class.
 */
using UnityEngine;
using Race;

public class TeslaLighting : ArtBase
{
    private Transform[] _posArray = new Transform[1];
    public TeslaLighting(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        for (int i = 0; i < 1; i++)
		{
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/HuDun", i+1));
            GameObject go = PrefabPool.Instance.getObject("Effect/DianCiJuZhen_linghtning");
            go.SetActive(false);
            go.transform.parent = _posArray[i];

            restTransform(go.transform);
            _gameObject.Add(go);
		}
    }
}
