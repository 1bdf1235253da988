/*
 * Nitro flame effect with one pooled particle prefab per nitro anchor on the car, the anchor count
 * coming from the car's mount data. Play and stop are reference-counted, so the particles start on
 * the first request and stop only when all requests are released. getTargetColor maps a level to a
 * color along ascending thresholds.
 */
using DG.Tweening;
using UnityEngine;
using Race;
using System.Collections.Generic;


public class Nos : Race.ArtBase 
{
    /// <summary>
    /// Net count of play minus stop calls.
    /// </summary>
    private int _playCount;
    //氮气管颜色
    private float _alpha;
    private float _lastAlpha;
    private float _starTime;
    private Renderer[] _renderers;
    private List<Renderer[]> _renderersList;
    private bool _isReset;
	private Color _targetColor = Color.black;
	private Color _curColor = Color.black;
	private Color _initColor = Color.black;
	private Material _mt;
    List<float> _nosLevel = new List<float>();
    List<Color> _nosColor = new List<Color>();
    private List<Transform> _posArray = new List<Transform>();

    public Nos(Transform car, Race.CarArtManager artManager) : base(car, artManager)
    {
        _renderersList = new List<Renderer[]>();
        // Anchors Nos1, Nos2 and so on up to num are looked up; a missing one is still added as
        // null, so _posArray stays indexed by anchor number while _particle and _renderersList
        // hold only the found anchors.
        int num = BusinessManager.Instance._mountBiz.getNOSNumByID(artManager._car._ID);
        for (int i = 0; i < num; i++)
        {
            _posArray.Add(car.FindChild(string.Format("body/model/Anim/Base/Effect/Nos{0}", i + 1)));
            if (_posArray[i] != null)
            {
                string path = "Effect/Effect_Car_weipeng";
                if (artManager.IsPlayer())
                {
                    path = "Effect/Effect_Car_weipeng";
                }
                GameObject go = PrefabPool.Instance.getObject(path);
                go.SetActive(false);
                go.transform.parent = _posArray[i];
                restTransform(go.transform);
                _particle.Add(go.GetComponent<ParticleSystem>());
                _renderersList.Add(_posArray[i].GetComponentsInChildren<Renderer>(true));//获取氮气管所有网格(包括不激活的)
            }
        }
    }

    public override void loop(float dt)
    {
        base.loop(dt);
    }

    public override bool playParticle(bool isPlay, ArtPlayMode playMode)
    {
        // Example: play, play gives 2 and the second returns false; stop gives 1 and returns
        // false; a second stop reaches 0 and only then stops the particles.
        _playCount += isPlay ? 1 : -1;
        if (!isPlay && _playCount != 0)
        {
            return false;
        }
        if (isPlay && _playCount > 1)
        {
            return false;
        }
        return base.playParticle(isPlay, playMode);
    }

    public void updateAlpha(float alpha)
    {
    }

    /// <summary>
    /// Piecewise-linear color by threshold; _nosLevel must ascend and match _nosColor in length.
    /// Example: levels 0.3 and 0.6 and alpha 0.45 pass the first level, then lerp between the two
    /// colors with t = (0.45 - 0.3) / (0.6 - 0.3) = 0.5. An alpha below the first level takes the
    /// first color.
    /// </summary>
    private Color getTargetColor(float alpha)
    {
        Color targetColor = Color.black;
        for (int i = 0; i < _nosLevel.Count; i++)
        {
            if (alpha <= _nosLevel[i])
            {
                if (alpha == _nosLevel[i])
                {
                    targetColor = _nosColor[i];
                }
                else if (alpha < _nosLevel[0])
                {
                    targetColor = _nosColor[0];
                }
                else
                {
                    targetColor = Color.Lerp(_nosColor[i - 1], _nosColor[i], ((alpha - _nosLevel[i - 1])) / (_nosLevel[i] - _nosLevel[i - 1]));
                }
                break;
            }
        }
        // An alpha above every level leaves black, which falls back to the last color; a computed
        // color that is exactly black is replaced the same way.
        if (targetColor == Color.black)
        {
            targetColor = _nosColor[_nosColor.Count - 1];
        }
        return targetColor;
    }

    /// <summary>
    /// Lerps each channel including alpha; Mathf.Lerp clamps t to 0..1.
    /// </summary>
    private Color colorlerp(Color a,Color b,float t)
    {
        return new Color(Mathf.Lerp(a.r,b.r,t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
    }
}
