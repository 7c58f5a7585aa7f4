using UnityEngine;

/// <summary>
/// Fire action: the animator state value is the action type, set before the role shoots.
/// </summary>
public class ActionFire : BaseAction
{

    public ActionFire(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Fire;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.Shoot();
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {

    }

    public override void ActionBreakHandle()
    {
        //each action has different need ,not the same,so or not excute  
    }
}
