// Stand-in for Unity's LayerMask: a bit mask of layers, with the project's layer names at fixed indices
// (Unity's built-in layers, then the game's own layers from 8 on).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Road", 8 }, { "JumpBoard", 9 }, { "Wall", 10 }, { "Car", 11 }, { "Item", 12 },
            { "NoPhysics", 13 }, { "AccBoard", 14 }, { "World", 15 }, { "PhotoCar", 16 }, { "ShowCar", 17 },
            { "FinishCar", 18 }, { "CarMirror", 19 },
        };

        int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask._mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { _mask = mask }; }

        // -1 for a name that is not a layer.
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && Layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
