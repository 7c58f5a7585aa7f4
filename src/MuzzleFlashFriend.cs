/*
 * Hides a flash 0.1 seconds after it is enabled, or at once when Shoot receives 10000.
 */
using UnityEngine;

public class MuzzleFlashFriend : MonoBehaviour
{
    private float m_showTime;
    private float m_lastTime;

    private void Awake()
    {
        m_showTime = 0.1f;
    }

    void Shoot(int shootCount)
    {
        if (shootCount == 10000)
            gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Time.time - m_lastTime > m_showTime)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Each enable restarts the window that Update checks.
        m_lastTime = Time.time;
    }
}
