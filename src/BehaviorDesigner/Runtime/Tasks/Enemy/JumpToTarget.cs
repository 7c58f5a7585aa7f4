/*
 * Action that makes the enemy leap along a three-point DOTween path to the shared m_to or m_from
 * position, chosen by m_bToTar. The arc peaks midway at a height proportional to the jump
 * distance, and the move lasts param_3 seconds of the current skill. The jump2 animation starts
 * unless it is already playing. The tween runs on its own, and the task returns Success on the
 * same update it starts.
 */
using UnityEngine;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class JumpToTarget : Action
    {
        [SerializeField]
        private bool m_bToTar;
        [SerializeField]
        private float m_high;

        private EnemyModel m_enemyModel;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            Vector3 target = Vector3.zero;
            if (m_bToTar)
            {
                SharedVector3 _to = Owner.GetVariable("m_to") as SharedVector3;
                target = _to.Value;
            }
            else
            {
                SharedVector3 _from = Owner.GetVariable("m_from") as SharedVector3;
                target = _from.Value;
            }
            SharedString m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
            string skillId = m_curSkillId.Value;

            float UpTime = m_enemyModel.GetSkillFloatValue(skillId, "param_3");

            // Peak height is distance times m_high. A 10-unit jump with m_high at 0.3 rises 3
            // units above the start height.
            float high = Vector3.Distance(transform.position, target) * m_high;

            Vector3[] jumpPath = new Vector3[3];
            jumpPath[0] = transform.position;
            // Midpoint in x and z, raised from the start's y rather than the target's.
            jumpPath[1] = new Vector3((transform.position.x + target.x) / 2, transform.position.y + high, (transform.position.z + target.z) / 2);
            jumpPath[2] = target;

            string ANIM = "Base Layer.jump2";
            // Skipping the crossfade when jump2 is already playing keeps the clip from restarting.
            if (!IsPlayAnimation(ANIM))
            {
                m_enemyModel.Animator.CrossFade(ANIM, 0.1f);
            }
            // The duration is param_3 whatever the distance, so longer jumps move faster.
            transform.DOPath(jumpPath, UpTime);
            return TaskStatus.Success;
        }
        private bool IsPlayAnimation(string name)
        {
            // Only layer 0's current state is compared, by the hash of the full path name.
            AnimatorStateInfo currentState = m_enemyModel.Animator.GetCurrentAnimatorStateInfo(0);
            int curStateNmaeHash = Animator.StringToHash(name);
            if (currentState.nameHash == curStateNmaeHash)
            {
                return true;
            }
            return false;
        }
    }
}
