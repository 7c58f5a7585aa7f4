using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// On the "Player" root: its NavMeshAgent carries the player from cover to cover. A run
/// (AGENTMOVE) follows PlayerData.m_TargetPos, which RoleController moves on to the next cover
/// while running, and REACHTARGET is sent once the agent is there.
/// </summary>
public class PlayerRootController : MonoBehaviour
{
    public NavMeshAgent agent;

    /// <summary>
    /// Distance to the target at which the run counts as arrived.
    /// </summary>
    public float m_arriveDistance = 0.5f;

    private PlayerData m_playerData;
    private bool m_isMoving;
    private Vector3 m_destination;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        if (agent == null)
            agent = gameObject.AddComponent<NavMeshAgent>();
        m_playerData = GetComponentInChildren<PlayerData>();
        vp_GlobalEvent.Register(EventName.AGENTMOVE, AgentMove);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.AGENTMOVE, AgentMove);
    }

    void AgentMove()
    {
        if (m_playerData == null)
            m_playerData = GetComponentInChildren<PlayerData>();
        if (m_playerData == null)
            return;
        HeroData hero = m_playerData.HeroData1;
        if (hero != null && hero.hero_total_speed > 0)
            agent.speed = hero.hero_total_speed;
        agent.enabled = true;
        m_isMoving = true;
        SetDestination(m_playerData.m_TargetPos);
    }

    void SetDestination(Vector3 target)
    {
        m_destination = target;
        agent.SetDestination(target);
    }

    void Update()
    {
        if (!m_isMoving)
            return;
        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            m_isMoving = false;
            SetDestination(transform.position);
            return;
        }
        if (m_playerData.m_TargetPos != m_destination)
        {
            SetDestination(m_playerData.m_TargetPos);
            return;
        }
        if (!agent.pathPending && agent.remainingDistance <= m_arriveDistance)
        {
            m_isMoving = false;
            vp_GlobalEvent.Send(EventName.REACHTARGET);
        }
    }
}
