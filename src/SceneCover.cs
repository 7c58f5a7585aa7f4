/*
 * Attaches an integer m_tag to the scene object this component is on.
 */
using UnityEngine;

public class SceneCover : MonoBehaviour{
    public int m_tag;
}
