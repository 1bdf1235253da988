/*
 * Sets up one pooled hit prefab, hidden, placed through an anchor on the car and then moved under
 * the manager's art root so it does not follow the car afterwards.
 */
using UnityEngine;
using DG.Tweening;
using Race;

public class Explode : Race.ArtBase
{
    private Transform[] _posArray = new Transform[1];
    public Explode(Transform car, Race.CarArtManager artManager) : base(car, artManager)
    {
        for(int i = 0; i < 1; i ++)
        {
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/HuDun", i + 1));
            GameObject go = PrefabPool.Instance.getObject("Effect/Gethit_Fire");
            go.SetActive(false);
            go.transform.parent = _posArray[i];
            restTransform(go.transform);
            _gameObject.Add(go);
            go.transform.parent = artManager._artRoot;
        }
    }
}
