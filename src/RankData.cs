/*
 * Holds one leaderboard entry and converts it to and from a comma-separated line of nickname, week
 * score, record score and rank.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 排行榜数据模型
/// </summary>
public class RankData
{
    public ObscuredInt m_id;
    /// <summary>
    /// 昵称
    /// </summary>
    public string m_nikeName;

    /// <summary>
    /// 周最高分
    /// </summary>
    public ObscuredInt m_weekScore;

    /// <summary>
    /// 历史最高分
    /// </summary>
    public ObscuredInt m_recodeScore;

    /// <summary>
    /// 排名
    /// </summary>
    public ObscuredInt m_rank;




    public override string ToString()
    {
        // The nickname is URL-escaped so commas in it can't split the line. m_id isn't written, so
        // it doesn't survive the round trip.
        return $"{WWW.EscapeURL(m_nikeName)},{m_weekScore},{m_recodeScore},{m_rank}";
    }

    public void StringToData(string[] file)
    {
        // Expects at least four fields in ToString's order. int.Parse throws on non-numeric
        // scores.
        m_nikeName = WWW.UnEscapeURL(file[0]);
        m_weekScore = int.Parse(file[1]);
        m_recodeScore = int.Parse(file[2]);
        m_rank = int.Parse(file[3]);
    }
}
