/*
 * Shows a shelter effect: a pooled prefab under the car's AngelAsylum anchor, kept hidden until
 * the first animation request. Its Animator is on the prefab root.
 */
using UnityEngine;
using Race;

namespace Race
{
    public class Shelter : ArtBase
    {
        public const string START = "Ani_Effect_bihukaishi";
        public const string BREAK = "Ani_Effect_bihushouji";
        public const string END = "Ani_Effect_bihujieshu";

        private GameObject go;

        public Shelter(Transform car, CarArtManager carManager)
            : base(car, carManager)
        {
            init(car, "Effect/Effect_Item_bihu", "body/model/Anim/Base/Effect/AngelAsylum");
        }

        private void init(Transform car, string prefabName, string path)
        {
            go = PrefabPool.Instance.getObject(prefabName);
            UIHelper.setParent(go.transform, car.FindChild(path));
            // Unlike Protect, this takes the Animator from the root object, not from a child.
            this._animator = go.GetComponent<Animator>();
            go.SetActive(false);
        }

        public override bool playAnimatorByName(string name)
        {
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
            // The object is activated first, and the base result is passed through.
            return base.playAnimatorByName(name);
        }
    }
}
