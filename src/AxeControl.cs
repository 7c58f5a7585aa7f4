/*
 * Throws an axe in an arc to a target point and then deals area damage where it lands. ThrowAxe
 * moves the root in a straight line to the target while a DOTween sequence raises and lowers the
 * first child by lobHeight. When that sequence completes, DoHit checks the radius for Police-layer
 * targets. On a hit it shakes the camera and plays effects, and in every case it returns the axe
 * to ResoucesLoading.
 */
using DG.Tweening;

using UnityEngine;

internal class AxeControl : MonoBehaviour {
  private float lobHeight = 2f;
  private float lobTime = 5f;
  private float m_radius;
  private float m_damage;
  private Transform m_core;
  private PlayerData m_playerData;

  private void Awake() {
    this.m_core = (Transform) this.gameObject.transform.GetChild(0);
  }

  public void ThrowAxe(Vector3 target, float radius, float damage, float time) {
    this.m_radius = radius;
    this.m_damage = damage;
    this.lobTime = time;
    AudioMusicManager.Play3DEffectByID("BOSS_dw_axe_fly", this.GetComponent<AudioSource>());
    // Both halves use lobTime / 2, so with time 5 the rise and the fall take 2.5 s each and the
    // arc ends together with the 5 s DOMove below.
    DOTween.Sequence().Append(this.m_core.DOBlendableMoveBy(new Vector3(0.0f, this.lobHeight, 0.0f), this.lobTime / 2f).SetEase(Ease.OutQuad)).Append((Tween) this.m_core.DOBlendableMoveBy(new Vector3(0.0f, -this.lobHeight, 0.0f), this.lobTime / 2f).SetEase(Ease.InCubic)).OnComplete(new TweenCallback(this.CleanUp));
    this.transform.DOMove(target, this.lobTime).SetEase(Ease.Linear);
  }

  private void CleanUp() {
    this.DoHit();
  }

  private void DoHit() {
    DamageInfo.DamageType type = DamageInfo.DamageType.EnemyAxe;
    int layerMask = 1 << Layers.Police;
    DamageInfo damageInfo = new DamageInfo(this, type, this.transform, this.m_damage);
    BattleUtil.AttackOneScope(damageInfo, this.m_radius, layerMask, 0.01f);
    if (damageInfo.Hit != null) {
      vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 2, this.transform.position);
      this.m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
      AudioMusicManager.Play3DEffectByID("BOSS_dw_blade-2", ((Component) this.m_playerData).GetComponent<AudioSource>());
      BattleUIManager.Instance.BossUIMgr.SetAxeEff();
    }
    ResoucesLoading.Instance.Remove(this.transform);
  }
}
