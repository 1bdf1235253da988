/*
 * Shows a copy of the car body mesh drawn with a different shared material. The copy is made once
 * at the body's position and rotation under the same parent, so it moves with the car, and playing
 * only shows or hides it.
 */
using UnityEngine;
using DG.Tweening;

namespace Race
{
    //幽灵
    public class Ghost : ArtBase
    {
        GameObject _ghost;
        public Ghost(Transform car, Race.CarArtManager artManager) : base(car,artManager)
        {	
            init(car, "Material/Car/Mat_Car_Body(L)_Poison");
        }

        private void init(Transform car,string prefabName)
        {
            // The body path must exist on the car, or reading its gameObject throws.
            Transform trans = car.Find("body/model/Anim/Base/Body/m_m");
            _ghost = GameObject.Instantiate(trans.gameObject, trans.position, trans.rotation) as GameObject;
            _ghost.name = "Ghost";
            _ghost.transform.SetParent(trans.parent);
            // Setting sharedMaterial on the copy leaves the original body's material unchanged.
            _ghost.GetComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>(prefabName);
            _ghost.SetActive(false);
        }

        /// <summary>
        /// The play mode is ignored.
        /// </summary>
        public override bool playParticle(bool isPlay, Race.ArtPlayMode playMode)
        {
            if (isPlay)
            {
                _ghost.SetActive(true);
            }
            else
            {
                _ghost.SetActive(false);
            }
            return true;
        }

        public override void loop(float dt)
        {
            base.loop(dt);
        }
    }
}
