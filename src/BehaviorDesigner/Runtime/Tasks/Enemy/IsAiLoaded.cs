/*
 * Conditional that mirrors EnemyModel.Loaded: Success once the model reports it has loaded,
 * Failure before that.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiLoaded : Conditional
    {
        EnemyModel m_model;

        public override void OnAwake()
        {
            // The component is cached once, and Loaded is read on every update.
            m_model = GetComponent<EnemyModel>();
            
        }
        
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            if(m_model.Loaded)
                ret = TaskStatus.Success;
            else
                ret = TaskStatus.Failure;
            return ret;
        }
    }
}
