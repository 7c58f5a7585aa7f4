/*
 * Shows a world-space scan marker above one enemy. A creation event makes it cache three child
 * planes, find the shared ScanEnemyUI and subscribe to the enemy's sighting event. While the
 * player aims with an AWP and m_IsFirst is set, Aimed queues a 2-second timer, and its ScanDone
 * marks the enemy as confirmed (type 9) or not a target and shows the matching plane. The scan UI
 * mirrors this state. LateUpdate keeps the marker over the head facing the camera every frame and
 * marks the enemy dead once its HP reaches 0.
 */
using UnityEngine;

public class ScanEnemy : MonoBehaviour
{
  private Transform m_TScaningPlane;
  private Transform m_TNotTarget;
  private Transform m_TComfireTarget;
  private Transform m_head;
  private EnemyModel m_enemyModel;
  private Transform m_transform;
  private int m_lastAimed;
  private float ScanTime;
  private bool m_IsScanDone;
  private ScanEnemyUI m_ScanUI;
  public PlayerData m_PlayerData;
  /// <summary>
  /// Cast by number to ScanEnemyUI.EnemyType in Aimed, so both enums must keep the same order.
  /// </summary>
  private ScanEnemy.EnemyType m_enemyType;

  private void Awake()
  {
    vp_TargetEvent<EnemyModel>.Register(this.gameObject, EventName.ENEMY_SCAN_CREATE, new System.Action<EnemyModel>(this.CreateScanPlane));
    this.m_transform = this.transform;
  }

  private void OnDestroy()
  {
    vp_TargetEvent<EnemyModel>.Unregister((object) this.gameObject, EventName.ENEMY_SCAN_CREATE, new System.Action<EnemyModel>(this.CreateScanPlane));
    if (!(bool) (Object) this.m_enemyModel)
      return;
    vp_TargetEvent<int>.Unregister((object) this.m_enemyModel.gameObject, EventName.SIGHTENEMY, new System.Action<int>(this.Aimed));
  }

  private void InitUI()
  {
    this.m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
    // Any of the three planes may be missing, so every use is null-checked.
    this.m_TScaningPlane = this.transform.Find("ScaningPlane");
    this.m_TNotTarget = this.transform.Find("NotTarget");
    if ((bool) (Object) this.m_TNotTarget)
      this.m_TNotTarget.gameObject.SetActive(false);
    this.m_TComfireTarget = this.transform.Find("ComfireTarget");
    if ((bool) (Object) this.m_TComfireTarget)
      this.m_TComfireTarget.gameObject.SetActive(false);
    Transform transform = vp_GlobalEventReturn<Transform>.Send(EventName.SCANENEMYTYPE);
    if (!(bool) (Object) transform)
      return;
    this.m_ScanUI = transform.GetComponent<ScanEnemyUI>();
  }

  private void InitEvent()
  {
    if (!(bool) (Object) this.m_enemyModel)
      return;
    vp_TargetEvent<int>.Register(this.m_enemyModel.gameObject, EventName.SIGHTENEMY, new System.Action<int>(this.Aimed));
  }

  /// <summary>
  /// InitUI must run first because ShowPlaneByType uses the cached planes. InitEvent needs
  /// m_enemyModel already set.
  /// </summary>
  private void CreateScanPlane(EnemyModel _enmy)
  {
    this.InitUI();
    this.ScanTime = 2f;
    this.m_IsScanDone = false;
    this.m_enemyType = ScanEnemy.EnemyType.T_None;
    this.m_enemyModel = _enmy;
    this.m_head = this.m_enemyModel.HitPoint.transform;
    this.ShowPlaneByType(ScanEnemy.ShowType.T_Scaning);
    this.InitEvent();
  }

