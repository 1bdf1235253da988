/*
 * Places a full-screen Image from the Black prefab under the 2D UI root and fades its alpha
 * between 0 and 0.95. changBlack starts a fade-in and changWhite a fade-out, each taking its
 * duration as a boxed float. Both store that duration in the shared _cd, so a later call rescales
 * any fade still running. update advances both timers each frame, and destroyObj destroys the
 * prefab instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    //staet 入场时拉上幕布
    public class FirRacingViewBlack : IFirRacingItem
    {
        #region 参数
        private FirRacingViewBase _view;
        #endregion

        // @Override
        public void init(FirRacingViewBase _view)
        {
            this._view = _view;
            _transform = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/Black").transform;
            _transform.parent = Singleton<ViewManager>.Instance._UIRoot2D;
            _transform.localPosition = Vector3.zero;
            _transform.localRotation = Quaternion.identity;
            _transform.localScale = Vector3.one;
            // The prefab needs a child named Black that carries an Image.
            _texture = _transform.Find("Black").GetComponent<Image>();

            // No fade runs until a change call sets a timer; the starting _cd of 0.1 is only an
            // initial divisor.
            _whiteTimer = 0f;
            _cd = 0.1f;
        }

        // @Override
        public void update(float dt)
        {
            updateBlack(dt);
            updateWhite(dt);
        }

        private bool changBlack(int i, object o)
        {
            float time = (float)o;
            _blackTimer = time;
            _cd = time;

            return false;
        }

        private bool changWhite(int i, object o)
        {
            float time = (float)o;
            _whiteTimer = time;
            _cd = time;

            return false;
        }

        private void updateBlack(float dt)
        {
            if (_blackTimer > 0f)
            {
                _blackTimer -= dt;
                // Progress is 1 - remaining/_cd; for example, _cd 0.5 with 0.25 left gives 0.5 and
                // an alpha of 0.475. Mathf.Lerp clamps, so a last step that takes the timer below
                // 0 still ends at 0.95.
                _texture.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 0.95f, 1f - _blackTimer / _cd));
            }
        }

        private void updateWhite(float dt)
        {
            if (_whiteTimer > 0f)
            {
                _whiteTimer -= dt;
                _texture.color = new Color(1f, 1f, 1f, Mathf.Lerp(0.95f, 0f, 1f - _whiteTimer / _cd));
            }
        }

        private float alpha(float dt)
        {
            // For start timers up to 4, this peaks at 1 when _startTimer is at 1, 2, 3 or 4 and
            // drops to 0 within _blackTime (0.3) of each mark. For example, 3.15 gives Lerp(1, 0,
            // 0.5) = 0.5, and 0.3 or less returns 0.
            if (_view._startTimer > 3f)
            {
                if (_blackTime >= _view._startTimer - 3f)
                {
                    return Mathf.Lerp(1f, 0f, (_view._startTimer - 3f) / _blackTime);
                }
                else
                {
                    return Mathf.Lerp(1f, 0f, (4f - _view._startTimer) / _blackTime);
                }
            }
            else
            {
                int space = 0;
                if (_view._startTimer > 2f)
                    space = 2;
                else if (_view._startTimer > 1f)
                    space = 1;
                else
                    space = 0;
                if (_blackTime >= _view._startTimer - space)
                {
                    if (space != 0)
                        return Mathf.Lerp(1f, 0f, (_view._startTimer - space) / _blackTime);
                    else
                        return 0;
                }
                else
                {
                   
                    return Mathf.Lerp(1f, 0f, (space + 1 - _view._startTimer) / _blackTime);
                }
            }
        }

        // @Override
        public void destroyObj()
        {
            if (_transform != null)
            {
                GameObject.Destroy(_transform.gameObject);
                _transform = null;
            }
        }
        // @Override
        public void destroyEvent()
        {
            
        }

        #region 参数
        private Transform _transform;
        private Image _texture;
        private float _blackTimer;
        private float _cd;
        //时间相关		
        private float _whiteTimer;
        private float _blackTime = 0.3f;
        #endregion

    }
}
