/*
 * Keeps two first-in-first-out lists, one of spawned bullet holes and one of their effects,
 * through a single shared instance. Add and AddEffect record an object once. When a list grows
 * past five, the oldest entry is handed back to ResoucesLoading. Clear empties both lists without
 * removing their objects.
 */
using System.Collections.Generic;
using UnityEngine;

//对象池 一堆据头相关的对象池
public sealed class DecalManager
{
    private static readonly DecalManager m_instance = new DecalManager();

    private readonly List<GameObject> m_Decals = new List<GameObject>(); // 弹孔列表
    private readonly List<GameObject> m_DecalsEffect = new List<GameObject>(); // 弹孔特效列表
    /// <summary>
    /// Compared with Count after each add, so each list holds at most 5 objects.
    /// </summary>
    private float m_MaxDecals = 5f;
    private float m_MaxDecalsEff = 5f;

    private DecalManager()
    {
    }

    public static DecalManager Instance => m_instance;

    public void Add(GameObject decal)
    {
        // Adding an object that is already tracked keeps its old place in the queue.
        if (!m_Decals.Contains(decal)) m_Decals.Add(decal);

        // 如果列表中的数量大于最大数，则需要删除最早加入的弹孔对象
        if (m_Decals.Count > m_MaxDecals)
        {
            var item = m_Decals[0];
            m_Decals.Remove(item);
            ResoucesLoading.Instance.Remove(item.transform);
        }
    }

    // 弹孔特效预制体
    public void AddEffect(GameObject eff)
    {
        if (!m_DecalsEffect.Contains(eff)) m_DecalsEffect.Add(eff);

        // 如果列表中的数量大于最大数，则需要删除最早加入的弹孔对象
        if (m_DecalsEffect.Count > m_MaxDecalsEff)
        {
            var item = m_DecalsEffect[0];
            m_DecalsEffect.Remove(item);
            ResoucesLoading.Instance.Remove(item.transform);
        }
    }

    public void Clear()
    {
        m_Decals.Clear();
        m_DecalsEffect.Clear();
    }
}
