/*
 * Lazily created holder for the ten start-number sprites, which are loaded from the prefab pool on
 * first use and stored under the key common.
 */
using UnityEngine;
using System.Collections.Generic;
using Race;
public class RacingViewName
{
    private static RacingViewName instance;
    private Dictionary<string, List<Sprite>> m_map;
    public RacingViewName()
    {
        string tempStr = string.Empty;
        m_map = new Dictionary<string, List<Sprite>>();
        List<Sprite> mTextureNamesTemp = new List<Sprite>();
        // The list index equals the digit in the resource name, from Start-number-0 through
        // Start-number-9.
        for (int i = 0; i < 10; i++)
        {
            tempStr = "UITexture/RaceScene/Base/RaceTextures/Start-number-" + i;
            Sprite prefab = PrefabPool.Instance.getPrefab<Sprite>(tempStr);
            mTextureNamesTemp.Add(prefab);
        }
        m_map.Add("common", mTextureNamesTemp);
    }

    public static RacingViewName Instance()
    {
        if (instance == null)
        {
            instance = new RacingViewName();
        }
        return instance;
    }

    public List<Sprite> getNameList(string key)
    {
        // Any key other than common returns null, so callers must check the result.
        if (m_map.ContainsKey(key))
        {
            return m_map[key];
        }
        return null;
    }
}
