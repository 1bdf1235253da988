// Stand-in for the trail renderer component of the effect packs that the car trail prefabs carry
// (tyre marks, tail fire, light trails): the game reaches it only through its IImprovedTrail
// interface. Nothing is drawn; it is alive while its object exists.
using UnityEngine;

namespace Race
{
    public class ImprovedTrail : MonoBehaviour, IImprovedTrail
    {
        public bool isAlive() { return this != null && gameObject != null; }

        public GameObject getObj() { return gameObject; }

        public void setParent(Transform o) { transform.parent = o; }
    }
}
