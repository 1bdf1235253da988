using UnityEngine;

namespace Race
{
    /// <summary>
    /// Radial blur of the main camera's image during nitro, for the player's car only. Play
    /// requests are counted like the other nitro effects, so the blur stays on until every
    /// request has been stopped; an immediate stop discards them all. The blur stays off while
    /// the quality setting turns filters off.
    /// </summary>
    public class NosRadialBlur : ArtBase
    {
        private IRadialBlur _radialBlur;
        private int _playCount;

        public NosRadialBlur(Transform car, CarArtManager artManager)
            : base(car, artManager)
        {
            findBlur();
            if (_radialBlur != null)
            {
                _radialBlur.setEnable(false);
            }
        }

        public override bool playParticleNormal(bool isPlay)
        {
            _playCount += isPlay ? 1 : -1;
            if (_playCount < 0)
            {
                _playCount = 0;
            }
            return setBlur(_playCount > 0);
        }

        public override bool playParticleImmediately(bool isPlay)
        {
            _playCount = isPlay ? 1 : 0;
            return setBlur(isPlay);
        }

        private bool setBlur(bool isOn)
        {
            // The camera may not have existed when the effect was built.
            if (_radialBlur == null)
            {
                findBlur();
            }
            if (_radialBlur == null)
            {
                return false;
            }
            _radialBlur.setEnable(isOn && QualityManager.Instance._isOpenFilter);
            return true;
        }

        private void findBlur()
        {
            if (Camera.main != null)
            {
                _radialBlur = Camera.main.GetComponentInChildren<IRadialBlur>();
            }
        }
    }
}
