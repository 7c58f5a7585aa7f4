using UnityEngine;

/// <summary>
/// Laser line of the player's gun (effect/Laser_Player under the fire point): each shot shows it
/// along the shot for a moment, up to the first blocker.
/// </summary>
public class PlayerLaser : MonoBehaviour
{
    /// <summary>
    /// Seconds the line stays after a shot.
    /// </summary>
    public float m_showTime = 0.1f;
    public float m_maxDistance = 100f;
    public float m_width = 0.003f;

    private LineRenderer m_line;
    private float m_hideTime;

    void Awake()
    {
        m_line = GetComponent<LineRenderer>();
        if (m_line != null)
            m_line.enabled = false;
    }

    public void Shoot(bool show)
    {
        if (m_line == null)
            return;
        m_line.enabled = show;
        if (show)
        {
            m_hideTime = Time.time + m_showTime;
            UpdateLength();
        }
    }

    void LateUpdate()
    {
        if (m_line == null || !m_line.enabled)
            return;
        if (Time.time > m_hideTime)
        {
            m_line.enabled = false;
            return;
        }
        UpdateLength();
    }

    /// <summary>
    /// The line is drawn in local space along forward, to the hit or m_maxDistance.
    /// </summary>
    void UpdateLength()
    {
        RaycastHit hit;
        float distance = m_maxDistance;
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, m_maxDistance, Layers.Mask.BulletBlockers))
            distance = hit.distance;
        m_line.SetWidth(m_width, m_width);
        m_line.SetPosition(0, Vector3.zero);
        m_line.SetPosition(1, distance * Vector3.forward);
    }
}
