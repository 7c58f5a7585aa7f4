/*
 * Empty component with no members; it only tags an object.
 */
using UnityEngine;

public class MuzzleFireOwer : MonoBehaviour
{
    
}
