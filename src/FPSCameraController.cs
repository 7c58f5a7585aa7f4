/*
 * Drives the main camera's view effects: field-of-view blends between first- and third-person
 * views, recoil kicks and their easing back, explosion shakes, a left/right shoulder offset, a
 * victory zoom, and a slow-motion orbit around the last bullet. Event handlers are registered in
 * Awake and removed in OnDestroy. Start captures the original local angle and position that the
 * recoil, explosion and bullet effects return to. Update runs the per-frame parts in a fixed
 * order: side move, bullet orbit, explosion, recoil return, positional shake, then the FOV blend.
 * Several of these write the same transform's localEulerAngles, so a later step in a frame can
 * overwrite an earlier one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LogSystem;

/// <summary>
/// 镜头抖动 镜头控制器
/// </summary>
public class FPSCameraController : MonoBehaviour
{
    private const string Player = "Police";
    public Transform followTarget;

    /// <summary>
    /// Bounds that clamp every FOV write in Update and in the victory coroutines; CameraMoveFirst
    /// and CameraMoveThird overwrite them for each view change.
    /// </summary>
    public float minFov = 15f;
    public float maxFov = 45f;

    /// <summary>
    /// Victory zoom angles: GameSucessBegin's step is derived from the distance to 40, and
    /// GameSucessEnd's step from 40 minus 50.
    /// </summary>
    private float m_VectoryFovBegin = 40f;
    private float m_vectoryFovEnd = 50f;
    /// <summary>
    /// The Update blend moves FOV by the whole min–max range divided by this each second, so a
    /// blend takes about this many seconds; SetSmooth writes it.
    /// </summary>
    public float sensitivity = 0.25f;
    /// <summary>
    /// The recoil values below are overwritten from the weapon data on every ShootFire, so these
    /// initial values only matter before the first shot.
    /// </summary>
    public float m_MaxupValue = 3f;
    public float m_upValue = 0.3f; //后座力大小;
    public float m_dowmValue = 0.1f; //向下晃动最小值;
    public float m_shakeValue = 0.3f;//纵向偏移范围
    protected float m_curshakeTime = 2.5f;
    public float m_back_speed = 0.25f;  //后座力恢复速度

    private Transform m_parentTransform;
    public Transform m_transform;//摄像机transform

    /// <summary>
    /// Scratch angle that Shake and UpdateShakeBack refill each time, with x and y mapped into
    /// -180..180 for comparison with m_OrignAngle.
    /// </summary>
    public Vector3 m_CurAngle;
    public Vector3 m_OrignAngle;
    public Vector3 m_OrignPosition;//摄像机原始位置

    /// <summary>
    /// The left position is the start position; the right position is 1.3 units along local -x from
    /// it, and EventCameraMove picks one as m_TargetPosition.
    /// </summary>
    public Vector3 m_LeftPosition;
    public Vector3 m_RightPosition;
    public Vector3 m_TargetPosition;
    /// <summary>
    /// Per-frame step reused by UpdateRLMove; only its x is non-zero.
    /// </summary>
    private Vector3 m_moveper_value;

    /// <summary>
    /// Set by EventCameraMove and cleared by UpdateRLMove once within 0.05 of the target x.
    /// </summary>
    private bool m_IsCameraMove = false;

    /// <summary>
    /// While true, Update steps FOV toward minFov (first person) or maxFov (third person) and
    /// clears it at the bound.
    /// </summary>
    public bool m_ChangeCamera = false;

    /// <summary>
    /// Chooses the direction of the Update FOV blend and whether side moves are allowed.
    /// </summary>
    public bool IsFirst = true;

    public float smooth;

    /// <summary>
    /// Forces a 15-degree aim FOV in CameraMoveFirst; that method resets it to false after every
    /// call.
    /// </summary>
    private bool m_IsRPG;

    /// <summary>
    /// Weapon recoil factor that scales the pitch limit checked in Shake.
    /// </summary>
    public float m_recoil;

    //delta shack
    public Vector3 m_deltaShackOrgPos;
    /// <summary>
    /// While m_IsDeltaShack is true, UpDateposition puts the camera at m_deltaShackOrgPos plus
    /// m_deltaPos every frame.
    /// </summary>
    public Vector3 m_deltaOrgRotation;
    public Vector3 m_deltaPos = Vector3.zero;
    public bool m_IsDeltaShack = false;

    //爆炸震屏相关
    private bool m_isExplosion = false;
    /// <summary>
    /// Starting amplitudes in degrees for shake type 1 and type 2; m_ShakeFactor shrinks the
    /// amplitude at each reversal.
    /// </summary>
    private float maxShake = 0.75f;
    private float axeShake = 1f;
    private Vector3 shakeRotate;
    private Vector3 shakeBaseRotate;
    private float m_ShakeFactor = 0.7f; //ShakeModify

    /// <summary>
    /// Signed pitch speed of the explosion shake; m_preFactor shrinks it at each reversal, like the
    /// amplitude.
    /// </summary>
    private float m_preValue;
    private float m_limitTime;
    private float ShakeValue;
    private float m_preFactor = 0.7f; //preModify

    /// <summary>
    /// False from the end of a recoil kick until UpdateShakeBack reaches the original angle.
    /// </summary>
    private bool m_IsBackToNormal = true;

    //Shoot射击相关
    private bool m_IsLastBullet = false;
    #region ModelControlPanel

    /// <summary>
    /// Cached by CameraMoveFirst for the weapon's aim FOV.
    /// </summary>
    private PlayerData m_playerdata;

    public void SetIsFirst(bool _value)
    {
        this.IsFirst = _value;
    }
    public void SetSmooth(float _value)
    {
        sensitivity = _value;
    }
    public float GetSmooth()
    {
        return sensitivity;
    }
    /// <summary>
    /// Fixed step sizes; neither reads any field.
    /// </summary>
    public float GetSmoothUnit()
    {
        return 0.5f;
    }
    public float GetFovUnit()
    {
        return 10f;
    }
    #endregion

    /// <summary>
    /// Registration in Awake pairs with removal in OnDestroy, so no handler stays registered after
    /// the object is destroyed.
    /// </summary>
    void Awake()
    {
        RegisterAll();
    }
    void OnDestroy()
    {
        UnregisterAll();
    }
    //----------事件------------
    /// <summary>
    /// 事件注册
    /// </summary>
    void RegisterAll()
    {
        // Each Register here has an Unregister with the same name and delegate in UnregisterAll; a
        // new handler needs both.
        vp_GlobalEvent<int>.Register(EventName.MOVEDIR, EventCameraMove);
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent<int, Vector3>.Register(EventName.SHAKECAMERA, EventExplosionShake);//自爆和斧头回旋震动
        vp_GlobalEvent<int>.Register("MessageType", EventMessageHandle);
        vp_GlobalEvent<float>.Register(EventName.BULLETTARGETDIS, EventTargetDis);
        vp_GlobalEvent<float>.Register(EventName.BULLETCLOSE, EventGetClose);
    }
    /// <summary>
    /// 事件反注册
    /// </summary>
    void UnregisterAll()
    {
        vp_GlobalEvent<int>.Unregister(EventName.MOVEDIR, EventCameraMove);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent<int, Vector3>.Unregister(EventName.SHAKECAMERA, EventExplosionShake);
        vp_GlobalEvent<int>.Unregister("MessageType", EventMessageHandle);
        vp_GlobalEvent<float>.Unregister(EventName.BULLETTARGETDIS, EventTargetDis);
        vp_GlobalEvent<float>.Unregister(EventName.BULLETCLOSE, EventGetClose);
    }
    void Start()
    {
        // The root is looked up by name; when it is absent, m_parentTransform stays null and
        // EventExplosionShake then skips its distance check.
        var root = GameObject.Find("CameraRoot");
        if (root != null)
        {
            followTarget = root.transform;
            m_parentTransform = followTarget;
        }
        // localEulerAngles come back in 0..360, so they are mapped into -180..180 before being
        // compared with normalized current angles; for example, 350 becomes -10.
        m_OrignAngle = this.transform.localEulerAngles;
        //角度修正
        m_OrignAngle = AngleCorrect(m_OrignAngle);
        m_OrignPosition = this.transform.localPosition;
        // Vector3.left is -x, so with an origin at x 0 the right position lies at x -1.3.
        m_RightPosition = m_OrignPosition + Vector3.left * 1.3f;
        m_LeftPosition = m_OrignPosition;
        m_TargetPosition = m_LeftPosition;
        m_CurAngle = m_OrignAngle;
        m_transform = this.transform;
        smooth = 0.25f;
        maxFov = 45f;
        // The camera starts at the wide 45-degree third-person FOV.
        Camera.main.fieldOfView = maxFov;
        shakeRotate = new Vector3(5f, 0f, 0f);
        m_isExplosion = false;

        //Bullet镜头展示前背景

        RotateDir = -1;
        RotateSpeef = 0.01f;
        m_bulletPosiotion = new Vector3(0f, -0.005f, -0.6f);
        // Shake and ShootFire read the shot counter through this cached component, so it must
        // exist on the same object.
        m_shoot = GetComponent<Shoot>();
    }


    private Vector3 AngleCorrect(Vector3 _orgAngles)
    {
        _orgAngles.x = AngleReset(_orgAngles.x);
        _orgAngles.y = AngleReset(_orgAngles.y);
        _orgAngles.z = AngleReset(_orgAngles.z);
        return _orgAngles;
    }
    /// <summary>
    /// Applies a single wrap, so inputs between -540 and 540 end in -180..180; for example, 270
    /// becomes -90 and -200 becomes 160.
    /// </summary>
    private float AngleReset(float _value)
    {
        if (_value > 180f)
        {
            _value -= 360f;
        }
        if (_value < -180f)
        {
            _value += 360f;
        }
        return _value;
    }

    public void CameraMoveVectory()
    {

    }

    #region 第一第三人称改变
    /// <summary>
    /// 第一第三人称切换
    /// </summary>
    public void CameraMoveFirst(int _type)
    {
        // Type 0 clears the RPG flag, type 1 sets it and zooms to the 15-degree first-person view,
        // and type 2 or any other value does nothing.
        switch (_type)
        {
            case 0:
                m_IsRPG = false;
                break;
            case 1:
                m_IsRPG = true;
                this.CameraMoveFirst();
                break;
            case 2:
                break;
        }
    }
    /// <summary>
    /// 第一人称
    /// </summary>
    public void CameraMoveFirst()
    {
        // The player's data is fetched through a global event; its weapon's aim_fov is the
        // first-person target.
        m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (IsFirst)
        {
            m_ChangeCamera = false;
            // Worked example: FOV 45 to target 20 gives a speed of -1.5 × 25 = -37.5. Applied over
            // the 0.5-second time, that is -75 degrees per second, so the target is reached in
            // about 0.33 s, and the clamp holds it there until the coroutine snaps to the target.
            float _targetFov = (float)m_playerdata.WeaponData.aim_fov;
            if (m_IsRPG)
            {
                _targetFov = 15f;
            }
            float _orgFov = Camera.main.fieldOfView;
            float _speed = 1.5f;
            minFov = 0f;
            maxFov = 0f;
            if (_orgFov > _targetFov)
            {
                _speed *= -1f;
                minFov = _targetFov;
                maxFov = _orgFov;
            }
            else
            {
                minFov = _orgFov;
                maxFov = _targetFov;
            }
            _speed *= (maxFov - minFov);
            StartCoroutine(CameraMoveFov(_targetFov, _speed, 0.5f, this.minFov, this.maxFov, 0.25f));
        }
        else
        {
            // Coming from third person, no coroutine starts; instead Update blends down from 45 to
            // the aim FOV.
            m_ChangeCamera = true;
            minFov = (float)m_playerdata.WeaponData.aim_fov;
            if (m_IsRPG)
            {
                minFov = 15f;
            }
            maxFov = 45f;
        }
        // The view is marked first person and broadcast on the "IsFirst" event after either
        // branch.
        IsFirst = true;
        vp_GlobalEvent<bool>.Send("IsFirst", IsFirst);
        m_IsRPG = false;
    }
    /// <summary>
    /// 第三人称
    /// </summary>
    public void CameraMoveThird()
    {
        // Update then blends up to 45, starting from the minFov left by the last first-person
        // switch.
        m_IsRPG = false;
        m_ChangeCamera = true;
        maxFov = 45f;
        IsFirst = false;
        vp_GlobalEvent<bool>.Send("IsFirst", IsFirst);
    }
    /// <summary>
    /// 镜头视野缩小渐变
    /// </summary>
    IEnumerator CameraMoveFov(float _targetFov, float _speed, float _time, float _down, float _up, float _delay)
    {
        // A zoom-in first waits _delay seconds; it then adds _speed/_time per second for _time
        // seconds, clamped to [_down, _up], and finally snaps to the target.
        float fov = Camera.main.fieldOfView;
        if (fov > _targetFov)
        {
            float delay = _delay;
            while (delay > 0f)
            {
                delay -= Time.deltaTime;
                yield return null;
            }
        }
        float tim = _time;

        while (tim > 0f)
        {
            tim -= Time.deltaTime;
            fov += _speed * Time.deltaTime / _time;
            fov = Mathf.Clamp(fov, _down, _up);
            Camera.main.fieldOfView = fov;
            yield return null;
        }
        Camera.main.fieldOfView = _targetFov;
    }
    #endregion

    #region 射击
    public void ShootFire()
    {

        // Recoil parameters are reloaded from the current weapon on every shot, so a weapon change
        // takes effect at the next ShootFire.
        PlayerData _playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        this.m_MaxupValue = (float)_playerdata.WeaponData.max_value;
        this.m_back_speed = (float)_playerdata.WeaponData.back_speed;
        this.m_dowmValue = (float)_playerdata.WeaponData.down_value;
        this.m_upValue = (float)_playerdata.WeaponData.up_value;
        this.m_shakeValue = (float)_playerdata.WeaponData.shake_value;

        this.m_CurAngle = m_transform.localEulerAngles;
        this.m_recoil = (float)_playerdata.WeaponData.Weapon_recoil;

        // StartCoroutine runs Shake up to its first yield at once, so Shake reads the shot count
        // before the increment below; the first three shots, counts 0 to 2, add no yaw.
        RecoilEffect(); //投票器抖动
        this.GetComponent<Shoot>().Fire();
        m_shoot.m_shootCount++;
    }
    public void ChangeWeapon()
    {
        GetComponent<Shoot>().InitByData();
    }

    /// <summary>
    /// Zeroes the shot counter, so the yaw-free first shots of Shake apply again.
    /// </summary>
    private void CountRecover()
    {
        m_shoot.m_shootCount = 0;
    }

    //后座力抖动
    public void RecoilEffect()
    {
        // With 1.5, Shake runs three frames, because its timer drops by 0.5 per frame, not by
        // deltaTime.
        StartCoroutine("Shake", 1.5f);
    }

    IEnumerator Shake(float _value)
    {
        // Pitch kick is drawn from [down, up] and yaw from the original yaw ± shake_value; each is
        // spread in thirds over three frames.
        float shakeX = Random.Range(m_dowmValue, m_upValue);
        float shakeY = Random.Range(m_OrignAngle.y - m_shakeValue, m_OrignAngle.y + m_shakeValue);
        if (m_shoot.m_shootCount < 3)
        {
            shakeY = m_OrignAngle.y;
        }

        // Current pitch and yaw are mapped into -180..180 so the limit test below compares like
        // ranges.
        if (m_transform.localEulerAngles.x > 180f)
        {
            m_CurAngle.x = m_transform.localEulerAngles.x - 360f;
        }
        else if (m_transform.localEulerAngles.x < -180f)
        {
            m_CurAngle.x = m_transform.localEulerAngles.x + 360f;
        }
        else
        {
            m_CurAngle.x = m_transform.localEulerAngles.x;
        }

        if (m_transform.localEulerAngles.y > 180f)
        {
            m_CurAngle.y = m_transform.localEulerAngles.y - 360f;
        }
        else if (m_transform.localEulerAngles.y < -180f)
        {
            m_CurAngle.y = m_transform.localEulerAngles.y + 360f;
        }
        else
        {
            m_CurAngle.y = m_transform.localEulerAngles.y;
        }

        // Caps the climb: for example, with an original pitch of 0, max_value 3 and recoil 1, the
        // limit is 3. At a current pitch of -2.8 with a kick of 0.3, |-3.1| exceeds 3, so the
        // pitch kick becomes 0 and only the yaw applies.
        if (Mathf.Abs(m_CurAngle.x - shakeX) > Mathf.Abs(m_OrignAngle.x - m_MaxupValue * m_recoil))
        {
            shakeX = 0;
        }
        float tim = _value;
        m_curshakeTime = tim;
        while (tim > 0f)
        {
            yield return null;
            tim -= 0.5f;
            m_curshakeTime = tim;
            // Rotating about Vector3.left by a positive amount lowers x, so each frame adds a
            // third of shakeX of upward pitch.
            m_transform.Rotate(Vector3.left, 0.5f / _value * shakeX);
            m_transform.Rotate(Vector3.up, 0.5f / _value * shakeY);
        }
        // Once the kick ends, UpdateShakeBack starts easing the camera back to the original angle.
        m_IsBackToNormal = false;
    }
    /// <summary>
    /// Returns a fixed 2.5, not the running m_curshakeTime.
    /// </summary>
    public float GetShakeTime()
    {
        return 2.5f;
    }
    #endregion
    #region 中途震动相关
    void Update()
    {
        UpdateRLMove();
        BulletCameraUpdate(); //子弹镜头相关更新
        UpdateExplosion();
        UpdateShakeBack();
        UpDateposition();
        // The bound check comes before the step, so one more clamped step runs on the frame the
        // bound is reached. For example, with a range of 30 and sensitivity 0.25, the FOV moves
        // 120 degrees per second.
        if (m_ChangeCamera)//第一第三人称视野更改的方法
        {
            if (IsFirst)
            {
                float fov = Camera.main.fieldOfView;
                if (fov <= minFov)
                {
                    m_ChangeCamera = false;
                }
                fov -= Mathf.Abs(maxFov - minFov) / sensitivity * Time.deltaTime;
                fov = Mathf.Clamp(fov, minFov, maxFov);
                Camera.main.fieldOfView = fov;
            }
            else
            {
                float fov = Camera.main.fieldOfView;
                if (fov >= maxFov)
                {
                    m_ChangeCamera = false;
                }
                fov += Mathf.Abs(maxFov - minFov) / sensitivity * Time.deltaTime;
                fov = Mathf.Clamp(fov, minFov, maxFov);
                Camera.main.fieldOfView = fov;
            }
        }
    }

    public void UpDateposition()
    {
        // The screen-shock singleton is advanced every frame from here, whether or not a delta
        // shake is active.
        ShockScreenCtrl.Instance.Update();
        if (m_IsDeltaShack)
        {
            m_transform.localPosition = m_deltaShackOrgPos + m_deltaPos;
        }
    }
    //震动和坐标改变
    public void BeginDetlaShack()
    {
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        m_IsDeltaShack = true;
        m_deltaPos = Vector3.zero;
        m_deltaShackOrgPos = m_transform.localPosition;
        m_deltaOrgRotation = m_transform.eulerAngles;
    }
    /// <summary>
    /// Replaces the offset instead of adding to it; each value is relative to the position recorded
    /// by BeginDetlaShack.
    /// </summary>
    public void AddDetlaPos(Vector3 _pos)
    {
        m_deltaPos = _pos;
    }
    //震动和坐标改变
    public void EndDetlaShack()
    {
        // The position is restored only if a delta shake was running, so a second call leaves the
        // transform alone.
        BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
        if (m_IsDeltaShack)
        {
            m_deltaPos = Vector3.zero;
            m_transform.localPosition = m_deltaShackOrgPos;
        }
        m_IsDeltaShack = false;
    }
    #endregion

    /// <summary>
    /// 后座力抖动回弹
    /// </summary>
    private void UpdateShakeBack()//后座力回转恢复原始位置
    {
        if (!m_IsBackToNormal)
        {
            // Within 0.08 degrees on both axes the angle counts as returned; each axis steps
            // toward the original without overshooting, and roll is forced to 0.
            float erro = 0.08f;//误差
            // Each axis steps m_back_speed * 100 degrees per second toward the original angle, no
            // further than it. With a back_speed of 0.25 at 60 fps, that is about 0.42 per frame.
            float _speed = m_back_speed * Time.deltaTime * 100f;
            if (m_transform.localEulerAngles.x > 180f)
            {
                m_CurAngle.x = m_transform.localEulerAngles.x - 360f;
            }
            else if (m_transform.localEulerAngles.x < -180f)
            {
                m_CurAngle.x = m_transform.localEulerAngles.x + 360f;
            }
            else
            {
                m_CurAngle.x = m_transform.localEulerAngles.x;
            }

            if (m_transform.localEulerAngles.y > 180f)
            {
                m_CurAngle.y = m_transform.localEulerAngles.y - 360f;
            }
            else if (m_transform.localEulerAngles.y < -180f)
            {
                m_CurAngle.y = m_transform.localEulerAngles.y + 360f;
            }
            else
            {
                m_CurAngle.y = m_transform.localEulerAngles.y;
            }
            if (m_CurAngle.x - m_OrignAngle.x > erro)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x - Mathf.Min(_speed, m_CurAngle.x - m_OrignAngle.x), m_transform.localEulerAngles.y, 0);

            }
            if (m_CurAngle.x - m_OrignAngle.x < -erro)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x + Mathf.Min(_speed, m_OrignAngle.x - m_CurAngle.x), m_transform.localEulerAngles.y, 0);

            }
            if (m_CurAngle.y - m_OrignAngle.y > erro)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x, m_transform.localEulerAngles.y - Mathf.Min(_speed, m_CurAngle.y - m_OrignAngle.y), 0);

            }
            if (m_CurAngle.y - m_OrignAngle.y < -erro)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x, m_transform.localEulerAngles.y + Mathf.Min(_speed, m_OrignAngle.y - m_CurAngle.y), 0);

            }

            // On arrival the angle snaps to the exact original. The shot counter resets only after
            // more than three shots, so after a short burst the next shot continues the count.
            if ((Mathf.Abs(m_CurAngle.y - m_OrignAngle.y) < erro) && (Mathf.Abs(m_CurAngle.x - m_OrignAngle.x) < erro))
            {
                m_IsBackToNormal = true;
                m_transform.localEulerAngles = m_OrignAngle;
                if (m_shoot.m_shootCount > 3)
                {
                    m_shoot.m_shootCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Side moves only happen in third person: a negative value targets the left (original)
    /// position, and zero or a positive value targets the right one.
    /// </summary>
    void EventCameraMove(int _value)
    {
        int _int = _value;
        m_moveper_value = Vector3.zero;
        if (!IsFirst)
        {
            if (_int < 0)
            {
                m_TargetPosition = m_LeftPosition;
            }
            else
            {
                m_TargetPosition = m_RightPosition;
            }
            m_IsCameraMove = true;
        }
    }
    /// <summary>
    /// Each frame closes a tenth of the remaining x gap until within 0.05, then snaps to the full
    /// _value.
    /// </summary>
    IEnumerator MoveCamera(Vector3 _value)
    {
        while (Mathf.Abs(m_transform.localPosition.x - _value.x) > 0.05f)
        {
            if (_value.x > 0)
            {
                Vector3 _dis;
                _dis.x = Mathf.Abs(m_transform.localPosition.x - _value.x) / 10;
                _dis.y = 0;
                _dis.z = 0;
                m_transform.localPosition = m_transform.localPosition + _dis;
            }
            else
            {
                Vector3 _dis;
                _dis.x = Mathf.Abs(m_transform.localPosition.x - _value.x) / 10;
                _dis.y = 0;
                _dis.z = 0;
                m_transform.localPosition = m_transform.localPosition - _dis;
            }
            yield return null;
        }
        m_transform.localPosition = _value;
    }

    /// <summary>
    /// Each frame moves a tenth of the remaining x gap, so a 1.3 gap shrinks by 0.9 per frame and
    /// stops after about 31 frames at under 0.05 away. There is no final snap, and the speed
    /// depends on frame rate.
    /// </summary>
    void UpdateRLMove()
    {
        if (m_IsCameraMove)
        {
            m_moveper_value.x = Mathf.Abs(m_transform.localPosition.x - m_TargetPosition.x) / 10;
            m_moveper_value.y = 0f;
            m_moveper_value.z = 0f;
            if (m_TargetPosition.x > m_transform.localPosition.x)
            {
                m_transform.localPosition = m_transform.localPosition + m_moveper_value;
            }
            else
            {
                m_transform.localPosition = m_transform.localPosition - m_moveper_value;
            }
            if (Mathf.Abs(m_transform.localPosition.x - m_TargetPosition.x) < 0.05f)
            {
                m_IsCameraMove = false;
            }
        }
    }

    #region 游戏成功演出
    void EventGameSucess()
    {
        // When zoomed in below 30 degrees the victory zoom waits 0.4 s, otherwise 0.1 s.
        if (Camera.main.fieldOfView < 30)
        {
            TimerUtil.In(0.4f, GameSucess);
        }
        else
        {
            TimerUtil.In(0.1f, GameSucess);
        }
    }

    void GameSucess()
    {
        // The per-frame FOV step is fixed here as the distance from 40 times this frame's
        // deltaTime. GameSucessBegin then adds it every frame for about a second, clamped to
        // [minFov, maxFov].
        float _speed = (Camera.main.fieldOfView - m_VectoryFovBegin) * Time.deltaTime / 1f;
        StartCoroutine("GameSucessBegin", _speed);
    }
    IEnumerator GameSucessBegin(float _value)
    {
        float tim = 1f;

        while (tim > 0f)
        {
            tim -= Time.deltaTime;
            float fov = Camera.main.fieldOfView;
            fov += _value;
            fov = Mathf.Clamp(fov, minFov, maxFov);
            Camera.main.fieldOfView = fov;

            yield return null;
        }
        // The second step is -10 times one frame's deltaTime; at 60 fps that is about -0.17 per
        // frame, or roughly -10 over the second, clamped.
        float _value1 = (m_VectoryFovBegin - m_vectoryFovEnd) * Time.deltaTime / 1f;
        StartCoroutine("GameSucessEnd", _value1);
    }

    IEnumerator GameSucessEnd(float _value)
    {
        float tim = 1f;
        while (tim > 0f)
        {
            tim -= Time.deltaTime;
            float fov = Camera.main.fieldOfView;
            fov += _value;
            fov = Mathf.Clamp(fov, minFov, maxFov);
            Camera.main.fieldOfView = fov;

            yield return null;
        }
    }
    #endregion
    //------------EventDefine-------------

    //自爆和斧头回旋镖震动
    void EventExplosionShake(int _type, Vector3 pos)
    {
        // Shakes more than 25 units from the camera root are ignored.
        if (m_parentTransform && Vector3.Distance(m_parentTransform.position, pos) > 25)
        {
            return;
        }
        shakeRotate = Vector3.zero;
        shakeBaseRotate = m_transform.localEulerAngles;
        m_isExplosion = true;
        if (_type == 1)//自爆
        {
            ShakeValue = maxShake;
        }
        else if (_type == 2)//斧头回旋镖
        {
            ShakeValue = axeShake;
        }
        else
        {
            return;
        }
        // The starting pitch speed is 70% of the amplitude.
        m_preValue = ShakeValue * m_preFactor;
    }
    /// <summary>
    /// 震屏Update
    /// </summary>
    void UpdateExplosion()
    {
        if (m_isExplosion)
        {
            if (Mathf.Abs(ShakeValue) < 0.25f || Mathf.Abs(m_preValue) < 0.08f)
            {
                m_transform.localEulerAngles = m_OrignAngle;
                m_isExplosion = false;
                return;
            }

            if (shakeRotate.x > 0 && ShakeValue > 0)
            {
                if (shakeRotate.x > ShakeValue)
                {
                    if (ShakeValue > 0)
                    {
                        // These sign branches only set the magnitude; the line after each forces
                        // the new sign.
                        ShakeValue = Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }
                    else
                    {
                        ShakeValue = -(Mathf.Abs(ShakeValue) * m_ShakeFactor);
                    }
                    ShakeValue = -1f * Mathf.Abs(ShakeValue);
                    m_preValue = -1f * Mathf.Abs(m_preValue) * m_preFactor;
                }
            }
            else if (shakeRotate.x < 0 && ShakeValue < 0)
            {
                if (shakeRotate.x < ShakeValue)
                {
                    if (ShakeValue > 0)
                    {
                        ShakeValue = Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }
                    else
                    {
                        ShakeValue = -(Mathf.Abs(ShakeValue) * m_ShakeFactor);
                    }
                    ShakeValue = Mathf.Abs(ShakeValue);
                    m_preValue = Mathf.Abs(m_preValue) * m_preFactor;
                }
            }
            // deltaTime is capped at 0.008, so one frame moves at most 0.8 times the speed and a
            // slow frame cannot jump past the amplitude by much.
            m_limitTime = Time.deltaTime;
            if (m_limitTime > 0.008f)
            {
                m_limitTime = 0.008f;
            }
            shakeRotate.x += m_preValue * m_limitTime * 100f;
            if (shakeRotate.x > 300f)
            {
                shakeRotate.x = shakeRotate.x - 360f;
            }
            // The offset is applied on top of the angle recorded when the shake started.
            m_transform.localEulerAngles = shakeRotate + shakeBaseRotate;
        }
    }
    //最后一枪回旋自旋视角功能2019 0320
    #region //Bullet
    private Transform m_bulllet, m_bullletCameraRoot;
    private Vector3 m_bulletPosiotion;
    private float m_BulletTargetDis;
    private int RotateDir;
    private float RotateSpeef;
    private float RotateY;
    private Shoot m_shoot;
    void EventLastbullet()
    {
        // The bullet and its BulletCameraRoot child are fetched once and cached; without a bullet
        // the method logs an error and returns before any state changes.
        if ((m_bulllet == null) || (m_bulllet == null))
        {
            m_bulllet = vp_GlobalEventReturn<Transform>.Send(EventName.GETBULLET);
            if (m_bulllet != null)
            {
                m_bullletCameraRoot = m_bulllet.Find("BulletCameraRoot");
            }
            else
            {
                LogSystem.Logger.LogError("m_bulllet is null");
                return;
            }
        }
        Camera.main.fieldOfView = 15f;
        // Time is slowed to 1% and the camera is reparented under the bullet's camera root, reset
        // to the original angle, and lerped toward m_bulletPosiotion; BeginRotate then enables the
        // orbit.
        Time.timeScale = 0.01f;
        AudioMusicManager.PauseAllEffect();
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        RotateSpeef = 0.05f;
        RotateY = 0;
        m_bullletCameraRoot.localRotation = Quaternion.Euler(Vector3.zero);
        gameObject.transform.SetParent(m_bullletCameraRoot);
        gameObject.transform.localEulerAngles = m_OrignAngle;
        GameCommomHandle.GetInstance().LerpPosition(gameObject.transform, m_bulletPosiotion, 0.05f,0.0001f, BeginRotate);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_BulletLine);
        // The orbit direction follows the sign of the camera's local x, read right after the lerp
        // is started.
        if (gameObject.transform.localPosition.x < 0f)
        {
            RotateDir = -1;
        }
        else
        {
            RotateDir = 1;
        }
        
    }
    private void BeginRotate()
    {
        m_IsLastBullet = true;   
    }
    void EventTargetDis(float _value)
    {
        m_BulletTargetDis = _value;
        // The orbit speed is inversely proportional to the target distance; for example, a
        // distance of 10 gives 0.05 degrees per frame.
        RotateSpeef = 0.5f / m_BulletTargetDis;
        EventLastbullet();
    }
    void EventGetClose(float _value)
    {
        // Only a value of exactly 0 speeds the orbit up, to 0.5 degrees per frame.
        if (0f == _value)
        {
            RotateSpeef = 0.5f;
        }
    }

    public void BulletCameraUpdate()
    {
        if (m_IsLastBullet)
        {
            // RotateY grows by a fixed amount per frame, not scaled by deltaTime, so slow motion
            // does not slow it; it stops once past 6 degrees, for example after 13 frames at 0.5.
            if (Mathf.Abs(RotateY) > 6f)
            {
                return;
            }
            RotateY += RotateSpeef * RotateDir;
            m_bullletCameraRoot.localRotation = Quaternion.Euler(0f, RotateY, 0f);
        }
    }
    private void EventMessageHandle(int _msgType)
    {
        // Message 0 ends the bullet view; other values are ignored.
        if (0 == _msgType)
        {
            EventLastbulletEnd();
        }
    }
    void EventLastbulletEnd()
    {
        // Ends the bullet view: cancels the lerp, sets time to 20% speed, returns the camera under
        // the root, and restores the view after 0.14 via TimerUtil.
        GameCommomHandle.GetInstance().CancelLerpPosition();
        Time.timeScale = 0.2f;
        m_IsLastBullet = false;
        gameObject.transform.SetParent(m_parentTransform);
        TimerUtil.In(0.14f, EventTimeRecor);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECTCLOSE, GameDefine.E_EffectType.E_BulletLine);
    }
    void EventTimeRecor()
    {
        // The camera returns to the current shoulder position and the original angle, and normal
        // time resumes.
        gameObject.transform.localPosition = m_TargetPosition;
        gameObject.transform.localRotation = Quaternion.Euler(m_OrignAngle);
        Time.timeScale = 1f;
    }
    #endregion

}
