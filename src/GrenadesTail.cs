/*
 * Gives a grenade two effect children, a trail and a warning glow, loaded from Resources and
 * parented to it in Awake. Fire shows or hides both together and snaps them back to the grenade's
 * origin.
 */
using UnityEngine;

public class GrenadesTail : MonoBehaviour
{
    GameObject m_tail;
    GameObject m_GrenadeWarnning;
    void Awake()
    {
        m_tail = Instantiate(Resources.Load("effect/ef_shoulei_tuowei"), Vector3.zero, Quaternion.identity) as GameObject;
        m_tail.transform.SetParent(transform);
        m_GrenadeWarnning = Instantiate(Resources.Load("effect/ef_shoulei_guang"), Vector3.zero, Quaternion.identity) as GameObject;
        m_GrenadeWarnning.transform.SetParent(transform);
    }
    public void Fire(bool fire)
    {
        m_tail.gameObject.SetActive(fire);
        m_tail.transform.localPosition = Vector3.zero;

        m_GrenadeWarnning.gameObject.SetActive(fire);
        m_GrenadeWarnning.transform.localPosition = Vector3.zero;
    }
}
