/*
 * RPG aiming action: on trigger it sets the animator State, calls RPGAim, switches the camera and
 * turns off sniper aim and assist aim. m_IsCanChange stays false until
 * ActionManager.AniEventRPGAimEnd sets it, so an ordinary end waits for the animation. Ending
 * restores assist aim; a break also gives up the RPG and re-equips the current weapon.
 */
using UnityEngine;

public class ActionRPGAim : BaseAction {
    public ActionRPGAim(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_RPG_Aim;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_IsCanChange = false;
        m_RoleController.RPGAim();
        m_RoleController.CameraMoveFirst(1);
        vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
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
        vp_GlobalEvent.Send(EventName.RPG_GIVEUP);
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
        m_IsCanChange = false;
        PlayerDataManager.GetInstance().SetIsAssistAim(true);
    }

}
