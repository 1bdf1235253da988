/*
 * Base of the singletons that must be components. On first access Instance finds the GameObject
 * named after T (or creates it), takes T from it (or adds it) and keeps the object across scene
 * loads.
 */
using UnityEngine;

namespace Race
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so it is replaced.
                if (_instance == null)
                {
                    string name = typeof(T).Name;
                    GameObject go = GameObject.Find(name);
                    if (go == null)
                    {
                        go = new GameObject(name);
                    }
                    _instance = go.GetComponent<T>();
                    if (_instance == null)
                    {
                        _instance = go.AddComponent<T>();
                    }
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }
    }
}
