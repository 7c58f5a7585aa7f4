/*
 * Controls the camera's parent node. It rotates the node from drag input, clamps pitch and yaw to
 * a window around the starting angles, and runs an optional aim assist. The assist cycles through
 * states: Detect sphere-casts for an enemy and locks a point on it. Move eases the root toward
 * that point, and Detect and Move alternate each frame. None waits 0.25 s before returning to
 * Detect. FixedUpdate can ease the root back to a fixed centre pose while touch input is disabled.
 * On the game-success event, the root rotates and slides toward a set victory pose. The controller
 * also answers GETCAMARE with itself so other code can reach it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// 镜头旋转和角度限制
/// </summary>
public class CameraRootController
    : MonoBehaviour
{
    AssistAimStatus aimStatus = AssistAimStatus.Detect;

    [HideInInspector]
    public float m_cameraSpeedFactor;//镜头左右旋转系数

    /// <summary>
    /// Not read by the code shown here.
    /// </summary>
    public float m_cameraSpeedFactorCsv;

    private Vector3 m_RootAngle;                                        //相机父节点角度
    private float m_cameraMoveSpeed = 50;
    /// <summary>
    /// Local-position target for the victory slide, computed in Awake.
    /// </summary>
    private Vector3 m_vectoyPosition;

    /// <summary>
    /// Victory pitch of -8 degrees; EventGameSucess rotates the x axis toward this value.
    /// </summary>
    private Vector3 m_vectoyRotation;

    /// <summary>
    /// Signed per-axis angle that EventGameSucess computes and lerpRotation unwinds over its
    /// duration.
    /// </summary>
    private Vector3 m_RotationDis = new Vector3(0, 0, 0);

    private Transform m_transform;

    /// <summary>
    /// Starting local angles; clamp limits are relative to these, and angle offsets sent to other
    /// code subtract them.
    /// </summary>
    private Vector3 m_limitOrgAngles;
    public Vector3 m_limitAnglesUp;
    public Vector3 m_limitAnglesDown;

    /// <summary>
    /// Setting the speed stores it as a truncated integer in the player's touch sensitivity and
    /// saves player data on every set. For example, 62.7 is saved as 62, while the field keeps
    /// 62.7.
    /// </summary>
    public float CameraMoveSpeed
    {
        get
        {
            return m_cameraMoveSpeed;
        }
        set
        {
            PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen = (int)value;
            m_cameraMoveSpeed = value;
            SaveManager.Instance.SavePlayerData(PlayerDataManager.GetInstance().P_playerData);
        }
    }

    public Vector3 RootAngle
    {
        set
        {
            m_RootAngle = value;
        }

    }

    void Awake()
    {
        m_transform = transform;
        // A saved sensitivity of zero or below is ignored, so the default of 50 stays in effect.
        if ((int)(PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen) > 0)
        {
            m_cameraMoveSpeed = (int)(PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen);
        }
        // Built from the transform's axes at Awake: one unit back, 0.45 down and 0.25 to the left.
        m_vectoyPosition = (-transform.forward * 1) + (-transform.up * 0.45f) + (-transform.right * 0.25f);
        m_vectoyRotation = new Vector3(-8, 0, 0);
        m_RotationDis = new Vector3(0, 0, 0);
        this.RegisterAll();
    }

    private void RegisterAll()
    {
        vp_GlobalEvent<int>.Register(EventName.SIGHTENEMY, Aimed);
        vp_GlobalEventReturn<CameraRootController>.Register(EventName.GETCAMARE, GetCameraFunction);
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
    }

    void OnDestroy()
    {
        UnregisterAll();
    }

    private void UnregisterAll()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SIGHTENEMY, Aimed);
        vp_GlobalEventReturn<CameraRootController>.Unregister(EventName.GETCAMARE, GetCameraFunction);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
    }

    public virtual CameraRootController GetCameraFunction()
    {
        return this;
    }

    public float m_DownAngle;
    public float m_UpAngle;

    void Start()
    {
        m_RootAngle = transform.localEulerAngles;
        m_limitOrgAngles = transform.localEulerAngles;
        // Negates the inspector values, so the down limits are entered as positive magnitudes. For
        // example, (30, 40) becomes (-30, -40). Start runs only once, so the sign is flipped only
        // once.
        m_limitAnglesDown = new Vector3(-m_limitAnglesDown.x, -m_limitAnglesDown.y, 0);
        LoadConfig();

        CameraController = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();
        m_cameraSpeedFactor = CameraController.minFov / CameraController.maxFov;
        // Screen centre used to pick the target point closest to the crosshair.
        m_ScrennCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, Camera.main.transform.position.z);

        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
    }

    FPSCameraController CameraController;


    void Update()
    {
        if (PlayerDataManager.GetInstance().IsAssistAim)
        {
            switch (aimStatus)
            {
                case AssistAimStatus.None:
                    // The once flag keeps repeated None frames from starting more than one
                    // cooldown coroutine.
                    if (!once)
                    {
                        targetRot = Quaternion.identity;
                        once = true;
                        StartCoroutine(tick());
                    }
                    break;
                case AssistAimStatus.Detect:
                    AimDetect();
                    break;
                case AssistAimStatus.Move:
                    MoveAim();
                    break;
                default:
                    break;
            }
        }

    }

    void FixedUpdate()
    {
        UpdateToCenter();
    }

    public void RotateToCenter()
    {
        m_IsSmoothRotate = true;
        m_targetRotation = new Vector3(5, 0, 0);
    }

    bool m_IsSmoothRotate = false;
    private Vector3 m_targetRotation;
    /// <summary>
    /// Runs from FixedUpdate, where deltaTime is the fixed step. With a 0.02 s step, each call
    /// closes 20% of the remaining angle. Touch stays disabled until the root is within 4.5 degrees
    /// of the world rotation Euler(5, 0, 0). m_RootAngle is then resynced so the next drag starts
    /// from the settled pose.
    /// </summary>
    private void UpdateToCenter()
    {
        if (m_IsSmoothRotate)
        {
            BattleUIManager.Instance.SetTouchEnable(false);
            m_transform.rotation = Quaternion.Lerp(m_transform.rotation, Quaternion.Euler(m_targetRotation), Time.deltaTime * 10f);
            // Compares the rotations by angle, so the 0/360 wrap does not matter.
            if (Quaternion.Angle(m_transform.rotation, Quaternion.Euler(m_targetRotation)) < 4.5f)
            {
                BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_CameraRoot);
                BattleUIManager.Instance.SetTouchEnable(true);
                m_IsSmoothRotate = false;
                m_RootAngle = m_transform.localEulerAngles;
            }
        }
    }

    /// <summary>
    /// Ending a drag drops to None, so assist detection resumes only after the 0.25 s cooldown.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        m_bDraging = false;
        aimStatus = AssistAimStatus.None;
    }

    /// <summary>
    /// Clears the locked target; AimDetect does nothing while a drag is active.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        m_bDraging = true;
        m_TargetTransform = null;
    }

    bool once = false;

    IEnumerator tick()
    {
        yield return new WaitForSeconds(0.25f);
        aimStatus = AssistAimStatus.Detect;
        once = false;
    }

    float SphereRadius = 2f;
    float detectDistance = 100;
    RaycastHit hitInfo;
    Transform m_TargetTransform = null;
    private Transform m_bodyPosTr;
    bool m_bDraging = false;
    bool m_IsArrTarget;
    float aimAssistSpeed = 20;
    Quaternion targetRot = Quaternion.identity;
    Vector3 targetAngle = Vector3.zero;
    Vector3 m_ScrennCenter = Vector3.zero;
    private PlayerData m_playerData;

    /// <summary>
    /// Casts a sphere of radius 2 up to 100 units along the camera's view, against the Enemy layer
    /// only. Enemies with no HP, or within 5 units on the XZ plane, reset the assist to None. While
    /// no point is locked, it picks whichever projects nearer the screen centre: the HitPoint or
    /// the last BodyPoint. That point stays locked until cleared. The goal angle is the look
    /// rotation's Euler angles minus the camera's local angles.
    /// </summary>
    private void AimDetect()
    {


        if (m_bDraging)
        {
            return;
        }

        Transform camTransform = Camera.main.transform;
        if (Physics.SphereCast(new Ray(camTransform.position, camTransform.forward),
                               SphereRadius, out hitInfo, detectDistance,
                               1 << Layers.Enemy))
        {
            if (AimMoveEnable())
            {
                EnemyModel target = ColliderCache.Instance.GetRoot(hitInfo.collider.gameObject).GetComponent<EnemyModel>();
                Vector2 enemyPos = new Vector2(target.transform.position.x, target.transform.position.z);
                Vector2 playerPos = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
                float distans = Vector2.Distance(enemyPos, playerPos);
                if (target.Enemy_CurrentHp <= 0 || distans < 5)
                {
                    aimStatus = AssistAimStatus.None;
                    m_TargetTransform = null;
                    return;
                }

                if (target != null)
                {
                    if (m_TargetTransform == null)
                    {
                        if (target.BodyPoint.Length != 0)
                        {
                            m_bodyPosTr = target.BodyPoint[target.BodyPoint.Length - 1].transform;
                        }

                        else
                        {
                            LogSystem.Logger.LogError("target is null !");
                        }
                        if (Vector3.Distance(m_ScrennCenter, Camera.main.WorldToScreenPoint(target.HitPoint.transform.position)) >
                           Vector3.Distance(m_ScrennCenter, Camera.main.WorldToScreenPoint(m_bodyPosTr.position)))
                        {
                            m_TargetTransform = m_bodyPosTr;
                        }
                        else
                        {
                            m_TargetTransform = target.HitPoint.transform;
                        }


                    }

                    if (m_TargetTransform != null)
                    {
                        Vector3 relative = m_TargetTransform.position - Camera.main.transform.position;

                        targetRot = Quaternion.LookRotation(relative);

                        Vector3 roteuler = targetRot.eulerAngles - Camera.main.transform.localEulerAngles;

                        targetAngle = roteuler;

                        aimStatus = AssistAimStatus.Move;

                        m_IsArrTarget = false;
                    }
                }
            }
        }
    }

    bool m_IsAimed;

    /// <summary>
    /// Leaves the assist only when input is moving and a drag is active. Unless the sight reports
    /// aimed and the root is within 0.1 degrees of the goal, the state returns to Detect, so the
    /// goal is recomputed on alternate frames. The "CurAngle" offset is sent before this frame's
    /// Slerp, which closes a 20 * deltaTime fraction (about a third at 60 fps).
    /// </summary>
    private void MoveAim()
    {
        if (!AimMoveEnable() && m_bDraging)
        {
            aimStatus = AssistAimStatus.None;
            return;
        }

        if (m_IsAimed && 0.1f > Quaternion.Angle(transform.rotation, Quaternion.Euler(targetAngle)))
        {
            aimStatus = AssistAimStatus.None;
            m_IsArrTarget = true;
            m_TargetTransform = null;
        }
        else
        {
            aimStatus = AssistAimStatus.Detect;
        }
        m_RootAngle = transform.localEulerAngles;

        vp_GlobalEvent<Vector3>.Send("CurAngle", m_RootAngle - m_limitOrgAngles);
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(targetAngle), Time.deltaTime * aimAssistSpeed);
    }

    /// <summary>
    /// When the left mouse button is held, only mouse motion is checked and touches are skipped.
    /// Otherwise, any moved touch disables the assist. It is also disabled once the sight reports
    /// aimed and the root has already arrived.
    /// </summary>
    private bool AimMoveEnable()
    {
        bool ret = true;

        if (Input.GetMouseButton(0))
        {
            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            {
                ret = false;
            }
        }
        else if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    ret = false;
                }
            }
        }

        if (m_IsAimed && m_IsArrTarget)
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Only a value of 1 counts as aimed; any other value clears the flag.
    /// </summary>
    private void Aimed(int _value)
    {
        if (_value == 1)
        {
            m_IsAimed = true;
        }
        else
        { m_IsAimed = false; }
    }

    /// <summary>
    /// Fixed scales: 45 is replaced by the weapon's aim_angle on the first-person path, and 100 is
    /// used otherwise.
    /// </summary>
    void LoadConfig()
    {
        m_DownAngle = 45f;
        m_UpAngle = 100;
    }

    public float GetAngleUnit()
    {
        return 10;
    }

    public float GetSpeedUnit()
    {
        return 10;
    }

    public Vector3 GetAnglesUpUnit()
    {
        return new Vector3(10, 20, 0);
    }

    public Vector3 GetAnglesDownUnit()
    {
        return new Vector3(-10, -20, 0);
    }

    /// <summary>
    /// Does nothing after game over or for zero input. The step is input times scale times
    /// 2^(speed/50); pitch is also multiplied by yFactor and inverted. For example, with speed 50
    /// and scale 100, an input x of 0.01 turns yaw by +2 degrees. An input y of 0.01 turns pitch by
    /// -1 degree.
    /// </summary>
    public void UpDateCameraRoot(Vector2 _value)
    {
        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            return;
        }

        float _curType = 0;
        if (m_playerData.m_IsFirst)
        {
            m_cameraSpeedFactor = 1;
            m_DownAngle = (float)m_playerData.WeaponData.aim_angle;
            _curType = m_DownAngle;
        }
        else
        {
            m_cameraSpeedFactor = 1;
            _curType = m_UpAngle;
        }

        if (_value != Vector2.zero)
        {
            float _x = m_RootAngle.x - _value.y * (_curType * Mathf.Pow(2, m_cameraMoveSpeed / 50) * yFactor);
            _x = limitValue(_x, m_limitAnglesUp.x + m_limitOrgAngles.x, m_limitAnglesDown.x + m_limitOrgAngles.x, m_limitOrgAngles.x);
            float _y = m_RootAngle.y + _value.x * (_curType * Mathf.Pow(2, m_cameraMoveSpeed / 50));
            _y = limitValue(_y, m_limitAnglesUp.y + m_limitOrgAngles.y, m_limitAnglesDown.y + m_limitOrgAngles.y, m_limitOrgAngles.y);
            m_RootAngle = new Vector3(_x, _y, 0);
            transform.localEulerAngles = m_RootAngle;

            m_playerData.m_cureentOrAngles = m_RootAngle - m_limitOrgAngles;//减去原始角度
        }
    }

    /// <summary>
    /// Clamps with 360-degree wrap, because local Euler angles come back in 0–360. For example,
    /// with an origin of 0 and limits of ±30, 350 is over the top limit and more than 180 past the
    /// origin. It is retried as -10, which fits. A value of 100 clamps to 30, and 200 retries as
    /// -160, which clamps to -30.
    /// </summary>
    private float limitValue(float curvalue, float limitvalueup, float limitvaluedown, float limitOrg)
    {
        if (curvalue > limitvalueup)
        {
            if (curvalue > limitOrg + 180)
            {
                float _ret = limitValue(curvalue - 360, limitvalueup, limitvaluedown, limitOrg);
                // The 0.5 degree margin accepts the retried value when it lands on a limit up to
                // float error.
                if (_ret <= limitvalueup + 0.5f && _ret >= limitvaluedown - 0.5f)
                {
                    return _ret;
                }
            }
            return limitvalueup;
        }
        else if (curvalue < limitvaluedown)
        {
            if (curvalue < limitOrg - 180)
            {
                float _ret = limitValue(curvalue + 360, limitvalueup, limitvaluedown, limitOrg);
                if (_ret <= limitvalueup + 0.5f && _ret >= limitvaluedown - 0.5f)
                {
                    return _ret;
                }
            }
            return limitvaluedown;
        }
        return curvalue;
    }

    public void EventGameSucess()
    {
        Vector3 curangle = transform.localEulerAngles;
        // Chooses between d and d - 360 only. For example, with a current x of 10, d is 18 and
        // -342 gives 18. With 350, d is 358 and -2 gives -2.
        if (Mathf.Abs(curangle.x - m_vectoyRotation.x) < Mathf.Abs(curangle.x - m_vectoyRotation.x - 360))
        {
            m_RotationDis.x = curangle.x - m_vectoyRotation.x;
        }
        else
        {
            m_RotationDis.x = curangle.x - m_vectoyRotation.x - 360;
        }

        if (Mathf.Abs(curangle.y - m_limitOrgAngles.y) < Mathf.Abs(curangle.y - m_limitOrgAngles.y - 360))
        {
            m_RotationDis.y = curangle.y - m_limitOrgAngles.y;
        }
        else
        {
            m_RotationDis.y = curangle.y - m_limitOrgAngles.y - 360;
        }
        m_RotationDis.z = curangle.z - m_limitOrgAngles.z;

        // Started by name with a 1 second duration. The position slide runs for 3 seconds
        // alongside it.
        StartCoroutine("lerpRotation", 1f);
        StartCoroutine(InterpolationChange(gameObject, m_vectoyPosition, Vector3.zero, 3.0f));
    }

    /// <summary>
    /// Extra multiplier applied only to pitch in UpDateCameraRoot.
    /// </summary>
    public float yFactor = 0.5f;
    /// <summary>
    /// Each frame turns in local space by the frame's share of -m_RotationDis and cancels the
    /// current roll, so the full offset is removed over about _value seconds.
    /// </summary>
    IEnumerator lerpRotation(float _value)
    {
        float tim = _value;
        while (tim > 0)
        {
            tim -= Time.deltaTime;
            transform.Rotate(new Vector3(-m_RotationDis.x * Time.deltaTime / _value, -m_RotationDis.y * Time.deltaTime / _value, -transform.localEulerAngles.z));
            yield return null;
        }
    }

    /// <summary>
    /// Moves localPosition toward m_vectoyPosition with a factor of _time * deltaTime (about 0.05
    /// per frame at 60 fps for 3 seconds). The _position argument only gates the move by being
    /// non-zero.
    /// </summary>
    IEnumerator InterpolationChange(GameObject _gameobject, Vector3 _position, Vector3 _rotation, float _time)
    {
        float tim = _time;
        while (tim > 0)
        {
            tim -= Time.deltaTime;
            if (_position != Vector3.zero)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, m_vectoyPosition, _time * Time.deltaTime);
            }
            yield return null;
        }
    }

    private enum AssistAimStatus
    {
        None,

        Detect,

        Move,

        Finish

    }
}
