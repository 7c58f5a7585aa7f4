/*
 * Base component that caches its GameObject and Transform in a virtual Awake that subclasses can
 * extend.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIActMode : MonoBehaviour
{
    public int m_modeID;
    public Transform m_trans;
    public GameObject m_go;

    public virtual void Awake()
    {
        m_go = gameObject;
        m_trans = transform;
    }
}
