/*
 * Kidnap action that finds the hostage linked to this enemy. It sets both m_nextTarget and
 * m_lastTarget to a point one unit behind the hostage. It fails when the kidnap id is not above 0
 * or no hostage model is found for that id.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Kidnap")]
    public class KidnapPeople : Action
    {
        private int m_kidnapID;
        public EnemyModel m_peopleTrans;
        EnemyModel m_enemyModel;
        public override void OnStart()
        {
            
            m_enemyModel = GetComponent<EnemyModel>();
            m_peopleTrans = null;
        }
        public override TaskStatus OnUpdate()
        {
            m_kidnapID = GameModeManager.Instance.GetKidnapId(m_enemyModel.ID);
            if (m_kidnapID > 0)
            {
                m_peopleTrans = EnemyBornManager.Instance.GetPeople(m_kidnapID.ToString());
                if (m_peopleTrans != null)
                {
                    // rotation * Vector3.back is the hostage's own backward direction. A hostage
                    // at (2,0,5) facing +z gives (2,0,4). The Vector3 is converted to a
                    // SharedVector3 and its Value read straight back.
                    SharedVector3 v3 = m_peopleTrans.transform.position + m_peopleTrans.transform.rotation * (Vector3.back * 1f);
                    Owner.SetVariableValue("m_nextTarget", v3.Value);
                    Owner.SetVariableValue("m_lastTarget", v3.Value);
                    return TaskStatus.Success;
                }
                else
                {
                    return TaskStatus.Failure;
                }

            }
            else
            {
                return TaskStatus.Failure;
            }
        }

    }
}
