/*
 * Zooms the UI camera's field of view between 50 and 40 over half a second whenever the global
 * UICameraMoveFov event fires. The value true zooms in to 40, and false zooms out to 50.
 */
using UnityEngine;
using System.Collections;

public class UIPlayercameracontroller : MonoBehaviour
{
    private Camera m_camera = null;
    private float m_maxfov = 50f;
    private float m_minfov = 40f;
    void Awake()
    {
        vp_GlobalEvent<bool>.Register("UICameraMoveFov", MoveFov);
    }
    void OnDestroy()
    {
        vp_GlobalEvent<bool>.Unregister("UICameraMoveFov", MoveFov);
    }
    // Use this for initialization
    void Start()
    {
        m_camera = gameObject.GetComponent<Camera>();
    }

    public void MoveFov(bool _value)
    {
        float tmpspeed = m_maxfov - m_minfov;
        float _targetFov = m_maxfov;
        if (_value)
        {
            tmpspeed *= -1;
            _targetFov = m_minfov;
        }
        StartCoroutine(MoveFovStep(_targetFov, tmpspeed, 0.5f, m_maxfov, m_minfov));
    }

    /// <summary>
    /// Moves the angle by speed/_time per second for _time seconds, clamped between the limits.
    /// With a speed of -10 and _time of 0.5, it changes by -20 per second and goes from 50 to 40.
    /// Each call starts its own coroutine without stopping any that is running.
    /// </summary>
    IEnumerator MoveFovStep(float _targetFov, float speed, float _time , float maxfov , float minfov )
    {		
        float tim = _time;
		float curFov = m_camera.fieldOfView;
        while (tim > 0)
		{
			tim-=Time.deltaTime;
			curFov += speed*Time.deltaTime/_time;
            curFov = Mathf.Clamp(curFov, minfov, maxfov);
            m_camera.fieldOfView = curFov;
            yield return null;
        }
    }

}
