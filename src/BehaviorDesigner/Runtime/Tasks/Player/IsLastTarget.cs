/*
 * Succeeds when the role has reached the path's last point from PathManager. On success it also
 * clears the role's m_IsShoot flag; otherwise the check fails.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsLastTarget : BaseConditional
    {
        public override TaskStatus ChechCondition()
        {
            if (m_RoleBehave.CheckIsArrived(m_Pathmanager.GetlastPoint()))
            {
                m_State = TaskStatus.Success;
                m_RoleBehave.m_IsShoot = false;
            }
            else
            {
                m_State = TaskStatus.Failure;
            }

            return m_State;
        }
    }
}
