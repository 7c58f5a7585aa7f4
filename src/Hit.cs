/*
 * Plain holder for one hit's collider, normal and point.
 */
using UnityEngine;

public class Hit
{
    public Collider hit;
    public Vector3 hit_normal;
    public Vector3 hit_pos;


    public Hit()
    {
    }
}
