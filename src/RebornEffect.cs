/*
 * Tilts an effect back 90 degrees and asks TimerUtil to call DestoryInTime, which hides it three
 * seconds after waking and after each later enable.
 */
using UnityEngine;

public class RebornEffect : MonoBehaviour
{
    private float m_effecttime;

    private void Awake()
    { 
        transform.rotation = transform.rotation * Quaternion.Euler(-90, 0, 0);
        m_effecttime = 3f;
        TimerUtil.In(m_effecttime, DestoryInTime);
    }

    private void DestoryInTime()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        gameObject.SetActive(true);
        TimerUtil.In(m_effecttime, DestoryInTime);
    }
}
