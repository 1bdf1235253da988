/*
 * Effect manager for a car driven by remote state. Its single-argument play and stop do nothing,
 * so the base event handlers' direct calls have no effect here and running effects come from
 * setArtState instead. Road changes are handled by the object-parameter overloads, which restart
 * entries 2 and 4 immediately around the road type change.
 */
using UnityEngine;
using Race;
using DG.Tweening;

namespace Race
{
    public class CarArtManagerNet : CarArtManager
    {
        public CarArtManagerNet()
        {
        }

        /// <summary>
        /// Overrides the method the base handlers call, so calls such as play(2) or play(8) there
        /// become no-ops returning true; the overloads taking a mode or name still run.
        /// </summary>
        public override bool play(int artId)
        {
            return true;
        }

        public override bool stop(int artId)
        {
            return true;
        }

        public virtual bool onStart(int eventId, object param)
        {
            // param must be a boxed int for road changes or the cast below throws; drift start
            // forwards to the road-change case of this same method.
            switch (eventId)
            {
                case Event.EVENT_DRIFT:
                    onStart(Event.EVENT_CHECK_ROAD, param);
                    break;
                case Event.EVENT_CHECK_ROAD:
                    int layer = (int)param;
                    // Stopping 2 and 4 before changeRoadType and starting them after restarts them
                    // under the new road type; a missing entry is skipped and _state is not
                    // changed.
                    if (_artDic.ContainsKey(2))
                    {
                        _artDic[2].playParticleImmediately(false);
                    }
                    if (_artDic.ContainsKey(4))
                    {
                        _artDic[4].playParticleImmediately(false);
                    }
                    changeRoadType(layer);
                    if (_artDic.ContainsKey(2))
                    {
                        _artDic[2].playParticleImmediately(true);
                    }
                    if (_artDic.ContainsKey(4))
                    {
                        _artDic[4].playParticleImmediately(true);
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        public bool onExit(int eventId, object param)
        {
            // Same restart as the road-change case of onStart; other events are ignored and it
            // always returns false.
            switch (eventId)
            {
                case Event.EVENT_CHECK_ROAD:
                    int layer = (int)param;
                    if (_artDic.ContainsKey(2))
                    {
                        _artDic[2].playParticleImmediately(false);
                    }
                    if (_artDic.ContainsKey(4))
                    {
                        _artDic[4].playParticleImmediately(false);
                    }
                    changeRoadType(layer);
                    if (_artDic.ContainsKey(2))
                    {
                        _artDic[2].playParticleImmediately(true);
                    }
                    if (_artDic.ContainsKey(4))
                    {
                        _artDic[4].playParticleImmediately(true);
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
    }
}
