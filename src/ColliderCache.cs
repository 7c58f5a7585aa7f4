/*
 * Maps collider objects to the root objects that own them. A second map keeps only those pairs
 * whose root carries a DamageHandler, SimpleDamage or BlindageDamage component. Add fills both
 * maps, GetRoot and GetRootDamages read them, and Clear prunes pairs whose root has no EnemyModel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 碰撞体缓存（对应表）
/// </summary>
public class ColliderCache
{
    protected static ColliderCache m_Instance = new ColliderCache();

    /// <summary>
    /// 单例化
    /// </summary>
    public static ColliderCache Instance { get { return m_Instance; } }

    Hashtable m_colliders = new Hashtable();
    Hashtable m_damages = new Hashtable();

    /// <summary>
    /// 获取根节点
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public GameObject GetRoot(GameObject c)
    {
        GameObject go = m_colliders[c] as GameObject;
        // A missing key gives null from the Hashtable, and Unity's null check also treats a
        // destroyed root as null, so the collider object itself is returned in both cases.
        if (go == null) go = c;
        return go;
    }

    /// <summary>
    /// 获取伤害对象
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public GameObject GetRootDamages(GameObject c)
    {
        return m_damages[c] as GameObject;
    }

    /// <summary>
    /// 添加对应表
    /// </summary>
    /// <param name="c"></param>
    /// <param name="r"></param>
    public void Add(GameObject c, GameObject r)
    {
        // The first mapping for a collider wins; later Add calls with the same key change neither
        // map.
        if (!m_colliders.ContainsKey(c))
        {
            m_colliders.Add(c, r);

            if (r.GetComponent<DamageHandler>() || r.GetComponent<SimpleDamage>()
                || r.GetComponent<BlindageDamage>())
            {
                m_damages.Add(c, r);
            }
        }
    }

    /// <summary>
    /// 清除已死亡的怪
    /// </summary>
    public void Clear()
    {
        List<object> temp = new List<object>();
        foreach (DictionaryEntry pair in m_colliders)
        {
            GameObject go = pair.Value as GameObject;
            // Keys are gathered first because a Hashtable cannot be changed while it is
            // enumerated. Destroyed roots test false here and so stay in the map.
            if (go && !go.GetComponent<EnemyModel>())
            {
                temp.Add(pair.Key);
            }
        }

        for (int i = 0; i < temp.Count; ++i)
        {
            m_colliders.Remove(temp[i]);
        }

        temp.Clear();
        foreach (DictionaryEntry pair in m_damages)
        {
            GameObject go = pair.Value as GameObject;
            if (go && !go.GetComponent<EnemyModel>())
            {
                temp.Add(pair.Key);
            }
        }

        for (int i = 0; i < temp.Count; ++i)
        {
            m_damages.Remove(temp[i]);
        }
        temp.Clear();
    }

}
