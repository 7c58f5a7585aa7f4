using System.Collections.Generic;

public static class Utility
{
    /// <summary>
    /// One entry of the list, picked with UnityEngine.Random; the list is left as it is. An empty
    /// list gives default(T), which callers check the count for.
    /// </summary>
    public static T RandomObject<T>(List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
