/*
 * Car variant of the distance switch that also toggles the whole Parts and Base objects and their
 * effect children: hidden when the car is beyond every level, shown otherwise.
 */
using UnityEngine;

//添加特效
public class LODGroupRuntimeForCar : LODGroupRuntime
{
    GameObject _parts;
    GameObject _bases;

    GameObject _effect;
    GameObject _effectWheel;


    int _lodIndex_last;

    public override void update()
    {
        // Children are looked up lazily on the first update; each path must exist or the
        // gameObject access fails.
        if(_parts == null)
            _parts = transform.FindChild("Parts").gameObject;

        if(_bases == null)
            _bases = transform.FindChild("Base").gameObject;

        if(_effect == null)
            _effect = transform.FindChild("Base/Effect").gameObject;

        if(_effectWheel == null)
            _effectWheel = transform.FindChild("Parts/WheelEffect").gameObject;

        base.update();
        // Acts only when the level index changes, so SetActive is not repeated every frame; the
        // last index starts at 0.
        if(_lodIndex_last != _lodIndex && _parts != null)
        {
            if(_lodIndex == -1)
            {
                _parts.SetActive(false);
                _bases.SetActive(false);
            }
            else
            {
                _parts.SetActive(true);
                _bases.SetActive(true);
            }

            if(_lodIndex == -1)
            {
                _effect.SetActive(false);
                _effectWheel.SetActive(false);
            }
            else
            {
                _effect.SetActive(true);
                _effectWheel.SetActive(true);
            }
        }
        _lodIndex_last = _lodIndex;
    }
}
