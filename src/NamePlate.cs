/*
 * Drives a world-space plate over one enemy. A creation event passes in the EnemyModel; the plate
 * then caches its child objects and subscribes to that enemy's sighting and HP-change events.
 * Aimed stores the sight value in m_lastAimed, and in DARK_KILL mode it runs a timed scan whose
 * ScanDone result fills m_enemyState, while ChangeHP sets the blood bar. Every 0.1 seconds
 * LateUpdate calls ScheduleShow, which puts the plate above the head facing the camera and picks
 * the visible parts from mode, aim, scan result and HP. Nothing updates until Create has set a
 * loaded enemy.
 */
using UnityEngine;
using UnityEngine.UI;

public class NamePlate : MonoBehaviour
{
  private EnemyModel m_enemyModel;
  private Transform m_namePlate;
  private Text m_nameT;
  private Text m_levelT;
  private Image m_bloodImg;
  private Transform m_head;
  /// <summary>
  /// Last value from SIGHTENEMY, tested against 1 (aimed) and 0 (not aimed) by both update paths.
  /// </summary>
  private int m_lastAimed;
  private Transform m_eiconbg;
  private Vector3 m_Rotate;
  private GameModeManager.E_MODE m_CurMode;
  private Transform eiconNotTarget;
  private Transform eiconTarget;
  public PlayerData m_PlayerData;
  private bool m_IsScanDone;
  private ScanEnemyUI m_ScanUI;
  private float m_ScanTime;
  public Texture2D m_tex;
  private NamePlate.EnemyState m_enemyState;
  /// <summary>
  /// Earliest time LateUpdate may refresh again. Awake seeds it with the current time.
  /// </summary>
  private float m_time;

  private void Awake()
  {
    this.m_time = Time.time;
    // Only the creation event can be registered here; the per-enemy events need the EnemyModel
    // that Create receives.
    vp_TargetEvent<EnemyModel>.Register(this.transform, EventName.ENEMY_NAME_CREATE, new System.Action<EnemyModel>(this.Create));
  }

