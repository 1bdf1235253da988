/*
 * Places one pooled item prefab under a fixed child of the car and keeps it hidden until played;
 * START and END name animator states.
 */
using UnityEngine;
using Race;
using DG.Tweening;
using Common.ResKit;

namespace Race
{
    public class Imprison : ArtBase
    {
        public const string START = "Ani_Effect_jingu_Kai shi";
        public const string END = "Ani_Effect_jingu_jie shu";
        GameObject go;
        public Imprison(Transform car, CarArtManager carManager) : base(car, carManager)
        {
            init(car, "Effect/Effect_Item_Jingu", "body/model/Anim/Base/Effect/Imprison");
        }

        private void init(Transform car, string prefabName, string path)
        {
            obj = PrefabPool.Instance.getObject(prefabName);
            UIHelper.setParent(obj.transform, car.FindChild(path));
            obj.SetActive(false);
        }
    }
}
