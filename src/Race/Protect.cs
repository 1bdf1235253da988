/*
 * Shows a shield effect: a pooled prefab placed under the car's Shield anchor and kept hidden
 * until the first animation request. Its Animator sits on the prefab's child named dun.
 */
using UnityEngine;
using Assets.Scripts.PureMVC.Patterns;
using Framework;

namespace Race
{
    public class Protect : ArtBase
    {
        /// <summary>
        /// These are animation names for callers to pass to playAnimatorByName.
        /// </summary>
        public const string START = "Ani_Effect_dun_kaishi";
        public const string BREAK = "Ani_Effect_dun_shouji";
        public const string END = "Ani_Effect_dun_jieshu";

        private GameObject go;

        public Protect(Transform car, CarArtManager carManager)
            : base(car, carManager)
        {
            init(car, "Effect/Effect_Item_Dun", "body/model/Anim/Base/Effect/Shield");
        }

        private void init(Transform car, string prefabName, string path)
        {
            go = PrefabPool.Instance.getObject(prefabName);
            UIHelper.setParent(go.transform, car.FindChild(path));
            this._animator = go.transform.Find("dun").GetComponent<Animator>();
            go.SetActive(false);
        }

        public override bool playAnimatorByName(string name)
        {
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
            // The base result is discarded, so this override always reports true.
            base.playAnimatorByName(name);
            return true;
        }
    }
}
