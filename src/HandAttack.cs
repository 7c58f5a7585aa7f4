/*
 * Turns a HAND_ATTACK event into a melee hit. The event's argument becomes the attack source, and
 * DoHit asks BattleUtil for a radius-3 area attack against the player layers with a 0.01 s delay.
 */
using UnityEngine;

public class HandAttack : MonoBehaviour

{
    protected Transform m_Transform;
    protected object m_attackSource;

    private void Awake()
    {
        vp_TargetEvent<object>.Register(gameObject, EventName.HAND_ATTACK, SetDmp);

        m_Transform = transform;
    }

    private void SetDmp(object attackSource)
    {
        m_attackSource = attackSource;
        DoHit();
    }


    private void DoHit()
    {
        DamageInfo.DamageType type;
        // IsEnemy calls GetType on the source, so a null source throws here.
        if (DamageInfo.IsEnemy(m_attackSource))
            type = DamageInfo.DamageType.EnemyHand;
        else
            type = DamageInfo.DamageType.EnemyHand;
        int layerMask;
        if (DamageInfo.IsEnemy(m_attackSource))
            layerMask = Layers.Mask.Players;
        else
            layerMask = Layers.Mask.Players;
        // The starting amount of 0 is recomputed by DamageHandler.GetDamage if the hit reaches a
        // DamageHandler.
        var damage = new DamageInfo(m_attackSource, type, transform, 0);
        var damageTrueRadius = 3f;
        var damageDelay = 0.01f;
        BattleUtil.AttackOneScope(damage, damageTrueRadius, layerMask, damageDelay); //全体范围的伤害
    }

    private void OnDestroy()
    {
        vp_TargetEvent<object>.Unregister(gameObject, EventName.HAND_ATTACK, SetDmp);
    }
}
