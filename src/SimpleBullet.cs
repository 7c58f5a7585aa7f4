/*
 * Moves a bullet object forward at 210 units per second and deactivates it when its lifetime or
 * its distance budget runs out. A PROJECTEND event resets the clock and shortens the lifetime so
 * the bullet disappears at the given point.
 */
using UnityEngine;
public class SimpleBullet: MonoBehaviour
{
    public SimpleBullet(){}
    float spawnTime;
    Transform tr;
    private float speed = 210;
    private float m_lifeTime = 0.5f;
    private float dist = 10000;  //射击距离范围  

    void Awake()
    {
        vp_TargetEvent<Vector3>.Register(gameObject, EventName.PROJECTEND, ProjectEnd);
    }

    void Start()
    {
        tr = transform;
        spawnTime = Time.time;
    }

    void Update()
    {
        tr.position = tr.position + tr.forward * speed * Time.deltaTime;
        dist -= speed*Time.deltaTime;
        if (Time.time > spawnTime + m_lifeTime || dist < 0)
        {
            spawnTime = Time.time;
            this.gameObject.SetActive(false);
        }
    }
    void ProjectEnd(Vector3 project)
    {
        spawnTime = Time.time;
        //实际射击距离 用实际射击距离/速度 得到生存时间
        m_lifeTime = Vector3.Distance(project, this.transform.position) / speed;
    }
    void OnDestroy()
    {
        vp_TargetEvent<Vector3>.Unregister(gameObject, EventName.PROJECTEND, ProjectEnd);
    }
}
