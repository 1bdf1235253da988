/*
 * Creates one hidden pooled prompt mark under the car's HuDun anchor, the same anchor
 * TeslaLighting uses, and leaves all playback to the base class.
 */
using UnityEngine;
using Race;

public class TipArrow : ArtBase
{
    private Transform[] _posArray = new Transform[1];
    public TipArrow(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        for (int i = 0; i < 1; i++)
		{
            _posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/HuDun", i+1));
            GameObject go = PrefabPool.Instance.getObject("Effect/Prompt_Mark");
            go.SetActive(false);
            go.transform.parent = _posArray[i];

            restTransform(go.transform);

            _gameObject.Add(go);
		}
    }
}
