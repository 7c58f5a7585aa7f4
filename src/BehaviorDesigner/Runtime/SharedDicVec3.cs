using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Starts with an empty collection, as a variable made in the tree editor does.
    /// </summary>
    [Serializable]
    public class SharedDicVec3 : SharedVariable<Dictionary<Vector3, Blindage>>
    {
        public SharedDicVec3()
        {
            mValue = new Dictionary<Vector3, Blindage>();
        }

        public static implicit operator SharedDicVec3(Dictionary<Vector3, Blindage> value) { return new SharedDicVec3 { mValue = value }; }
    }
}
