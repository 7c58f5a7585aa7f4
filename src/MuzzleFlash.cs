/*
 * Hides a muzzle flash 0.1 seconds after it is enabled.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    private float m_showTime;
    private float m_lastTime;

    private void Awake()
    {
        m_showTime = 0.1f;
    }

    private void Update()
    {
        if (!gameObject.activeSelf || !gameObject.activeInHierarchy)
            return;
		if (Time.time - m_lastTime > m_showTime)
		{
			gameObject.SetActive(false);
		}
    }

    private void OnEnable()
    {
        // Restarts the 0.1 second window each time the flash is shown again.
        m_lastTime = Time.time;
    }

}
