/*
 * An empty component whose only effect is its presence on a GameObject.
 */
using UnityEngine;

public class FootPoint : MonoBehaviour
{
}
