/*
 * Grenade-aim action: switches to the third-person camera and grenade aim with assist aim turned
 * off. Ending it turns assist aim back on; breaking it also destroys the held grenades, re-equips
 * the current weapon and broadcasts that the grenade was given up.
 */
using UnityEngine;

public class ActionGrendeAim : BaseAction
{

    public ActionGrendeAim(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_GrenadesAim;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.CameraMoveThird();
        m_RoleController.GrenadeAim();
        PlayerDataManager.GetInstance().SetIsAssistAim(false);
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
        PlayerDataManager.GetInstance().SetIsAssistAim(true);
    }

    public override void ActionBreakHandle()
    {
        m_RoleController.DestoryGrenades();
        m_RoleController.ChangeWeaponByCurID();
        vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);
        PlayerDataManager.GetInstance().SetIsAssistAim(true);
    }
}
