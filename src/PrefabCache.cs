/*
 * Caches prefab Transforms loaded from Resources under caller-chosen keys. The dictionary is
 * static, so every user shares it until Clear. Get returns null for a key that was never created.
 */
using System.Collections.Generic;
using UnityEngine;
using NS_AI;

public class PrefabCache
{
    private static Dictionary<string, Transform> m_dicTree = new Dictionary<string, Transform>();
    private static PrefabCache m_instance = new PrefabCache();
    public static PrefabCache Instance
    {
        get
        {
            return m_instance;
        }
    }
    private PrefabCache()
    {
    }

    public Transform Get(string key)
    {
        if (m_dicTree.ContainsKey(key))
        {
            return m_dicTree[key];
        }
        return null;
    }

    public void CreateOne(string namePath, string key)
    {
        if (!m_dicTree.ContainsKey(key))
        {

            Transform tf = Resources.Load<Transform>(namePath);
            if (tf == null)
            {
                LogSystem.Logger.LogError(namePath + " 找不到该预置");
            }
            // A failed load still stores null under the key. Later CreateOne calls for that key
            // skip loading, and Get returns null.
            m_dicTree.Add(key, tf);
        }

    }

    public void Clear()
    {
        m_dicTree.Clear();
    }
}
