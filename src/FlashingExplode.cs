/*
 * Placed like the other anchor-based effects, but it registers the prefab's ParticleSystem in
 * _particle instead of adding the object to _gameObject.
 */
using UnityEngine;
using DG.Tweening;
using Race;

public class FlashingExplode : Race.ArtBase
{
    private Transform[] _posArray = new Transform[1];
    public FlashingExplode(Transform car, Race.CarArtManager artManager) : base(car, artManager)
    {
        for(int i = 0; i < 1; i ++)
        {
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/HuDun", i + 1));
            GameObject go = PrefabPool.Instance.getObject("Effect/ShanDianQiu_Explosion");
            go.SetActive(false);
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            _particle.Add(go.GetComponent<ParticleSystem>());
            go.transform.parent = artManager._artRoot;
        }
    }
}
