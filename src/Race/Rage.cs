/*
 * Builds a body material for the car by loading a material asset and copying five textures onto it
 * from the body mesh's shared material. This makes it carry that car's own maps. playParticle does
 * nothing and reports true.
 */
using UnityEngine;
using Assets.Scripts.PureMVC.Patterns;
using Framework;
namespace Race
{
    public class Rage : ArtBase
    {
        private Transform _carBody;
        private Material _rageMat;

        public Rage(Transform car, CarArtManager artManager)
            : base(car, artManager)
        {
            init(car, "Material/Car/Mat_Car_Body(M)_Poison");
        }

        private void init(Transform car, string prefabName)
        {
            _carBody = car.Find("body/model/Anim/Base/Body/m_m");
            // Resources.Load returns the loaded asset itself, so these SetTexture calls edit one
            // shared Material. Each new Rage overwrites the textures set by the one before it.
            _rageMat = Resources.Load<Material>(prefabName);
            _rageMat.SetTexture("_MainTex", _carBody.GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_MainTex"));
            _rageMat.SetTexture("_TintMaskTex", _carBody.GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_TintMaskTex"));
            _rageMat.SetTexture("_ReflMaskTex", _carBody.GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_ReflMaskTex"));
            _rageMat.SetTexture("_CloseCube", _carBody.GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_CloseCube"));
            _rageMat.SetTexture("_FarCube", _carBody.GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_FarCube"));
        }

        public override bool playParticle(bool isPlay, ArtPlayMode playMode)
        {
            return true;
        }

        public override void loop(float dt)
        {
            base.loop(dt);
        }
    }

}
