/*
 * Action that plays a configured effect attached to a named bone of this object. OnAwake searches
 * the hierarchy once for a child named m_hangName. OnUpdate plays m_effectId with m_delayTime on
 * that transform at zero offset and succeeds, or fails when no such child was found.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Nightmare.Effect;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class HangPointEffect : Action
    {
        [SerializeField]
        string m_hangName = "Bone001";
        [SerializeField]
        string m_effectId = "cowboyranshaoping";
        [SerializeField]
        float m_delayTime;
        Transform m_hangPoint;

        public override void OnAwake()
        {
            m_hangPoint = GetHangPoint(transform);
        }

        public override TaskStatus OnUpdate()
        {
            // The lookup is not repeated, so a bone added after OnAwake is never used.
            if (m_hangPoint)
            {
               PlayEffectView.Play(m_effectId, m_delayTime, Vector3.zero, Quaternion.identity, m_hangPoint);
               return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }

        /// <summary>
        /// Depth-first search. Each child is checked by exact, case-sensitive name before its own
        /// children, and the first match in that order wins. The root itself is never compared.
        /// </summary>
        private Transform GetHangPoint(Transform root)
        {
            for (int i = 0, count = root.childCount; i < count; ++i)
            {
                Transform child = root.GetChild(i);
                if (string.Equals(m_hangName, child.name))
                {
                    return child;
                }
                Transform child_tran = GetHangPoint(child);
                if (child_tran != null)
                {
                    return child_tran;
                }
            }
            return null;
        }
    }
}
