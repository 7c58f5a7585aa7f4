/*
 * Kidnap action that looks up the hostage tied to this enemy's id and turns toward it. It sets the
 * hostage's m_aiState to SURRENDER and opens a countdown view created with the enemy's Item_power
 * and this object's name. The view's m_onTimeover callback later calls SelfDead on the hostage.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Makes the linked hostage surrender and starts a countdown above its hit point. When the
    /// countdown ends, the hostage dies. Fails when there is no kidnap id or no hostage.
    /// </summary>
    [TaskCategory("Kidnap")]
    public class DelayKill : Action
    {
        private int m_kidnapID;
        public EnemyModel m_peopleTrans;
        EnemyModel m_enemyModel;
        CountDownView m_view;
        public override void OnAwake()
        {
            // Cleared on awake so neither field refers to an object until OnUpdate finds one.
            m_peopleTrans = null;
            m_view = null;
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // Looked up on every update. A kidnap id of 0 or less means this enemy has no hostage,
            // and the task fails.
            m_kidnapID = GameModeManager.Instance.GetKidnapId(m_enemyModel.ID);
            if (m_kidnapID > 0)
            {
                m_peopleTrans = EnemyBornManager.Instance.GetPeople(m_kidnapID.ToString());
                if (m_peopleTrans != null)
                {
                    transform.LookAt(m_peopleTrans.transform);
                    m_peopleTrans.BehaviorTree.SetVariableValue("m_aiState", (int)AIStatus.SURRENDER);
                     // The countdown sits half a unit above the hostage's hit point.
                     m_view = CountDownCtrl.Instance.Create(m_enemyModel.Item_power, m_peopleTrans.HitPoint.transform.position + UnityEngine.Vector3.up * 0.5f, gameObject.name);
                    // The handler removes itself when it runs, so each subscription kills the
                    // hostage once. Every successful run creates a new view and subscribes again.
                    m_view.m_onTimeover += SendPeopleDead;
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
        private void SendPeopleDead()
        {
            // Uses the hostage found by the last successful OnUpdate.
            m_peopleTrans.SelfDead();
            m_view.m_onTimeover -= SendPeopleDead;
        }
    }
}
