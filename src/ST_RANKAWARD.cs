/// <summary>
/// The reward of one rank (ranking_list row m_rank); m_state is an EN_AWARDSTATE, or 3 when the
/// rank has no reward.
/// </summary>
public struct ST_RANKAWARD
{
    public int m_rank;
    public int m_state;
    public int m_rewardID;
}
