using System;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Starts with an empty collection, as a variable made in the tree editor does.
    /// </summary>
    [Serializable]
    public class SharedFloatDic : SharedVariable<Dictionary<string, float>>
    {
        public SharedFloatDic()
        {
            mValue = new Dictionary<string, float>();
        }

        public static implicit operator SharedFloatDic(Dictionary<string, float> value) { return new SharedFloatDic { mValue = value }; }
    }
}
