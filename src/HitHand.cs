/*
 * Shows floating damage numbers and hit reactions for an enemy, and passes boss health to the boss
 * UI. PLAYERHITENEMY calls Hit, which spawns a text object and scales it by camera distance. Its
 * colour comes from the hit type, and it moves along a short random path while fading in and out,
 * then is returned after 1 second. CHANGEENEMYHP updates the boss bar only for enemy types 13 to
 * 15.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class HitHand : MonoBehaviour {
  /// <summary>
  /// Hit-type codes compared with the iscrit value; WHITE defaults to 0.
  /// </summary>
  private int WHITE;
  private int ORANGE = 1;
  private int RED = 2;
  private EnemyModel m_model;
  private Transform m_joyRoot;

  private void Awake() {
    this.m_model = this.GetComponent<EnemyModel>();
    vp_TargetEvent<int, float, Vector3>.Register(this.gameObject, EventName.PLAYERHITENEMY, new System.Action<int, float, Vector3>(this.Hit));
    vp_TargetEvent<float>.Register(this.gameObject, EventName.CHANGEENEMYHP, new System.Action<float>(this.ChangeHp));
  }

  private void ChangeHp(float hp) {
    if ((double)this.m_model.enemy_type != 13.0 && (double)this.m_model.enemy_type != 14.0 && (double)this.m_model.enemy_type != 15.0)
      return;
    BattleUIManager.Instance.BossUIMgr.KingBlood.Cur = hp;
  }

  private void Hit(int iscrit, float damageF, Vector3 target) {
    this.ShowEnemyBlood(iscrit, damageF, target);
    BehaviorUtil.HitHand(this.m_model, iscrit);
  }

  private void ShowEnemyBlood(int type, float damage, Vector3 target) {
    GameObject blood = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_BLOOD);
    float num = Mathf.Abs(Vector3.Distance(this.transform.position, Camera.main.transform.position));
    // Scale grows with distance so the text keeps a similar size on screen; at 40 units the scale
    // is 1, at 20 units it is 0.5.
    blood.transform.localScale = new Vector3(num / 40f, num / 40f, 1f);
    this.InitPosition(blood, type, damage, target);
  }

  protected void InitPosition(GameObject blood, int type, float damage, Vector3 target) {
    // Places the text 1 unit from the hit point toward the camera, so it sits in front of the hit
    // surface.
    Vector3 normalized = (Camera.main.transform.position - target).normalized;
    blood.transform.position = target + normalized * 1f;
    Text component = blood.transform.Find("Blood").GetComponent<Text>();
    component.text = string.Format("{0}{1}", (object) "", (object) (int) damage);
    // Each colour starts at alpha 0 and the fade sequence below makes it visible; types 2 and
    // above are all red.
    if (type == this.WHITE)
      ((Graphic) component).color = new Color(1f, 1f, 1f, 0.0f);
    else if (type == this.ORANGE)
      ((Graphic) component).color = new Color(249f / 255f, 144f / 255f, 0.0f, 0.0f);
    else if (type >= this.RED)
      ((Graphic) component).color = new Color(1f, 0.0f, 0.0f, 0.0f);
    float num1 = 1f;
    blood.transform.LookAt(Camera.main.transform.position);
    // num2 picks left or right at random. The offsets are rotated into the text's facing, so the
    // path rises 0.2 and then ends 0.5 to 0.8 to that side, slightly lower.
    int num2 = (double) Random.Range(0.0f, 1f) > 0.5 ? 1 : -1;
    Vector3[] vector3Array = new Vector3[3];
    vector3Array[0] = blood.transform.position + blood.transform.rotation * new Vector3(0.0f, 0.0f, 0.0f);
    vector3Array[1] = blood.transform.position + blood.transform.rotation * new Vector3(Random.Range(0.2f, 0.5f) * (float) num2, 0.2f, 0.0f);
    vector3Array[2] = blood.transform.position + blood.transform.rotation * new Vector3(Random.Range(0.5f, 0.8f) * (float) num2, Random.Range(-0.2f, 0.0f), 0.0f);
    blood.transform.DOPath(vector3Array, num1, PathType.Linear, PathMode.Full3D, 10, new Color?());
    // The fades total 1 second (0.2 in, 0.3 held, 0.5 out), matching the 1-second path and the
    // 1-second removal timer.
    DOTween.Sequence().Append(((Graphic) component).DOFade(1f, 0.2f)).Append(((Graphic) component).DOFade(1f, 0.3f)).Append(((Graphic) component).DOFade(0.0f, 0.5f));
    TimerUtil.In(1f, new TimerUtil.ArgCallback(this.Disapear), (object) blood.transform);
  }

  private void Disapear(object o) {
    ResoucesLoading.Instance.Remove((Transform) o);
  }

  protected void OnDestroy() {
    vp_TargetEvent<int, float, Vector3>.Unregister(this.gameObject, EventName.PLAYERHITENEMY, new System.Action<int, float, Vector3>(this.Hit));
    vp_TargetEvent<float>.Unregister(this.gameObject, EventName.CHANGEENEMYHP, new System.Action<float>(this.ChangeHp));
  }
}
