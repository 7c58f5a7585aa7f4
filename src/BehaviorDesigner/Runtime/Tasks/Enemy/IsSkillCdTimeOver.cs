/*
 * Per-skill cooldown check. It looks up the inspector skill id in the shared m_skillCdTime
 * dictionary. Once Time.time has passed the stored time, it clears that entry to 0 and succeeds.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsSkillCdTimeOver : Conditional
    {
        [SerializeField]
        private string m_skillId;
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;



            SharedFloatDic cdTime = Owner.GetVariable("m_skillCdTime") as SharedFloatDic;

            float cdTimeValue;
            // A skill with no entry fails. An entry cleared to 0 is always past, so it keeps
            // succeeding until a new end time is stored.
            if (cdTime.Value.TryGetValue(m_skillId, out cdTimeValue) && Time.time > cdTimeValue)
            {
                // Writes into the dictionary held by the shared variable directly, not through
                // SetVariableValue.
                cdTime.Value[m_skillId] = 0f;
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
