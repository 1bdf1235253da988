/*
 * Drives the main camera's RGB split filter as a hit effect: a start holds the split at 15, and
 * after a stop loop fades it out and then disables the filter. Everything is skipped while the
 * quality setting turns filters off.
 */
using UnityEngine;
using DG.Tweening;

namespace Race
{
    public class CollisionEffect : ArtBase
    {
        private IRGBSplitFilter _rgbSplitFilter;
        private float _amount = 0;
        private bool _isCollision;
        private int playCount = 0;

        public CollisionEffect(Transform car, CarArtManager artManager) : base(car, artManager)
        {
            // Looks the filter up under the main camera, so a main camera must exist when this
            // effect is built.
            _rgbSplitFilter = Camera.main.GetComponentInChildren<IRGBSplitFilter>();
            _rgbSplitFilter.setEnable(QualityManager.Instance._isOpenFilter);
        }

        public override bool playParticle(bool isPlay, ArtPlayMode playMode)
        {
            return playParticleNormal(isPlay);
        }

        /// <summary>
        /// Both play paths go through the same method, so the play mode has no effect.
        /// </summary>
        public override bool playParticleImmediately(bool isPlay)
        {
            return playParticleNormal(isPlay);
        }

        public override bool playParticleNormal(bool isPlay)
        {
            if (!QualityManager.Instance._isOpenFilter)
            {
                return false;
            }
            if (_rgbSplitFilter == null)
            {
                // Looks the filter up again if it is missing.
                _rgbSplitFilter = Camera.main.GetComponentInChildren<IRGBSplitFilter>();
            }
            if (isPlay)
            {
                _isCollision = true;
                _rgbSplitFilter.setEnable(_isCollision);
            }
            else
            {
                // Stopping only clears the flag; loop does the fade-out.
                _isCollision = false;
            }
            return true;
        }

        public override void loop(float dt)
        {
            if (!QualityManager.Instance._isOpenFilter)
            {
                return;
            }
            if (_isCollision)
            {
                if (!_rgbSplitFilter.isEnable())
                {
                    _rgbSplitFilter.setEnable(true);
                }
                _rgbSplitFilter.setAmount(15);
            }
            else
            {
                if (_rgbSplitFilter.getAmount() > 0)
                {
                    if (!_rgbSplitFilter.isEnable())
                    {
                        _rgbSplitFilter.setEnable(true);
                    }
                    // Falls by 100 per second: from 15 at a 0.02 s frame time it goes 13, 11 and
                    // so on and reaches zero after about eight frames, then the branch below sets
                    // exactly 0 and disables the filter.
                    _rgbSplitFilter.setAmount(_rgbSplitFilter.getAmount() - Time.deltaTime * 100);
                }
                else
                {
                    _rgbSplitFilter.setAmount(0);
                    if (_rgbSplitFilter.isEnable())
                    {
                        _rgbSplitFilter.setEnable(false);
                    }
                }
            }
        }
    }
}
