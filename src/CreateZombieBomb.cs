/*
 * Spawns a zombie bomb object at a target point and starts its explosion by sending
 * ZOMBIEEXPLOSION_CREATE with preset item data. CreateBomb takes a boxed BombInfo and picks the
 * enemy's skill whose boss_skill type is 14. It then fills in fixed timing, range and zero base
 * damage before sending.
 */
using UnityEngine;

public class CreateZombieBomb : MonoBehaviour {
  private void Awake() {
  }

  private void OnDestroy() {
  }

  private void Start() {
  }

  private void Update() {
  }

  public void CreateBomb(object _arg) {
    CreateZombieBomb.BombInfo bombInfo = (CreateZombieBomb.BombInfo) _arg;
    GameObject gameObject = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYZOMBIEBOMB, bombInfo.m_target, Quaternion.identity);
    ItemUseData data = new ItemUseData();
    // Checks skill_1 to skill_3 in order and keeps the first whose skill_type is 14; if none
    // matches, Item_ID ends as "-1".
    for (int index = 1; index <= 3; ++index) {
      data.Item_ID = enemyAI.Instance().getById(bombInfo.m_ID, "skill_" + (object) index);
      if (boss_skill.Instance().getIntById(data.Item_ID, "skill_type") == 14) {
        break;
      }
      data.Item_ID = "-1";
    }
    data.Shot_gap = (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat) 0.5f;
    data.Shot_time = (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat) 5f;
    data.Item_range = (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat) 100f;
    data.Item_damage_lower = (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat) 0.0f;
    data.Item_damage_upper = (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat) 0.0f;
    data.Item_type = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt) 10;
    vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Send(gameObject.gameObject, EventName.ZOMBIEEXPLOSION_CREATE, bombInfo.m_target, DamageInfo.DamageType.ZombieExplosion, data, vp_TargetEventOptions.DontRequireReceiver);
  }

  public struct BombInfo
  {
    public string m_ID;
    public Vector3 m_target;
  }
}
