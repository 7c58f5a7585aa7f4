/*
 * Runs one inspector-chosen role action by passing m_Acttype to BaseEnemy.RoleActbyType, and
 * returns Success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class RoleActByType : RoleBaseAction
    {

        [SerializeField]
        public GameDefine.RoleActionType m_Acttype;

        public override TaskStatus PlayAction()
        {
            m_RoleBehave.RoleActbyType(m_Acttype);
            return TaskStatus.Success;
        }

    }

}
