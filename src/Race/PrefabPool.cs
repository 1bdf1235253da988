/*
 * Loads prefabs and other assets through Resources once per path and keeps them. getObject hands
 * out a new instance of a prefab, active or not as the prefab is saved; getPrefab returns the
 * loaded asset itself. Clear forgets the cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class PrefabPool : MonoSingleton<PrefabPool>
    {
        private Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>
        /// A new instance of the prefab at resPath, active or not as the prefab is saved, or null
        /// when there is none.
        /// </summary>
        public GameObject getObject(string resPath)
        {
            GameObject prefab = getPrefab(resPath);
            if (prefab == null)
            {
                Debug.LogError("PrefabPool: no prefab at " + resPath);
                return null;
            }
            GameObject obj = (GameObject)Object.Instantiate(prefab);
            obj.name = prefab.name;
            return obj;
        }

        public GameObject getPrefab(string resPath)
        {
            return getPrefab<GameObject>(resPath);
        }

        public T getPrefab<T>(string resPath) where T : Object
        {
            Object asset;
            if (_assets.TryGetValue(typeof(T).Name + ":" + resPath, out asset) && asset != null)
            {
                return (T)asset;
            }
            T loaded = Resources.Load<T>(resPath);
            if (loaded != null)
            {
                _assets[typeof(T).Name + ":" + resPath] = loaded;
            }
            return loaded;
        }

        public void Clear()
        {
            _assets.Clear();
        }
    }
}
