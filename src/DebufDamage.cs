/*
 * Applies damage over time to its GameObject after receiving DEBUFF_CREATE. For ZombieExplosion
 * damage, CreateDebuff reads param_3 from boss_skill as the per-tick damage, keeps the incoming
 * DamageInfo and starts a countdown of Shot_time seconds. FixedUpdate then sends a DAMAGE event
 * every Shot_gap seconds until the time runs out. After that the object is returned to
 * ResoucesLoading. Other damage types are ignored.
 */
using UnityEngine;

public class DebufDamage : MonoBehaviour {
  private ItemUseData m_itemData;
  private bool m_IsBurnning;
  private float m_totaltime;
  private float m_checktime;
  private DamageInfo m_damage;

  private void Awake() {
    vp_TargetEvent<DamageInfo, ItemUseData>.Register(this.gameObject, EventName.DEBUFF_CREATE, new System.Action<DamageInfo, ItemUseData>(this.CreateDebuff));
  }

  private void OnDestroy() {
    vp_TargetEvent<DamageInfo, ItemUseData>.Unregister(this.gameObject, EventName.DEBUFF_CREATE, new System.Action<DamageInfo, ItemUseData>(this.CreateDebuff));
  }

  private void CreateDebuff(DamageInfo _damage, ItemUseData _item) {
    switch (_damage.Type) {
      case DamageInfo.DamageType.ZombieExplosion:
        this.m_itemData = _item;
        // The lower and upper bounds both come from param_3, so the Random.Range below always
        // yields that one value.
        this.m_itemData.Item_damage_lower = (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat) boss_skill.Instance().getFloatById(this.m_itemData.Item_ID, "param_3");
        this.m_itemData.Item_damage_upper = (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat) boss_skill.Instance().getFloatById(this.m_itemData.Item_ID, "param_3");
        this.m_IsBurnning = true;
        this.m_totaltime = (float) this.m_itemData.Shot_time;
        this.m_checktime = 0.0f;
        this.m_damage = _damage;
        this.m_damage.DamageF = Random.Range((float) this.m_itemData.Item_damage_lower, (float) this.m_itemData.Item_damage_upper);
        break;
    }
  }

  private void FixedUpdate() {
    this.DoContinuedHurtUpdate();
  }

  private void DoContinuedHurtUpdate() {
    if (!this.m_IsBurnning)
      return;
    if ((double) this.m_totaltime > 0.0) {
      this.m_totaltime -= Time.deltaTime;
      // Because checktime starts at 0, the first tick fires on the first FixedUpdate; with
      // Shot_gap 0.5 and Shot_time 5, as CreateZombieBomb sets them, that gives about 10 DAMAGE
      // events.
      if ((double) this.m_checktime > 0.0) {
        this.m_checktime -= Time.deltaTime;
        return;
      }
      this.m_checktime = (float) this.m_itemData.Shot_gap;
      vp_TargetEvent<DamageInfo>.Send(this.gameObject, EventName.DAMAGE, this.m_damage, vp_TargetEventOptions.DontRequireReceiver);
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
}
