using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Starts with an empty collection, as a variable made in the tree editor does.
    /// </summary>
    [Serializable]
    public class SharedVec3List : SharedVariable<List<Vector3>>
    {
        public SharedVec3List()
        {
            mValue = new List<Vector3>();
        }

        public static implicit operator SharedVec3List(List<Vector3> value) { return new SharedVec3List { mValue = value }; }
    }
}