  /// <summary>
  /// Only T_NotTarget and T_ComfireTarget turn a plane on; each plane is skipped if it is absent.
  /// </summary>
  private void ShowPlaneByType(ScanEnemy.ShowType _type)
  {
    switch (_type)
    {
      case ScanEnemy.ShowType.T_Scaning:
        if ((bool) (Object) this.m_TScaningPlane)
          this.m_TScaningPlane.gameObject.SetActive(false);
        if ((bool) (Object) this.m_TNotTarget)
          this.m_TNotTarget.gameObject.SetActive(false);
        if (!(bool) (Object) this.m_TComfireTarget)
          break;
        this.m_TComfireTarget.gameObject.SetActive(false);
        break;
      case ScanEnemy.ShowType.T_NotTarget:
        if ((bool) (Object) this.m_TScaningPlane)
          this.m_TScaningPlane.gameObject.SetActive(false);
        if ((bool) (Object) this.m_TNotTarget)
          this.m_TNotTarget.gameObject.SetActive(true);
        if (!(bool) (Object) this.m_TComfireTarget)
          break;
        this.m_TComfireTarget.gameObject.SetActive(false);
        break;
      case ScanEnemy.ShowType.T_ComfireTarget:
        if ((bool) (Object) this.m_TScaningPlane)
          this.m_TScaningPlane.gameObject.SetActive(false);
        if ((bool) (Object) this.m_TNotTarget)
          this.m_TNotTarget.gameObject.SetActive(false);
        if (!(bool) (Object) this.m_TComfireTarget)
          break;
        this.m_TComfireTarget.gameObject.SetActive(true);
        break;
      case ScanEnemy.ShowType.T_None:
        if ((bool) (Object) this.m_TScaningPlane)
          this.m_TScaningPlane.gameObject.SetActive(false);
        if ((bool) (Object) this.m_TNotTarget)
          this.m_TNotTarget.gameObject.SetActive(false);
        if (!(bool) (Object) this.m_TComfireTarget)
          break;
        this.m_TComfireTarget.gameObject.SetActive(false);
        break;
    }
  }

  protected void Aimed(int aimed)
  {
    // Without an AWP and m_IsFirst, the scan UI is cleared and no scan starts.
    if (this.m_PlayerData.WeaponData.wpn_type != WeaponType.AWP || !this.m_PlayerData.m_IsFirst)
    {
      this.m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
    }
    else
    {
      // Once resolved or dead, aiming only shows or clears the stored result.
      if (this.m_enemyType == ScanEnemy.EnemyType.T_NotTarget || this.m_enemyType == ScanEnemy.EnemyType.T_Target || this.m_enemyType == ScanEnemy.EnemyType.T_Dead)
      {
        if (!(bool) (Object) this.m_ScanUI)
          return;
        if (aimed == 1)
        {
          this.m_ScanUI.ShowScanUI((ScanEnemyUI.EnemyType) this.m_enemyType);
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
        // m_lastAimed changes only before a result exists, and LateUpdate reads it only until the
        // scan is done.
        this.m_lastAimed = aimed;
        if (this.m_lastAimed == 1)
        {
          // Each fresh aim before completion queues ScanDone again. Losing aim asks TimerUtil to
          // cancel callbacks by that name.
          if (this.m_IsScanDone)
            return;
          this.m_enemyType = ScanEnemy.EnemyType.T_Scaning;
          TimerUtil.In(this.ScanTime, new TimerUtil.Callback(this.ScanDone));
        }
        else
        {
          TimerUtil.CancelAll("ScanDone");
        }
      }
    }
  }

  private void ScanDone()
  {
    this.m_IsScanDone = true;
    if (this.m_enemyModel.enemy_type == 9)
    {
      this.m_enemyType = ScanEnemy.EnemyType.T_Target;
      this.ShowPlaneByType(ScanEnemy.ShowType.T_ComfireTarget);
    }
    else
    {
      this.m_enemyType = ScanEnemy.EnemyType.T_NotTarget;
      this.ShowPlaneByType(ScanEnemy.ShowType.T_NotTarget);
    }
  }

  private void Update()
  {
  }

  protected void LateUpdate()
  {
    this.UpdatePlane();
    // Until the scan finishes, the planes follow the current aim state.
    if (!this.m_IsScanDone)
    {
      if (this.m_lastAimed == 1)
        this.ShowPlaneByType(ScanEnemy.ShowType.T_Scaning);
      else if (this.m_lastAimed == 0)
        this.ShowPlaneByType(ScanEnemy.ShowType.T_None);
    }
    // T_Dead is set every frame once HP is at or below 0, which keeps Aimed in its resolved
    // branch.
    if (!(bool) (Object) this.m_enemyModel || (double) this.m_enemyModel.Enemy_CurrentHp > 0.0)
      return;
    this.m_enemyType = ScanEnemy.EnemyType.T_Dead;
    this.ShowPlaneByType(ScanEnemy.ShowType.T_None);
  }

  private void UpdatePlane()
  {
    if (!(bool) (Object) this.m_head)
      return;
    // The marker sits 0.5 units above the hit point and faces the main camera.
    this.transform.position = this.m_head.transform.position + Vector3.up * 0.5f;
    this.m_transform.LookAt(Camera.main.transform.position);
  }

  private enum EnemyType
  {
    T_None,
    T_Scaning,
    T_NotTarget,
    T_Target,
    T_Dead,
  }

  private enum ShowType
  {
    T_Scaning,
    T_NotTarget,
    T_ComfireTarget,
    T_None,
  }
}
