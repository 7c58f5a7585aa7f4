/*
 * Adds guide triggers to a boss enemy based on its remaining HP, with the thresholds supplied
 * through setBlood.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBoosAk : MonoBehaviour
{
    private EnemyModel m_model;
    int blood1 = 0;
    int blood1_guide = 0;
    private void Awake()
    {
        m_model = GetComponent<EnemyModel>();
        m_special = SaveManager.Instance.IsGuidSpecial("guid_boss_1_1_1");
    }
    private void OnDestroy()
    {
    }
    public void setBlood(int blood1,int blood1_guide)
    {
        this.blood1 = blood1;
        this.blood1_guide = blood1_guide;
    }
    bool m_special;
    bool m_inspecial;
    private void LateUpdate()
    {
        // blood1 is a percentage: with blood1 30 and enemy_HP 1000, GUIDE_START is sent with
        // blood1_guide on every frame while HP is between 0 and 300.
        if (m_model.Loaded && m_model.Enemy_CurrentHp > 0 && m_model.Enemy_CurrentHp < blood1 * 0.01 * m_model.enemy_HP)
        {
            GuideManager.Instance().GetCurrentID();
            vp_GlobalEvent<int>.Send("GUIDE_START", blood1_guide);
        }
        // Fires once per boss, only on level 1 for enemy type 13 below about a tenth of HP,
        // outside an active guide and when the save does not mark this guide special; it makes the
        // boss invincible and forces skill 1304 with its cooldown stamped now.
        if (!m_special && m_model.Loaded && !GuideManager.Instance().isGuide() && m_model.Enemy_CurrentHp > 0 && m_model.Enemy_CurrentHp < 0.099999994f * m_model.enemy_HP && !m_inspecial && GlobalData.levelNum == 1 && m_model.enemy_type == 13)
        {
            m_inspecial = true;
            m_model.State = EnemyModel.E_ENEMY_STATE.Invincible;
            (m_model.BehaviorTree.GetVariable("m_skillCdTime") as BehaviorDesigner.Runtime.SharedFloatDic).Value["1304"] = Time.time;
            m_model.BehaviorTree.SetVariableValue("m_curSkillId", "1304");
            m_model.BehaviorTree.SetVariableValue("m_guidspecial", 1);
            vp_GlobalEvent.Send(EventName.PLAYER_DOWN_ACTION);
        }
    }
}
