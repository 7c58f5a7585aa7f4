/*
 * Behavior tree action that writes a length-limited copy of a shared Vector3 into storeResult and
 * succeeds in a single tick.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityVector3
{
    [TaskCategory("Basic/Vector3")]
    [TaskDescription("Clamps the magnitude of the Vector3.")]
    public class ClampMagnitude : Action
    {
        [Tooltip("The Vector3 to clamp the magnitude of")]
        public SharedVector3 vector3Variable;
        [Tooltip("The max length of the magnitude")]
        public SharedFloat maxLength;
        [Tooltip("The clamp magnitude resut")]
        [RequiredField]
        public SharedVector3 storeResult;

        public override TaskStatus OnUpdate()
        {
            // Vector3.ClampMagnitude keeps the direction and only shortens vectors longer than
            // maxLength: (3,4,0) with a limit of 2.5 becomes (1.5,2,0), while (1,0,0) stays
            // unchanged.
            storeResult.Value = Vector3.ClampMagnitude(vector3Variable.Value, maxLength.Value);
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            vector3Variable = storeResult = Vector3.zero;
            maxLength = 0;
        }
    }
}
