/*
 * Flies a rocket-like bomb in a straight line toward a target point and raises an explosion event
 * when it comes near the target or flies too far. Another object fires it by sending
 * CREATE_AVATARBOMB to this GameObject. CreateAvaterBomb stores the damage type, item data and
 * target, then FireBomb aims and arms the bomb. Update moves it each frame until DoExplosion sends
 * EXPLOSION_CREATE and hands the object back to ResoucesLoading.
 */
using UnityEngine;

public class AvatarBomb : MonoBehaviour {
  /// <summary>
  /// The distance limit is measured from m_pos, which is set to the launch point when the rocket
  /// is fired.
  /// </summary>
  private Vector3 m_pos = Vector3.zero;
  /// <summary>
  /// Maximum flight distance from the launch point; at the default speed of 20 units per second
  /// this is about 7.5 seconds of flight.
  /// </summary>
  private float m_CheckDistence = 150f;
  private float m_speed = 20f;
  private Transform m_transform;
  private bool m_IsFire;
  private DamageInfo.DamageType m_damageType;
  private ItemUseData m_itemData;
  private Vector3 m_target;

  private void Awake() {
    this.m_transform = this.transform;
    vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Register(this.gameObject, EventName.CREATE_AVATARBOMB, new System.Action<DamageInfo.DamageType, ItemUseData, Vector3>(this.CreateAvaterBomb));
  }

  private void OnDestroy() {
    vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Unregister(this.gameObject, EventName.CREATE_AVATARBOMB, new System.Action<DamageInfo.DamageType, ItemUseData, Vector3>(this.CreateAvaterBomb));
  }

  private void Start() {
  }

  private void Update() {
    if (!this.m_IsFire)
      return;
    // Moves along the forward vector set once in FireBomb, so the path is a straight line and does
    // not follow a moving target.
    this.m_transform.position += this.m_transform.forward * Time.deltaTime * this.m_speed;
    if ((double) Vector3.Distance(this.m_transform.position, this.m_pos) > (double) this.m_CheckDistence)
      this.DoExplosion(this.m_transform.position);
    else {
      // Within 1 unit of the target the bomb explodes at the target point itself, not at its
      // current position.
      if ((double) Vector3.Distance(this.m_transform.position, this.m_target) >= 1.0)
        return;
      this.DoExplosion(this.m_target);
    }
  }

  public void CreateAvaterBomb(DamageInfo.DamageType damageType, ItemUseData data, Vector3 _target) {
    this.m_damageType = damageType;
    this.m_itemData = data;
    this.m_target = _target;
    this.FireBomb();
  }

  private void FireBomb() {
    AudioMusicManager.PlayEffectByID("fight_rocket", this.GetComponent<AudioSource>());
    this.m_IsFire = true;
    this.m_pos = this.m_transform.position;
    this.m_transform.forward = (this.m_target - this.m_transform.position).normalized;
  }

  private void DoExplosion(Vector3 v) {
    vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(this.gameObject, EventName.EXPLOSION_CREATE, this.m_damageType, this.m_itemData, vp_TargetEventOptions.DontRequireReceiver);
    this.CusDestory();
  }

  /// <summary>
  /// Clears m_IsFire before handing the transform to ResoucesLoading, so Update does not move this
  /// instance again until FireBomb runs.
  /// </summary>
  public void CusDestory() {
    this.m_IsFire = false;
    ResoucesLoading.Instance.Remove(this.transform);
  }
}
