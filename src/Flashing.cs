/*
 * Same setup as the other single-prefab hit effects with its own pooled prefab: hidden, placed
 * under a car anchor, then reparented to the art root.
 */
using UnityEngine;
using DG.Tweening;
using Race;

public class Flashing : Race.ArtBase
{
    private Transform[] _posArray = new Transform[1];
    public Flashing(Transform car, Race.CarArtManager artManager) : base(car, artManager)
    {
        for(int i = 0; i < 1; i ++)
        {
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/HuDun", i + 1));
            GameObject go = PrefabPool.Instance.getObject("Effect/Gethit_Lightning");
            go.SetActive(false);
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            _gameObject.Add(go);
            go.transform.parent = artManager._artRoot;
        }
    }
}
