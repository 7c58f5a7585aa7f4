/*
 * Draws a two-point warning line between the positions stored by SetPos, using the given start and
 * end widths, and reapplies them every LateUpdate.
 */
using UnityEngine;

public class RectangleWarn : MonoBehaviour
{
    private LineRenderer m_lineRender;

    private Vector3 m_start = Vector3.zero;
    private Vector3 m_end = Vector3.zero;
    private float m_swidth;
    private float m_ewidth;

    void Awake()
    {
        m_lineRender = GetComponent<LineRenderer>();
    }

    void OnDestroy()
    {
    }

    public void SetPos(Vector3 start, Vector3 end, float swidth, float ewidth)
    {
        m_start = start;
        m_end = end;
        m_swidth = swidth;
        m_ewidth = ewidth;
    }

    void LateUpdate()
    {
        // A zero vector marks an end as unset, so a line with an end exactly at the world origin
        // is never drawn.
        if (m_start != Vector3.zero && m_end != Vector3.zero)
        {
			m_lineRender.SetWidth(m_swidth, m_ewidth);
			m_lineRender.SetVertexCount(2);
            m_lineRender.SetPosition(0, m_start);
            m_lineRender.SetPosition(1, m_end); 
        }
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
