/*
 * Attaches an integer m_tag to the scene object this component is on.
 */
using UnityEngine;

public class SceneCannon : MonoBehaviour{
    public int m_tag;
}
