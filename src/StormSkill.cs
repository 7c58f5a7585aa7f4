/*
 * Runs one storm attack for an enemy. After a delay it turns toward the current target and shows a
 * warning marker. When that marker is removed, the storm effect starts on the enemy's hit point.
 * While the storm is active, Update deals damage on the Police layer every frame until the
 * duration runs out, then hands the effect and this object back to ResoucesLoading. InitSkill must
 * be called first, since it sets every field and schedules the warning.
 */
using UnityEngine;
using Nightmare.Effect;

public class StormSkill : MonoBehaviour
{
    private Transform m_player;
    private float m_earlyDuration;
    private float m_skillDuration;
    private float m_skillScale;
    private bool m_skilling;
    private float m_skillDamage;
    private EnemyModel m_own;
    private GameObject m_effect;

    public void InitSkill(float earlyBt, float earlyDt, float skillDt, float skillScale, float skillDamage, EnemyModel own)
    {
        m_earlyDuration = earlyDt;
        m_skillDuration = skillDt;
        m_skillScale = skillScale;
        m_skilling = false;
        m_skillDamage = skillDamage;
        m_own = own;
        // earlyBt is only the delay before the warning and is not stored.
        TimerUtil.In(earlyBt, ShowWarning);
    }

    private void ShowWarning()
    {
        m_player = GameModeManager.Instance.GetEnemyTarget((int)WeaponTrigger.TARGET_TYPE.EFFICIENT);
        // With no target nothing further is scheduled, so the storm never starts.
        if (null != m_player)
        {
            Quaternion turn = Quaternion.LookRotation(m_player.position - transform.position);
            transform.rotation = turn;

            string path;
            if (EnemyEffectSheet.EffectSheet.TryGetValue("warn", out path))
            {
                GameObject obj = Instantiate(Resources.Load<Object>(path)) as GameObject;
                // Placed at the enemy's first body point horizontally but at the target's height,
                // then turned to face the target.
                obj.transform.position = new Vector3(m_own.BodyPoint[0].transform.position.x, m_player.position.y, m_own.BodyPoint[0].transform.position.z);
                obj.transform.LookAt(m_player);
                // Only the x axis takes m_skillScale; the other axes stay at 1.
                obj.transform.localScale = new Vector3(m_skillScale, 1, 1);
                // After m_earlyDuration the marker is passed to Destroy(object), which also starts
                // the storm.
                TimerUtil.In(m_earlyDuration, Destroy, obj);
            }
        }
    }

    private void Destroy(object obj)
    {
        Object.Destroy((GameObject)obj);
        // Cancels timers registered under the name ShowWarning before the storm begins.
        TimerUtil.CancelAll("ShowWarning");
        m_skilling = true;
        m_effect = ResoucesLoading.Instance.Instantiate("ef_M_zombie_boss1@storm");
        m_effect.transform.SetParent(m_own.HitPoint.transform);
        m_effect.transform.localPosition = Vector3.zero;
        m_effect.transform.localScale = Vector3.one;
        m_effect.transform.localEulerAngles = Vector3.zero;
        m_effect.gameObject.SetActive(true);
    }

    void Update()
    {
        if (!m_skilling)
            return;

        // Checked before the countdown, so the storm ends on the first frame after the duration
        // drops below zero, hiding the effect and returning both objects.
        if (m_skillDuration < 0)
        {
            m_skilling = false;
            ResoucesLoading.Instance.Remove(transform);
            m_effect.gameObject.SetActive(false);
            ResoucesLoading.Instance.RestParent(m_effect.transform);
            ResoucesLoading.Instance.Remove(m_effect.transform);
            return;
        }
        m_skillDuration -= Time.deltaTime;

        // Runs once per frame while active, so damage is applied every frame rather than once.
        FireSkill();
    }

    private void FireSkill()
    {
        // m_player is the target chosen in ShowWarning; 1 << Layers.Police builds a mask holding
        // only that layer.
        float dis = Vector3.Distance(m_player.position, transform.position);
        DamageInfo info = new DamageInfo(this, DamageInfo.DamageType.ZombieStorm, transform, m_skillDamage);
        BattleUtil.AttackOneScope(info, m_skillScale, 1 << Layers.Police, dis);
    }
}
