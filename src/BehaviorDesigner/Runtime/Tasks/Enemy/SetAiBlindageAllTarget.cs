/*
 * Behavior tree action that fills the shared m_allBlindageTarget list with attack positions around
 * every cover in CoversManager. OnStart publishes the per-cover count as m_blindCount and empties
 * the list; OnUpdate fills it only when the enemy is Loaded and otherwise fails. Cover i's points
 * occupy indices i*m_blindCount up to i*m_blindCount+m_blindCount-1, the layout SetMoveNextTarget
 * relies on.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 初始化AI所有掩体攻击点
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class SetAiBlindageAllTarget : Action
    {
        /// <summary>
        /// Points generated per cover; the spread formula divides by one less than this count.
        /// </summary>
        private int m_blindCount = 10;
        //离掩体的后退距离
        private float m_back_distance = 1.8f;
        //X轴的散射范围
        private float m_distance = 3f;

        private SharedVec3List m_allBlindageTarget;
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            Owner.SetVariableValue("m_blindCount", m_blindCount);
            m_allBlindageTarget = Owner.GetVariable("m_allBlindageTarget") as SharedVec3List;
            m_allBlindageTarget.Value.Clear();
        }

        public override TaskStatus OnUpdate()
        {
            if (m_enemyModel.Loaded)
            {
                GetAllTarget();
                return TaskStatus.Success;
            }
            else {
                return TaskStatus.Failure;
            }

        }

        /// <summary>
        /// 获取全部攻击点
        /// </summary>
        private void GetAllTarget()
        {
            // An atk_distance of -1 selects 3 units back; any other value is used as the distance
            // directly.
            m_back_distance = m_enemyModel.atk_distance == -1 ? 3f : m_enemyModel.atk_distance;

            var manager = CoversManager.Instance;
            for (int i = 0; i < manager.GetPosListCount(); i++)
            {
                var ap = manager.getItemByIndex(i);
                Transform blindTrans = ap.targetTransform;

                //计算当前火炮位置
                for (int j = 0; j < m_blindCount; j++)
                {
                    Vector3 py;
                    // Random.Range(0,10) yields an int from 0 to 9, so the offset takes one of ten
                    // steps from 0 to m_distance/2: a draw of 6 gives 6/9*1.5 = 1.0.
                    var dis = ((float)UnityEngine.Random.Range(0, m_blindCount) / (m_blindCount - 1)) * (m_distance / 2);

                    // Integer Random.Range excludes its upper bound, so only 0 (left) or 1 (right)
                    // comes out and the default case is not reached.
                    int index = UnityEngine.Random.Range(0, 2);

                    switch (index)
                    {
                        case 0:
                            py = Vector3.left * dis;
                            break;
                        case 1:
                            py = Vector3.right * dis;
                            break;
                        default:
                            py = Vector3.zero;
                            break;
                    }
                    //计算火炮开火坐标
                    var firePoint = ap.targetPosition + (blindTrans.transform.rotation * (Vector3.back * m_back_distance + py));

                    //添加一个掩体开火位置列表
                    m_allBlindageTarget.Value.Add(firePoint);
                }
            }

        }
    }
}
