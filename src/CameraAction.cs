/*
 * Runs a scripted shot on a child camera that starts as a copy of the main camera. InitCamera
 * loads a config row by ID, picks a target object and leaves the camera disabled. PlayAction then
 * enables it and, after three independent delays, moves, rotates and changes its field of view
 * toward that target, each either instantly or by coroutine. m_AcmeraAcionOver turns true at once,
 * or after disenableTime when the camera is switched off again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CameraAction : MonoBehaviour
{
    //camera ID
    int m_ID;
    /// <summary>
    /// -1 disables the action, 0 targets the main camera, and 1 targets the scene object named
    /// "Cam_" plus m_targetObj.
    /// </summary>
    int m_Enable;
    int m_targetObj;
    float m_moveSpeed;
    /// <summary>
    /// For the move, rotate and FOV types alike, 0 applies instantly, 1 animates over frames, and 2
    /// or any other value does nothing.
    /// </summary>
    int m_moveType;
    float m_moveDelay;
    float m_TargetFOV;
    float m_ChangeTime = 0;
    int m_ChangeType;
    float m_ChangeDelay = 0;
    float m_rotateSpeed;
    int m_rotateType;
    float m_rotateDelay;
    float m_FadeIn;
    float m_FadeOut;
    float m_disenableTime;

    GameObject m_TarGameObject;

    Camera m_camera;
    Quaternion m_targetRotation;
    Color m_color;
    Image m_backImage;
    float m_curFadeAlpha = 0;
    int m_FadeDir = 1;

    public bool m_AcmeraAcionOver;


    private void Awake()
    {
        // Copying the main camera's pose and field of view makes the shot start exactly where the
        // player's view is.
        m_camera = GetComponentInChildren<Camera>();
        m_camera.transform.eulerAngles = Camera.main.transform.eulerAngles;
        m_camera.transform.position = Camera.main.transform.position;
        m_camera.fieldOfView = Camera.main.fieldOfView;
        m_backImage = GetComponentInChildren<Image>();
        m_color = GUI.color;
        
    }
    private void OnDestroy()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void LoadCameraConfig(int _ID)
    {
        // The config is keyed by the ID as a string, so ID 12 reads row "12".
        m_Enable = CameraConfig.Instance().getIntById(_ID + "", "Enable");
        m_targetObj = CameraConfig.Instance().getIntById(_ID + "", "targetObj");
        m_moveSpeed = CameraConfig.Instance().getFloatById(_ID + "", "moveSpeed");
        m_moveType = CameraConfig.Instance().getIntById(_ID + "", "moveType");
        m_moveDelay = CameraConfig.Instance().getFloatById(_ID + "", "moveDelay");
        m_TargetFOV = CameraConfig.Instance().getFloatById(_ID + "", "TargetFOV");
        m_ChangeTime = CameraConfig.Instance().getFloatById(_ID + "", "ChangeTime");
        m_ChangeType = CameraConfig.Instance().getIntById(_ID + "", "ChangeType");
        m_ChangeDelay = CameraConfig.Instance().getFloatById(_ID + "", "ChangeDelay");
        m_rotateType = CameraConfig.Instance().getIntById(_ID + "", "rotateType");
        m_rotateSpeed = CameraConfig.Instance().getFloatById(_ID + "", "rotateSpeed");
        m_rotateDelay = CameraConfig.Instance().getFloatById(_ID + "", "rotateDelay");
        m_FadeIn = CameraConfig.Instance().getFloatById(_ID + "", "FadeIn");
        m_FadeOut = CameraConfig.Instance().getFloatById(_ID + "", "FadeOut");
        m_disenableTime = CameraConfig.Instance().getFloatById(_ID + "", "disenableTime");
        switch (m_Enable)
        {
            case -1:
                break;
            case 0:
                m_camera.transform.eulerAngles = Camera.main.transform.eulerAngles;
                m_TarGameObject = Camera.main.transform.gameObject;
                break;
            case 1:
                // If no such object exists, the target stays null and the delayed move and rotate
                // are skipped, while the FOV change still runs.
                m_TarGameObject = GameObject.Find("Cam_" + m_targetObj);
                if (m_TarGameObject == null)
                {
                    LogSystem.Logger.LogWarning("get Cam_ failed !");
                }
                break;
            default:
                break;
        }
    }
    public void InitCamera(int _ID)
    {
        LoadCameraConfig(_ID);
        switch (m_Enable)
        {
            // A disabled entry returns before the FOV copy, the camera disable and the fade-image
            // setup below.
            case -1:

                LogSystem.Logger.LogWarning("DisAble !");
                return;
            case 0:
                m_camera.transform.eulerAngles = Camera.main.transform.eulerAngles;
                break;
            case 1:
                break;
            default:
                break;
        }
        m_camera.fieldOfView = Camera.main.fieldOfView;
        m_camera.enabled = false;
        if (m_FadeIn < 0 && m_FadeOut < 0)
        {
            m_backImage.enabled = false;
        }
    }

    /// <summary>
    /// Called by timer after disenableTime; it hides the shot camera and marks the action finished
    /// for CameraManager.GetActionIsOver.
    /// </summary>
    void Disablecamera()
    {
        m_camera.enabled = false;
        m_AcmeraAcionOver = true;
    }

    public void PlayAction()
    {
        switch (m_Enable)
        {
            case -1:
                LogSystem.Logger.LogWarning("DisAble !");
                break;
            case 0:
            case 1:
            default:
                // With a positive disenableTime the action counts as running until Disablecamera
                // fires; otherwise it is reported finished at once while its movements still play.
                if (m_disenableTime > 0)
                {
                    m_AcmeraAcionOver = false;
                    TimerUtil.In(m_disenableTime, Disablecamera);
                }
                else 
                {
                    m_AcmeraAcionOver = true;
                }
                m_camera.enabled = true;
                // The delays are independent. For example, moveDelay 0.5, rotateDelay 1 and
                // ChangeDelay 0 start the FOV change first, the move half a second later and the
                // rotation after one second.
                TimerUtil.In(m_moveDelay, DelayMoveAction);
                TimerUtil.In(m_rotateDelay, DelayRotateAction);
                TimerUtil.In(m_ChangeDelay, DelayFovAction);
                break;
        }
    }

    void DelayMoveAction()
    {
        if (m_TarGameObject == null)
            return;
        MoveToTarget(m_TarGameObject.transform.position, m_moveType, m_moveSpeed);
    }

    void DelayRotateAction()
    {
        if (m_TarGameObject == null)
            return;
        RotateToTarget(m_TarGameObject.transform, m_rotateType, m_rotateSpeed);
    }

    void DelayFovAction()
    {
        FovToTarget(m_TargetFOV, m_ChangeType, m_ChangeTime);
    }

    public void MoveToTarget(Vector3 _target, int _type, float _time = 0)
    {
        switch (_type)
        {
            case 0:
                m_camera.transform.position = _target;
                break;
            case 1:
                StartCoroutine(MoveCamera(_target, _time));
                break;
            case 2:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The target position is a copied value, so later movement of the target is not followed. Each
    /// frame closes the fraction deltaTime * _time of the remaining gap (speed 3 at 60 frames per
    /// second is about 5%), an ever-slowing approach that stops within 0.05 units.
    /// </summary>
    IEnumerator MoveCamera(Vector3 _targetPosition, float _time)
    {
        while (Vector3.Distance(_targetPosition, m_camera.transform.position) > 0.05f)
        {
            m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, _targetPosition, Time.deltaTime * _time);
            yield return null;
        }
    }

    public void RotateToTarget(Transform _target, int _type, float _time = 0)
    {
        switch (_type)
        {
            case 0:
                m_camera.transform.eulerAngles = _target.eulerAngles;
                break;
            case 1:
                StopCoroutine("RorateCamera");
                StartCoroutine(RorateCamera(_target, _time));
                break;
            case 2:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Unlike the move, this reads the target Transform every frame, so it follows a target that
    /// keeps turning. It uses the same fraction-per-frame slowing and ends once the two Euler-angle
    /// vectors are 1 or less apart.
    /// </summary>
    IEnumerator RorateCamera(Transform _target, float _time)
    {
        while (Vector3.Distance(m_camera.transform.eulerAngles, _target.eulerAngles) > 1f)
        {
            m_camera.transform.rotation = Quaternion.Lerp(m_camera.transform.rotation, _target.rotation, Time.deltaTime * _time);
            yield return null;
        }
    }

    public void CameraFadeIn()
    {
        m_FadeDir = 1;
        StartCoroutine(FadeCamera(1));
    }
    public void CameraFadeOut()
    {
        m_FadeDir = -1;
        StartCoroutine(FadeCamera(0));
    }

    /// <summary>
    /// Alpha moves 0.1 per frame and stops once it is within 0.05 of the target.
    /// </summary>
    IEnumerator FadeCamera(float _target)
    {
        while (Mathf.Abs(m_curFadeAlpha - _target) > 0.05f)
        {
            // The colour's RGB comes from GUI.color each frame, and only its alpha is replaced
            // before it goes onto the back image.
            m_color = GUI.color;
            m_curFadeAlpha += m_FadeDir * 0.1f;
            m_color.a = m_curFadeAlpha;
            m_backImage.color = m_color;
            yield return null;
        }
    }

    /// <summary>
    /// Sorts the current and target FOV into _down and _up. For example, current 60 and target 40
    /// give _down 40, _up 60 and a total change of -20.
    /// </summary>
    void FovToTarget(float _TargetFOV, int _ChangeType, float _ChangeTime = 0)
    {
        float _Fov;
        float _down;
        float _up;
        float _dir = 1;
        if (_TargetFOV > m_camera.fieldOfView)
        {
            _up = _TargetFOV;
            _down = m_camera.fieldOfView;
        }
        else
        {
            _up = m_camera.fieldOfView;
            _down = _TargetFOV;
            _dir = -1;
        }
        // Signed total change of the field of view.
        _Fov = _dir * (_up - _down);
        switch (_ChangeType)
        {
            case 0:
                m_camera.fieldOfView = _TargetFOV;
                break;
            case 1:
                // The signed change goes in as the speed with a zero delay, so the narrowing wait
                // in CameraMoveFov never runs from here.
                StartCoroutine(CameraMoveFov(_TargetFOV, _Fov, _ChangeTime, _down, _up, 0));
                break;
            case 2:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds _speed * deltaTime / _time per frame, spreading the whole change over _time seconds:
    /// -20 over 2 seconds at 0.02 per frame is -0.2 a frame for 100 frames. The clamp keeps
    /// overshoot inside the start/target range, and the final line snaps to the exact target; a
    /// _time of 0 or less skips the loop and snaps at once.
    /// </summary>
    IEnumerator CameraMoveFov(float _targetFov,float _speed,float _time,float _down ,float _up, float _delay)
    {
        float _fov = m_camera.fieldOfView;
        if (_fov > _targetFov)
        {
            float _wait = _delay;
            while (_wait > 0)
            {
                _wait -= Time.deltaTime;
                yield return null;
            }
        }
        float _tim = _time;
        while (_tim > 0)
        {
            _tim -= Time.deltaTime;
            _fov += (_speed * Time.deltaTime) / _time;
            _fov = Mathf.Clamp(_fov, _down, _up);
            m_camera.fieldOfView = _fov;
            yield return null;
        }
        m_camera.fieldOfView = _targetFov;
    }
}
