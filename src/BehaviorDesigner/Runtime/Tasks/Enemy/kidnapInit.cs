using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Runs only after the model has loaded. It tells the linked hostage who kidnapped it (KidnapGO,
    /// WHOKIDNAP, which puts it into the KIDNAP state) and stores its object in SurrenderGo for other
    /// tasks.
    /// </summary>
    [TaskCategory("Kidnap")]
    public class kidnapInit : Action
    {
        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Failure;
            if (m_enemyModel.Loaded)
            {
                // Kidnap ids are positive. The hostage is looked up by the id's string form.
                int kidnapId = GameModeManager.Instance.GetKidnapId(m_enemyModel.ID);
                if (kidnapId > 0)
                {
                    EnemyModel peopleModel = EnemyBornManager.Instance.GetPeople(kidnapId.ToString());

                    if (peopleModel != null)
                    {

                        peopleModel.BehaviorTree.SetVariableValue("KidnapGO", gameObject);
                        vp_TargetEvent<EnemyModel, int>.Send(peopleModel, EventName.WHOKIDNAP, m_enemyModel, (int)AIStatus.KIDNAP);
                        Owner.SetVariableValue("SurrenderGo",peopleModel.gameObject);
                        ret = TaskStatus.Success;
                    }
                }
            }
            return ret;
        }

    }
}
