/*
 * At start, gives all 32 layers of a camera the normal cull distance, then shorter distances to
 * the item and scoreboard layers. The array length matches Unity's 32 layers.
 */
using UnityEngine;

namespace RaceBase
{
    public class LayerCulling : MonoBehaviour
    {
        public Camera camera;

        protected float[] Distances = new float[32];

        public float normal = 600f;
        public float item = 200f;
        public float board = 150f; // 记分板

        // Use this for initialization
        void Start()
        {
            Race.LayerManager.init();

            for (int i = 0; i < Distances.Length; ++i)
            {
                Distances[i] = normal;
            }

            Distances[Race.LayerManager.LAYER_ITEM] = item;
            Distances[Race.LayerManager.LAYER_ACCBOARD] = board;

            // With no camera assigned, the distances are filled in but never applied.
            if (camera != null)
            {
                camera.layerCullDistances = Distances;
            }
        }
    }
}
