/*
 * Hands out the sprites of the UI atlases. A sprite is asked for by atlas path and file name
 * ("car_1.png"); it is loaded once from Resources at "<atlas>/<name without extension>" and kept
 * per atlas.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class TextureAtlasManager : Singleton<TextureAtlasManager>
    {
        private Dictionary<string, Dictionary<string, Sprite>> _atlases = new Dictionary<string, Dictionary<string, Sprite>>();

        /// <summary>
        /// Makes the atlas known ahead of its first sprite request (the loading screen's steps).
        /// </summary>
        public void loadAtlasSprite(string atlasPath)
        {
            getAtlas(atlasPath);
        }

        public Sprite loadAtlasSprite(string atlasPath, string spriteName)
        {
            if (spriteName == null)
            {
                return null;
            }
            Dictionary<string, Sprite> atlas = getAtlas(atlasPath);
            int dot = spriteName.LastIndexOf('.');
            string key = dot > 0 ? spriteName.Substring(0, dot) : spriteName;
            Sprite sprite;
            if (!atlas.TryGetValue(key, out sprite) || sprite == null)
            {
                sprite = Resources.Load<Sprite>(atlasPath + "/" + key);
                if (sprite == null)
                {
                    Debug.LogError("TextureAtlasManager: no sprite " + spriteName + " in " + atlasPath);
                    return null;
                }
                atlas[key] = sprite;
            }
            return sprite;
        }

        /// <summary>
        /// The sprites for names, keyed by the names as given, in their order.
        /// </summary>
        public Dictionary<string, Sprite> loadAtlasSprite(string atlasPath, List<string> spriteNames)
        {
            Dictionary<string, Sprite> result = new Dictionary<string, Sprite>();
            foreach (string name in spriteNames)
            {
                if (name != null && !result.ContainsKey(name))
                {
                    result.Add(name, loadAtlasSprite(atlasPath, name));
                }
            }
            return result;
        }

        private Dictionary<string, Sprite> getAtlas(string atlasPath)
        {
            Dictionary<string, Sprite> atlas;
            if (!_atlases.TryGetValue(atlasPath, out atlas))
            {
                atlas = new Dictionary<string, Sprite>();
                _atlases.Add(atlasPath, atlas);
            }
            return atlas;
        }
    }
}
