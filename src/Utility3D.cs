using UnityEngine;

public static class Utility3D
{
    /// <summary>
    /// True when b is within range of a (the edge counts); dist is their distance either way.
    /// </summary>
    public static bool WithinRange(Vector3 a, Vector3 b, float range, out float dist)
    {
        dist = Vector3.Distance(a, b);
        return dist <= range;
    }
}
