/*
 * Shows an effect tilted back 90 degrees about its x axis and hides it three seconds after it was
 * started or last enabled.
 */
using UnityEngine;

public class CureCtrl : MonoBehaviour
{
    private float m_cureTimeCount;
    private float m_cureTime;

    protected void Start()
    {
        transform.rotation = transform.rotation * Quaternion.Euler(-90, 0, 0);
        m_cureTimeCount = 3f;
        m_cureTime = Time.time;
    }

    protected void Update()
    {
        // If enabled at 10 seconds, it is hidden on the first frame after 13 seconds.
        if (Time.time - m_cureTime > m_cureTimeCount)
        {
            gameObject.SetActive(false);
        }
    }

    protected void OnEnable()
    {
        gameObject.SetActive(true);
        m_cureTime = Time.time;
    }
}
