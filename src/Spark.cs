/*
 * Creates one pooled spark particle system under the art root and adds it to _particle for the
 * base class to drive. The player or NPC prefab is chosen by whether the car is the player's. The
 * Spark1 and Spark2 anchors are exposed as _leftPoint and _rightPoint for other code to read.
 */
using UnityEngine;

public class Spark : Race.ArtBase
{
    public GameObject _leftPoint
    {
        get;
        private set;
    }
    public GameObject _rightPoint
    {
        get;
        private set;
    }

    float cd;
    public Spark(Transform car, Race.CarArtManager artManager)
        : base(car, artManager)
    {

        GameObject go = null;
        if (_artManager._car.isPlayer())
        {
            go = Race.PrefabPool.Instance.getObject("Effect/Effect_Car_Mocha");
        }
        else
        {
            go = Race.PrefabPool.Instance.getObject("Effect/Effect_Car_MochaNPC");
        }
        // The transform is reset while the object is still unparented, then moved under the art
        // root.
        restTransform(go.transform);
        go.SetActive(false);
        go.transform.parent = artManager._artRoot;
        _particle.Add(go.GetComponent<ParticleSystem>());
        _leftPoint = car.FindChild("body/model/Anim/Base/Effect/Spark1").gameObject;
        _rightPoint = car.FindChild("body/model/Anim/Base/Effect/Spark2").gameObject;
    }

    public override void loop(float dt)
    {
        base.loop(dt);
    }
    public override bool playParticleNormal(bool isPlay)
    {
        return base.playParticleNormal(isPlay);
    }
}
