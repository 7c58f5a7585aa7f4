/*
 * Drives a one-off camera close-up on the main camera, started and ended by global events.
 * CAMERA_FEATURE_BEGIN aims the camera at a point raised by m_hoffset and switches LateUpdate into
 * RotTo. Each frame, rotation and field of view then ease toward their targets and snap once
 * within 0.1. After both settle, the state becomes Wait and the camera is held there.
 * CAMERA_FEATURE_END restores the local Euler angles captured in Awake and a field of view of 45,
 * then destroys this component, so a close-up can run only once per instance.
 */
using UnityEngine;

public class CameraFeatureCtl : MonoBehaviour {

    public float m_hoffset = 3;
    public float m_rSpeed = 5;
    /// <summary>
    /// Grows by m_Aspeed per second while the field of view is converging, so the FOV lerp
    /// accelerates the longer it runs.
    /// </summary>
    public float m_fovSpeed = 1;
    public float m_Aspeed = 5;

    private float m_fovTo = 20;
    private float m_fovFrom = 45;

    // Use this for initialization
    void Awake () {
        vp_GlobalEvent<Vector3>.Register(EventName.CAMERA_FEATURE_BEGIN, FeatureBegin);
        vp_GlobalEvent.Register(EventName.CAMERA_FEATURE_END, FeatureEnd);
        m_mainCam = Camera.main.transform;
        // Captured once at Awake; the end of a close-up restores exactly these local angles.
        m_localEuler = Camera.main.transform.localEulerAngles;
    }

    void OnDestroy()
    {
        vp_GlobalEvent<Vector3>.Unregister(EventName.CAMERA_FEATURE_BEGIN, FeatureBegin);
        vp_GlobalEvent.Unregister(EventName.CAMERA_FEATURE_END, FeatureEnd);
    }
    private Quaternion m_tarRot;
    private Transform m_mainCam;
    private int rotate;
    private void FeatureBegin(Vector3 target)
    {
        // The aim point is m_hoffset units above the target. The direction is taken from the
        // camera's position when the event arrives.
        Vector3 fwd = target + new Vector3(0, m_hoffset, 0) - m_mainCam.position;
        m_tarRot = Quaternion.LookRotation(fwd);
        rotate = (int)RoteType.RotTo;
    }
    private void FeatureEnd()
    {
        rotate = (int)RoteType.RotFrom;
    }
    Vector3 m_localEuler = Vector3.zero;
    // Update is called once per frame
    void LateUpdate () {
        if (rotate == (int)RoteType.RotTo)
        {
            float dt = Quaternion.Angle(m_mainCam.rotation, m_tarRot);
            if ( dt > 0.1f)
            {
                // Slerp with a factor of m_rSpeed * deltaTime closes a fixed fraction of the
                // remaining angle each frame. At 60 fps with speed 5, that is about 8% per frame,
                // so the 0.1 degree snap ends the approach.
                m_mainCam.rotation =  Quaternion.Slerp(m_mainCam.rotation, m_tarRot, m_rSpeed * Time.deltaTime);
            }
            else
            {
                m_mainCam.rotation = m_tarRot;
            }
            float fovdt = Mathf.Abs(Camera.main.fieldOfView - m_fovTo);
            if (fovdt > 0.1f)
            {
                // With defaults at 60 fps, m_fovSpeed goes 1 → about 1.08 on the first frame and
                // about 6 after one second, so the lerp factor rises from about 0.018 to 0.1 per
                // frame.
                m_fovSpeed += m_Aspeed * Time.deltaTime;
                Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, m_fovTo, m_fovSpeed * Time.deltaTime);
            }
            else
            {
                Camera.main.fieldOfView = m_fovTo;
            }
            // Wait is not handled in LateUpdate, so the camera keeps its close-up pose until
            // FeatureEnd.
            if (dt <= 0.1f && fovdt <= 0.1f)
            {
                rotate = (int)RoteType.Wait;
            }
        }
        else if(rotate == (int)RoteType.RotFrom)
        {
            Camera.main.transform.localEulerAngles = m_localEuler;
            Camera.main.fieldOfView = m_fovFrom;
            rotate = 0;
            // Removes only this component, not the camera; registrations are released in
            // OnDestroy.
            Destroy(this);
        }
	}

    enum RoteType
    {
        None = 0, //无旋转
        RotTo,
        Wait,
        RotFrom
    }
}