  /// <summary>
  /// Binds the plate to enemy e and fixes the scan length at 2 seconds. Both plate roots start
  /// hidden, and the update logic reveals them later.
  /// </summary>
  private void Create(EnemyModel e)
  {
    this.m_CurMode = (GameModeManager.E_MODE) GameModeManager.GameMode;
    this.m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
    this.m_enemyState = NamePlate.EnemyState.T_None;
    Transform transform1 = vp_GlobalEventReturn<Transform>.Send(EventName.SCANENEMYTYPE);
    if ((bool) (Object) transform1)
      this.m_ScanUI = transform1.GetComponent<ScanEnemyUI>();
    this.m_ScanTime = 2f;
    this.m_enemyModel = e;
    this.m_head = this.m_enemyModel.HitPoint.transform;
    this.m_namePlate = this.transform.Find("namePlate");
    this.m_namePlate.gameObject.SetActive(false);
    this.m_eiconbg = this.transform.Find("EiconbgCav");
    this.m_eiconbg.gameObject.SetActive(false);
    Transform transform2 = this.m_namePlate.transform.Find("Panel/name");
    this.m_nameT = transform2.GetComponent<Text>();
    Transform transform3 = this.m_namePlate.transform.Find("Panel/level");
    this.m_levelT = transform3.GetComponent<Text>();
    Transform transform4 = this.m_namePlate.transform.Find("Panel/blood");
    this.m_bloodImg = transform4.GetComponent<Image>();
    this.m_bloodImg.fillAmount = 1f;
    Transform eiconbgPanel1 = this.m_namePlate.transform.Find("EiconbgPanel");
    // In DARK_KILL this panel is forced on after ShowIcon even for types that ShowIcon hid,
    // because eiconTarget and eiconNotTarget are found inside it.
    this.ShowIcon(eiconbgPanel1);
    if (this.m_CurMode == GameModeManager.E_MODE.DARK_KILL)
      eiconbgPanel1.gameObject.SetActive(true);
    this.eiconNotTarget = eiconbgPanel1.Find("eiconNotTarget");
    this.eiconTarget = eiconbgPanel1.Find("eiconTarget");
    Transform eiconbgPanel2 = this.m_eiconbg.transform.Find("EiconbgPanel");
    this.ShowIcon(eiconbgPanel2);
    vp_TargetEvent<int>.Register(this.m_enemyModel.gameObject, EventName.SIGHTENEMY, new System.Action<int>(this.Aimed));
    vp_TargetEvent<float>.Register(this.m_enemyModel.gameObject, EventName.CHANGEENEMYHP, new System.Action<float>(this.ChangeHP));
    this.m_nameT.text = this.m_enemyModel.enemy_name;
    this.m_levelT.text = "等级" + (object) this.m_enemyModel.enemy_LV;
    this.m_Rotate = new Vector3(0.0f, 180f, 0.0f);

    // In battle mode a boss gets no plate; deactivating the whole object also stops LateUpdate
    // from running.
    if (GlobalData.CurModeType == EN_MODETYPE.E_Battle && e.IsBoss())
    {
      this.gameObject.SetActive(false);
    }
    else
    {
      this.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Only types 2, 3, 4 and 6 have an icon. For those the panel is shown and the child named eicon
  /// plus the type is enabled, so type 3 enables eicon3. Any other type hides the panel.
  /// </summary>
  private void ShowIcon(Transform eiconbgPanel)
  {
    switch (this.m_enemyModel.enemy_type)
    {
      case 2:
      case 3:
      case 4:
      case 6:
        eiconbgPanel.gameObject.SetActive(true);
        eiconbgPanel.Find("eicon" + (object) this.m_enemyModel.enemy_type).gameObject.SetActive(true);
        break;
      default:
        eiconbgPanel.gameObject.SetActive(false);
        break;
    }
  }

  private void ChangeHP(float _hp)
  {
    // Fill is HP over max HP clamped to 0..1. With enemy_HP 200: 30 gives 0.15, -10 gives 0, and
    // 250 gives 1.
    this.m_bloodImg.fillAmount = Mathf.Min(1f, Mathf.Max(0.0f, _hp / this.m_enemyModel.enemy_HP));
  }

  private void LateUpdate()
  {
    // Throttles refreshes to one per 0.1 seconds and skips them while the object is inactive.
    if (!this.gameObject.activeSelf || (double) Time.time <= (double) this.m_time)
      return;
    this.m_time = Time.time + 0.1f;
    this.ScheduleShow();
  }

  protected void ScheduleShow()
  {
    if (!(bool) (Object) this.m_enemyModel || !this.m_enemyModel.Loaded)
      return;
    this.UpdatePR(this.transform);
    if (this.m_CurMode == GameModeManager.E_MODE.DARK_KILL)
      this.UpdatePlteDarkKillType();
    else
      this.UpdatePlateNorType();
    // At HP 0 or below both parts are hidden after the mode update, overriding whatever that
    // update just showed.
    if ((double) this.m_enemyModel.Enemy_CurrentHp > 0.0)
      return;
    if (this.m_eiconbg.gameObject.activeSelf)
      this.m_eiconbg.gameObject.SetActive(false);
    if (!this.m_namePlate.gameObject.activeSelf)
      return;
    this.m_namePlate.gameObject.SetActive(false);
  }

  private void UpdatePlteDarkKillType()
  {
    if (!this.m_IsScanDone)
    {
      // T_Scaning has no case in ShowScanBytype and falls to its default, so while scanning the
      // plate stays hidden, the same as for T_None.
      if (this.m_lastAimed == 1)
        this.ShowScanBytype(NamePlate.EnemyState.T_Scaning);
      else if (this.m_lastAimed == 0)
        this.ShowScanBytype(NamePlate.EnemyState.T_None);
    }
    else if (this.m_PlayerData.WeaponData.wpn_type != WeaponType.AWP || !this.m_PlayerData.m_IsFirst)
      this.m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
    // A dead enemy clears the scan readout, and for type 9 it also turns the warning off. A living
    // type 9 turns the warning on once the player manager reports a shot.
    if ((double) this.m_enemyModel.Enemy_CurrentHp <= 0.0)
    {
      this.m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
      if (this.m_enemyModel.enemy_type == 9)
        this.m_ScanUI.ShowWarning(false);
    }
    else if (this.m_enemyModel.enemy_type == 9 && PlayerDataManager.GetInstance().m_IsPlayerShoot)
      this.m_ScanUI.ShowWarning(true);
    // The kill counter is hidden only while the AWP and m_IsFirst condition holds.
    if (this.m_PlayerData.m_IsFirst && this.m_PlayerData.WeaponData.wpn_type == WeaponType.AWP)
      this.m_ScanUI.ShowKillNum(false);
    else
      this.m_ScanUI.ShowKillNum(true);
  }

  private void UpdatePlateNorType()
  {
    // When not aimed, the full plate appears only at low health. At 10 of 100 HP the ratio is
    // 0.10, which is not above 0.15, so the plate shows and the icon hides. At 20 of 100 the ratio
    // is 0.20, so only the icon shows.
    if (this.m_lastAimed == 0)
    {
      if ((double) this.m_enemyModel.Enemy_CurrentHp / (double) this.m_enemyModel.enemy_HP > 0.150000005960464)
      {
        if (this.m_namePlate.gameObject.activeSelf)
          this.m_namePlate.gameObject.SetActive(false);
        if (this.m_eiconbg.gameObject.activeSelf)
          return;
        this.m_eiconbg.gameObject.SetActive(true);
      }
      else
      {
        // At zero HP this branch changes nothing, and ScheduleShow then hides both parts.
        if ((double) this.m_enemyModel.Enemy_CurrentHp <= 0.0)
          return;
        if (!this.m_namePlate.gameObject.activeSelf)
          this.m_namePlate.gameObject.SetActive(true);
        if (!this.m_eiconbg.gameObject.activeSelf)
          return;
        this.m_eiconbg.gameObject.SetActive(false);
      }
    }
    else
    {
      // When aimed, the full plate shows and the icon hides. The early return means this runs only
      // on the switch to aimed.
      if (this.m_namePlate.gameObject.activeSelf)
        return;
      this.m_namePlate.gameObject.SetActive(true);
      this.m_eiconbg.gameObject.SetActive(false);
    }
  }

  private void UpdatePR(Transform t)
  {
    // Types 13, 14 and 21 sit 1.2 units above the hit point; all other types sit 0.55 units above
    // it.
    if (this.m_enemyModel.enemy_type == 13 || this.m_enemyModel.enemy_type == 14 || this.m_enemyModel.enemy_type == 21)
      t.position = this.m_head.position + Vector3.up * 1.2f;
    else
      t.position = this.m_head.position + Vector3.up * 0.55f;
    if ((bool) (Object) Camera.main)
      t.LookAt(Camera.main.transform.position);
    // After LookAt the forward axis points at the camera, and this 180-degree yaw turns it to
    // point away. The yaw is also applied when no main camera exists.
    t.Rotate(this.m_Rotate);
  }

  protected void Aimed(int aimed)
  {
    if (this.m_CurMode == GameModeManager.E_MODE.DARK_KILL)
    {
      // Sighting counts only with an AWP and m_IsFirst set. Otherwise m_lastAimed is forced to 0,
      // so the dark-kill plate stays hidden.
      if (this.m_PlayerData.WeaponData.wpn_type != WeaponType.AWP || !this.m_PlayerData.m_IsFirst)
      {
        this.m_lastAimed = 0;
      }
      else
      {
        this.m_lastAimed = aimed;
        // Once a result exists, aiming only shows or clears that result on the scan UI.
        if (this.m_enemyState == NamePlate.EnemyState.T_Target || this.m_enemyState == NamePlate.EnemyState.T_NotTarget || this.m_enemyState == NamePlate.EnemyState.T_Dead)
        {
          if (!(bool) (Object) this.m_ScanUI)
            return;
          if (aimed == 1)
          {
            this.m_ScanUI.ShowScanUI((ScanEnemyUI.EnemyType) this.m_enemyState);
          }
          else
          {
            this.m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
          }
        }
        else
        {
          if (aimed == 1)
          {
            if ((bool) (Object) this.m_ScanUI)
              this.m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_Scaning);
          }
          else if ((bool) (Object) this.m_ScanUI)
            this.m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
          // A timer is queued only when no scan has finished and none is running. Losing aim
          // resets the state to T_None and asks TimerUtil to cancel ScanDone callbacks by that
          // name.
          if (this.m_lastAimed == 1)
          {
            if (this.m_IsScanDone || this.m_enemyState == NamePlate.EnemyState.T_Scaning)
              return;
            this.m_enemyState = NamePlate.EnemyState.T_Scaning;
            TimerUtil.In(this.m_ScanTime, new TimerUtil.Callback(this.ScanDone));
          }
          else
          {
            this.m_enemyState = NamePlate.EnemyState.T_None;
            TimerUtil.CancelAll("ScanDone");
          }
        }
      }
    }
    else
      this.m_lastAimed = aimed;
  }

  /// <summary>
  /// Type 9 resolves to T_Target and every other type to T_NotTarget. The result is then shown on
  /// the plate right away.
  /// </summary>
  private void ScanDone()
  {
    this.m_IsScanDone = true;
    if (this.m_enemyModel.enemy_type == 9)
    {
      this.m_enemyState = NamePlate.EnemyState.T_Target;
    }
    else
    {
      this.m_enemyState = NamePlate.EnemyState.T_NotTarget;
    }
    this.ShowScanBytype(this.m_enemyState);
  }

  /// <summary>
  /// Each showing case acts only while the plate is hidden, and the default case acts only while it
  /// is shown. Repeated calls every tick therefore change nothing once the state is reached.
  /// </summary>
  private void ShowScanBytype(NamePlate.EnemyState _type)
  {
    switch (_type)
    {
      case NamePlate.EnemyState.T_NotTarget:
        if (this.m_namePlate.gameObject.activeSelf)
          break;
        this.m_namePlate.gameObject.SetActive(true);
        this.m_eiconbg.gameObject.SetActive(true);
        this.eiconTarget.gameObject.SetActive(false);
        this.eiconNotTarget.gameObject.SetActive(true);
        break;
      case NamePlate.EnemyState.T_Target:
        if (this.m_namePlate.gameObject.activeSelf)
          break;
        this.m_namePlate.gameObject.SetActive(true);
        this.m_eiconbg.gameObject.SetActive(true);
        this.eiconTarget.gameObject.SetActive(true);
        this.eiconNotTarget.gameObject.SetActive(false);
        break;
      default:
        if (!this.m_namePlate.gameObject.activeSelf)
          break;
        this.m_namePlate.gameObject.SetActive(false);
        this.m_eiconbg.gameObject.SetActive(false);
        break;
    }
  }

  /// <summary>
  /// The per-enemy events are unregistered only if Create ran and the enemy still exists.
  /// </summary>
  protected void OnDestroy()
  {
    vp_TargetEvent<EnemyModel>.Unregister((object) this.transform, EventName.ENEMY_NAME_CREATE, new System.Action<EnemyModel>(this.Create));
    if (!(bool) (Object) this.m_enemyModel)
      return;
    vp_TargetEvent<int>.Unregister((object) this.m_enemyModel.gameObject, EventName.SIGHTENEMY, new System.Action<int>(this.Aimed));
    vp_TargetEvent<float>.Unregister((object) this.m_enemyModel.gameObject, EventName.CHANGEENEMYHP, new System.Action<float>(this.ChangeHP));
  }

  /// <summary>
  /// Values are cast by number to ScanEnemyUI.EnemyType in Aimed, so both enums must keep the same
  /// order.
  /// </summary>
  private enum EnemyState
  {
    T_None,
    T_Scaning,
    T_NotTarget,
    T_Target,
    T_Dead,
  }
}
