/*
 * Resolves the race's named Unity layers into layer indices and bitmasks once and exposes them as
 * static properties. init must run before any property is read; until then every index and mask
 * reads 0. The two MASK_ALL_ROAD values are built from the single masks after those are resolved.
 */
using UnityEngine;

namespace Race
{
    public static class LayerManager
    {
        /// <summary>
        /// Set at the end of init, so repeated calls return early and keep the first results.
        /// </summary>
        private static bool FLAG_INIT = false;

        public static int LAYER_ROAD_NORMAL { get; private set; }
        public static int LAYER_JUMP_BOARD { get; private set; }
        public static int LAYER_WALL { get; private set; }
        public static int LAYER_CAR { get; private set; }
        public static int LAYER_ITEM { get; private set; }
        public static int LAYER_NO_PHYSICS { get; private set; }
        public static int LAYER_ACCBOARD { get; private set; }
        public static int LAYER_MAP { get; private set; }
        public static int LAYER_WORLD { get; private set; }
        public static int LAYER_PHOTO { get; private set; }
        public static int LAYER_SHOWCAR { get; private set; }
        public static int LAYER_FINISH_CAR { get; private set; }

        public static int MASK_ROAD_NORMAL { get; private set; }
        public static int MASK_WALL { get; private set; }
        public static int MASK_CAR { get; private set; }
        public static int MASK_ITEM { get; private set; }
        public static int MASK_NO_PHYSICS { get; private set; }
        public static int MASK_ACCBOARD { get; private set; }
        public static int MASK_WORLD { get; private set; }
        public static int MASK_PHOTO { get; private set; }
        public static int MASK_JUMP_BOARD { get; private set; }
        public static int MASK_SHOWCAR { get; private set; }
        public static int MASK_FINISH_CAR { get; private set; }

        /// <summary>
        /// Normal road and jump board surfaces together, combined with a bitwise OR.
        /// </summary>
        public static int MASK_ALL_ROAD { get; private set; }
        public static int MASK_ALL_ROAD_REVERSE { get; private set; }//不算障碍板【摩天轮 等】

        /// <summary>
        /// Layer names as defined in the project's layer settings; init looks up each one.
        /// </summary>
        public const string NAME_ROAD_NORMAL = "Road";
        public const string NAME_JUMP_BOARD = "JumpBoard";
        public const string NAME_WALL = "Wall";
        public const string NAME_CAR = "Car";
        public const string NAME_ITEM = "Item";
        public const string NAME_NO_PHYAICS = "NoPhysics";
        public const string NAME_ACCBOARD = "AccBoard";
        public const string NAME_WORLD = "World";
        public const string NAME_PHOTO = "PhotoCar";
        public const string NAME_SHOWCAR = "ShowCar";
        public const string NAME_FINISH_CAR = "FinishCar";

        /// <summary>
        /// LayerMask.NameToLayer returns -1 for a name missing from the layer settings, and
        /// LayerMask.GetMask skips unknown names, so a missing layer gives index -1 and mask 0
        /// instead of an error.
        /// </summary>
        public static void init()
        {
            if (FLAG_INIT)
            {
                return;
            }

            LAYER_ROAD_NORMAL = LayerMask.NameToLayer(NAME_ROAD_NORMAL);
            MASK_ROAD_NORMAL = LayerMask.GetMask(NAME_ROAD_NORMAL);

            LAYER_WALL = LayerMask.NameToLayer(NAME_WALL);
            MASK_WALL = LayerMask.GetMask(NAME_WALL);

            LAYER_CAR = LayerMask.NameToLayer(NAME_CAR);
            MASK_CAR = LayerMask.GetMask(NAME_CAR);

            LAYER_SHOWCAR = LayerMask.NameToLayer(NAME_SHOWCAR);
            MASK_SHOWCAR = LayerMask.GetMask(NAME_SHOWCAR);

            LAYER_ITEM = LayerMask.NameToLayer(NAME_ITEM);
            MASK_ITEM = LayerMask.GetMask(NAME_ITEM);

            LAYER_NO_PHYSICS = LayerMask.NameToLayer(NAME_NO_PHYAICS);
            MASK_NO_PHYSICS = LayerMask.GetMask(NAME_NO_PHYAICS);

            LAYER_ACCBOARD = LayerMask.NameToLayer(NAME_ACCBOARD);
            MASK_ACCBOARD = LayerMask.GetMask(NAME_ACCBOARD);

            LAYER_WORLD = LayerMask.NameToLayer(NAME_WORLD);
            MASK_WORLD = LayerMask.GetMask(NAME_WORLD);

            LAYER_PHOTO = LayerMask.NameToLayer(NAME_PHOTO);
            MASK_PHOTO = LayerMask.GetMask(NAME_PHOTO);

            LAYER_FINISH_CAR = LayerMask.NameToLayer(NAME_FINISH_CAR);
            MASK_FINISH_CAR = LayerMask.GetMask(NAME_FINISH_CAR);

            LAYER_JUMP_BOARD = LayerMask.NameToLayer(NAME_JUMP_BOARD);
            MASK_JUMP_BOARD = LayerMask.GetMask(NAME_JUMP_BOARD);

            // Example: with Road on layer 8 and JumpBoard on layer 9, this is 256 | 512 = 768, so
            // one mask matches either surface.
            MASK_ALL_ROAD = MASK_ROAD_NORMAL | MASK_JUMP_BOARD;

            MASK_ALL_ROAD_REVERSE = MASK_ROAD_NORMAL;

            FLAG_INIT = true;
        }
    }
}
