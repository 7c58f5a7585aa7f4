/// <summary>
/// One endless-mode points reward (endless_reward row m_id); m_state is an EN_AWARDSTATE.
/// </summary>
public struct ST_POWERSTAGE
{
    public int m_id;
    public int m_point;
    public int m_state;
    public int m_rewardID;
}
