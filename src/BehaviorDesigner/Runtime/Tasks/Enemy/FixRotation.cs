//2016/3/17  肉搏等战斗动作时，保持与掩体方向正确，不会乱转

using UnityEngine;
using UnityEngine.AI;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Snaps the enemy to the rotation of the cover object at the end of its attack_pos list, which
    /// keeps it facing the right way during close combat. It always succeeds.
    /// </summary>
    [TaskCategory("Enemy/Bust")]
    public class FixRotation : Action
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Looks the cover up by name: a last attack_pos element of 3 gives "blindage_3".
            GameObject last_block = GameObject.Find(string.Format("{0}{1}", "blindage_", m_enemyModel.attack_pos[m_enemyModel.attack_pos.Length - 1]));
            if (!transform.rotation.Equals(last_block.transform.rotation))
            {
                transform.rotation = last_block.transform.rotation;
            }

            return TaskStatus.Success;
        }
    }
}
