/*
 * Advances the role along its path. It reads the tree's WayIndex, takes the next PathManager
 * point, stores the incremented index and writes that point to m_nextTarget for the move and
 * arrival tasks. It always returns Success.
 */
using UnityEngine;
using UnityEngine.UI;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class SetRoleMoveTarget : RoleBaseAction
    {
        public override TaskStatus PlayAction()
        {
            SetNextMoveTarget();
            return TaskStatus.Success;
        }

        private void SetNextMoveTarget()
        {
            SharedInt index = Owner.GetVariable("WayIndex") as SharedInt;
            // Example: a WayIndex of 0 fetches point 1 and then stores 1.
            Vector3 tempvec = m_Pathmanager.GetMovePoint(index.Value + 1);

            Owner.SetVariableValue("WayIndex", index.Value + 1);
            Owner.SetVariableValue("m_nextTarget", tempvec);
        }
    }   
}
