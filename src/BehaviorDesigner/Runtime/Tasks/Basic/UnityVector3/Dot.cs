/*
 * Behavior tree action that stores the dot product of two shared Vector3 values into a shared
 * float and succeeds in one tick.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityVector3
{
    [TaskCategory("Basic/Vector3")]
    [TaskDescription("Stores the dot product of two Vector3 values.")]
    public class Dot : Action
    {
        [Tooltip("The left hand side of the dot product")]
        public SharedVector3 leftHandSide;
        [Tooltip("The right hand side of the dot product")]
        public SharedVector3 rightHandSide;
        [Tooltip("The dot product result")]
        [RequiredField]
        public SharedFloat storeResult;

        public override TaskStatus OnUpdate()
        {
            // The result is x1*x2 + y1*y2 + z1*z2, so (1,2,3) and (4,5,6) give 32; perpendicular
            // vectors give 0 and opposite-facing vectors give a negative value.
            storeResult.Value = Vector3.Dot(leftHandSide.Value, rightHandSide.Value);
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            leftHandSide = rightHandSide = Vector3.zero;
            storeResult = 0;
        }
    }
}
