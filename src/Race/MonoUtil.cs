/*
 * Searches depth-first for a GameObject by name: first the parent itself, then each child's
 * subtree in child order. It stops at the first match, so among duplicate names the earliest one
 * in that order wins. It returns null when nothing in the hierarchy matches.
 */
using UnityEngine;

namespace Race
{
    public class MonoUtil
    {
        public static GameObject findChildGameObject(GameObject parent, string childName)
        {
            if (parent.name == childName)
            {
                return parent;
            }

            if (parent.transform.childCount < 1)
            {
                return null;
            }

            GameObject childObject = null;
            for (int i = 0; i < parent.transform.childCount; ++i)
            {
                GameObject child = parent.transform.GetChild(i).gameObject;
                childObject = findChildGameObject(child, childName);

                if (childObject != null)
                {
                    break;
                }
            }

            return childObject;
        }
    }
}
