using System;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Starts with an empty collection, as a variable made in the tree editor does.
    /// </summary>
    [Serializable]
    public class SharedListStr : SharedVariable<List<string>>
    {
        public SharedListStr()
        {
            mValue = new List<string>();
        }

        public static implicit operator SharedListStr(List<string> value) { return new SharedListStr { mValue = value }; }
    }
}
