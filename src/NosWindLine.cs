/*
 * Shows one pooled wind-line effect under the car's WindLine anchor and counts play and stop
 * requests, so a stop takes effect only once every play has been matched. That final stop is not
 * passed on at once. It arms a half-second timer that loop counts down before calling the base
 * normal stop, and a new play clears the timer. playParticleImmediately skips the count and resets
 * it to zero.
 */
using UnityEngine;
using Race;

public class NosWindLine : ArtBase
{
    private float stopDelay;
    private int playCount = 0;
    private Transform[] posArray = new Transform[1];

    public NosWindLine(Transform car, CarArtManager artManager)
        : base(car, artManager)
    {
        for (int i = 0; i < 1; i++)
        {
            posArray[i] = car.FindChild(string.Format("body/model/Anim/Base/Effect/WindLine", i + 1));
            GameObject go = PrefabPool.Instance.getObject("Effect/Effect_Car_FengXian2");
            go.SetActive(false);
            go.transform.parent = posArray[i];
            restTransform(go.transform);
            _gameObject.Add(go);
        }
    }

    public override bool playParticleNormal(bool isPlay)
    {
        for (int i = 0; i < posArray.Length; i++)
        {
            if (posArray[i] != null)
            {
                // Turning the anchor off and back on makes Unity disable and then re-enable
                // everything under it, on play and on stop requests alike.
                this.posArray[i].gameObject.SetActive(false);
                this.posArray[i].gameObject.SetActive(true);
            }
        }
        // Example: play, play, stop leaves playCount at 1, so the stop returns false and arms no
        // timer. The next stop brings it to 0 and sets stopDelay to 0.5.
        playCount += isPlay ? 1 : -1;
        if (isPlay == false && playCount != 0)
        {
            return false;
        }
        if (!isPlay)
        {
            stopDelay = 0.5f;
            return false;
        }
        stopDelay = 0f;
        return base.playParticleNormal(isPlay);
    }

    public override bool playParticleImmediately(bool isPlay)
    {
        for (int i = 0; i < posArray.Length; i++)
        {
            if (posArray[i] != null)
            {
                if (isPlay)
                {
                    this.posArray[i].gameObject.SetActive(true);
                }
                else
                {
                    // A tiny delay makes loop issue the base normal stop as well, on the first
                    // frame whose dt reaches it.
                    stopDelay = 0.01f;
                    this.posArray[i].gameObject.SetActive(false);
                }
            }
        }
        playCount = 0;
        return base.playParticleImmediately(isPlay);
    }

    public override void loop(float dt)
    {
        if (stopDelay > 0f)
        {
            // Example: with dt 0.2, the timer goes from 0.5 to 0.3, then 0.1, then -0.1. Only that
            // third frame calls the base stop, and the timer then stays non-positive, so the stop
            // fires once.
            stopDelay -= dt;
            if (stopDelay <= 0f)
            {
                base.playParticleNormal(false);
            }
        }
        base.loop(dt);
    }
}
