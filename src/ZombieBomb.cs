/*
 * Plays a zombie bomb's explosion at a given position and returns the object to ResoucesLoading
 * after 3.5 seconds. Sending ZOMBIEEXPLOSION_CREATE to this GameObject calls CreateZombieBomb,
 * which moves it there and stores the damage type and item data. It then runs DoExplosion, which
 * sends one EXPLOSION_CREATE event and plays one of two death sounds.
 */
using UnityEngine;

public class ZombieBomb : MonoBehaviour {
  private Transform m_transform;
  private ItemUseData m_itemData;
  private DamageInfo.DamageType m_damageType;
  private bool m_IsBurnning;
  private float m_totaltime;
  private float m_checktime;
  private ZombieBomb.Callback m_CallBack;

  private void Awake() {
    this.m_transform = this.transform;
    vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Register(this.gameObject, EventName.ZOMBIEEXPLOSION_CREATE, new System.Action<Vector3, DamageInfo.DamageType, ItemUseData>(this.CreateZombieBomb));
  }

  private void OnDestroy() {
    vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Unregister(this.gameObject, EventName.ZOMBIEEXPLOSION_CREATE, new System.Action<Vector3, DamageInfo.DamageType, ItemUseData>(this.CreateZombieBomb));
  }

  private void Start() {
  }

  private void CreateZombieBomb(Vector3 _position, DamageInfo.DamageType damageType, ItemUseData data) {
    this.m_transform.position = _position;
    this.m_itemData = data;
    this.m_damageType = damageType;
    this.DoExplosion();
  }

  private void DoExplosion() {
    // Starts the Shot_time countdown and sets m_IsBurnning, the state that DoContinuedHurtUpdate
    // reads.
    this.m_totaltime = (float) this.m_itemData.Shot_time;
    this.m_IsBurnning = true;
    vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(((Component) this.m_transform).gameObject, EventName.EXPLOSION_CREATE, this.m_damageType, this.m_itemData, vp_TargetEventOptions.DontRequireReceiver);
    // Random.Range with int arguments excludes the upper bound, so index is 1 or 2 and the clip is
    // "Zombie_Bomb_Dead1" or "Zombie_Bomb_Dead2".
    int index = Random.Range(1, 3);
    AudioMusicManager.PlayEffectByID("Zombie_Bomb_Dead" + (object) index, this.GetComponent<AudioSource>());
    TimerUtil.In(3.5f, new TimerUtil.Callback(this.OnDestroyByCustom));
  }

  private void FixedUpdate() {
  }

  /// <summary>
  /// Repeats EXPLOSION_CREATE every Shot_gap seconds while m_totaltime lasts, then resets the
  /// countdown and removes the object; with Shot_time 5 and Shot_gap 0.5 that is about 10 events.
  /// </summary>
  private void DoContinuedHurtUpdate() {
    if (!this.m_IsBurnning)
      return;
    if ((double) this.m_totaltime > 0.0) {
      this.m_totaltime -= Time.deltaTime;
      if ((double) this.m_checktime > 0.0) {
        this.m_checktime -= Time.deltaTime;
        return;
      }
      this.m_checktime = (float) this.m_itemData.Shot_gap;
      vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(((Component) this.m_transform).gameObject, EventName.EXPLOSION_CREATE, this.m_damageType, this.m_itemData, vp_TargetEventOptions.DontRequireReceiver);
    }
    else {
      this.m_totaltime = (float) this.m_itemData.Shot_time;
      this.m_IsBurnning = false;
      this.OnDestroyByCustom();
    }
  }

  public void OnDestroyByCustom() {
    ResoucesLoading.Instance.Remove(this.transform);
  }

  public delegate void Callback();
}
