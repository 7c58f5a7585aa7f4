using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽模式排行榜: the player's week and record score against a local list of rivals, the score
/// stages (endless_reward) and the weekly rank awards (ranking_list). Everything is kept through
/// SaveManager; AttendanceManager calls Reset on the first login of a Monday.
/// </summary>
public class RankManager
{
    private static RankManager m_instance;
    public static RankManager Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new RankManager();
            return m_instance;
        }
    }

    public RankData PlayerRankData;

    /// <summary>
    /// Rivals, best first. There is one fewer than ranking_list rows: rows 1..n are the awards of
    /// board places 1..n, the last row is the award for a player below every rival.
    /// </summary>
    public RankData[] EnemyRankDatas;

    public ST_POWERSTAGE[] PowerStages;

    /// <summary>
    /// One per ranking_list row; index = row id - 1.
    /// </summary>
    public ST_RANKAWARD[] RankAwards;

    private static readonly string[] s_namePrefix = { "无敌", "暗影", "狂暴", "冷血", "疾风", "钢铁", "孤狼", "烈焰", "幽灵", "雷霆" };
    private static readonly string[] s_nameSuffix = { "狙击手", "战神", "枪王", "猎人", "特工", "士兵", "游侠", "队长", "杀手", "突击兵" };

    private RankManager()
    {
    }

    public void Init()
    {
        PlayerRankData = SaveManager.Instance.LoadRankData();
        if (string.IsNullOrEmpty(PlayerRankData.m_nikeName))
            PlayerRankData.m_nikeName = CreateName();

        // LoadArrayRank fills as many entries as are stored, so it is asked for exactly that many.
        RankData[] saved = SaveManager.Instance.LoadArrayRank(SaveUtilty.GetStringArray("EnemyRankData").Length);
        PowerStages = SaveManager.Instance.LoadPowerStage();
        RankAwards = SaveManager.Instance.LoadRankAward();
        if (saved.Length == GetEnemyCount())
            EnemyRankDatas = saved;
        else
            CreateEnemyRankDatas();

        RefreshPowerStage(PlayerRankData.m_weekScore);
        RefreshPlayerRank();
        Save();
    }

    /// <summary>
    /// 每周重置: week score, rivals, stage and rank awards start again (new rewards are rolled);
    /// the record score and the name are kept.
    /// </summary>
    public void Reset()
    {
        EnsureLoaded();
        PlayerRankData.m_weekScore = 0;
        CreateEnemyRankDatas();
        SaveManager.Instance.SavePowerStage(new ST_POWERSTAGE[0]);
        PowerStages = SaveManager.Instance.LoadPowerStage();
        SaveManager.Instance.SaveRankAward(new ST_RANKAWARD[0]);
        RankAwards = SaveManager.Instance.LoadRankAward();
        RefreshPlayerRank();
        Save();
    }

    public void RandomPlayerName()
    {
        EnsureLoaded();
        PlayerRankData.m_nikeName = CreateName();
        SaveManager.Instance.SaveRankData(PlayerRankData);
    }

    /// <summary>
    /// End of an endless run: keeps the best score of the week and of all time, completes the
    /// stages the score reached and places the player among the rivals.
    /// </summary>
    public void SetPlayerScore(int score)
    {
        EnsureLoaded();
        if (score > PlayerRankData.m_weekScore)
            PlayerRankData.m_weekScore = score;
        if (score > PlayerRankData.m_recodeScore)
            PlayerRankData.m_recodeScore = score;
        RefreshPowerStage(PlayerRankData.m_weekScore);
        RefreshPlayerRank();
        SaveManager.Instance.SaveRankData(PlayerRankData);
        SaveManager.Instance.SavePowerStage(PowerStages);
    }

    /// <summary>
    /// Makes the award of ranking_list row csvID claimable, once per week; nothing before the
    /// player has scored this week.
    /// </summary>
    public void RefreshRankAward(int csvID)
    {
        EnsureLoaded();
        if (PlayerRankData.m_weekScore <= 0 || csvID < 1 || csvID > RankAwards.Length)
            return;
        if (RankAwards[csvID - 1].m_state == (int)EN_AWARDSTATE.e_UnComplete)
        {
            RankAwards[csvID - 1].m_state = (int)EN_AWARDSTATE.e_Complete;
            SaveManager.Instance.SaveRankAward(RankAwards);
        }
    }

    /// <summary>
    /// Row of a player below every rival: the last ranking_list row, or -1 (no award) without a
    /// score this week or without such a row.
    /// </summary>
    public int GetCsvID(int weekScore)
    {
        EnsureLoaded();
        int csvID = EnemyRankDatas.Length + 1;
        if (weekScore <= 0 || csvID > RankAwards.Length)
            return -1;
        return csvID;
    }

    /// <summary>
    /// ranking_list row of a board row, by the same rule as RankUI.UpdateUI; -1 if none.
    /// </summary>
    public int GetAwardCsvID(RankData data, int uiRank)
    {
        EnsureLoaded();
        int csvID = uiRank;
        if (data == PlayerRankData && PlayerRankData.m_rank > EnemyRankDatas.Length)
            csvID = GetCsvID(PlayerRankData.m_weekScore);
        if (csvID < 1 || csvID > RankAwards.Length)
            return -1;
        return csvID;
    }

    /// <summary>
    /// The player claimed the award shown for his board row uiRank.
    /// </summary>
    public void GetRankAward(int uiRank)
    {
        int csvID = GetAwardCsvID(PlayerRankData, uiRank);
        if (csvID < 0 || RankAwards[csvID - 1].m_state != (int)EN_AWARDSTATE.e_Complete)
            return;
        RankAwards[csvID - 1].m_state = (int)EN_AWARDSTATE.e_GetAward;
        SaveManager.Instance.SaveRankAward(RankAwards);
    }

    /// <summary>
    /// The player claimed the stage whose target score is point.
    /// </summary>
    public void GetPowerStage(int point)
    {
        EnsureLoaded();
        for (int i = 0; i < PowerStages.Length; i++)
        {
            if (PowerStages[i].m_point == point && PowerStages[i].m_state == (int)EN_AWARDSTATE.e_Complete)
            {
                PowerStages[i].m_state = (int)EN_AWARDSTATE.e_GetAward;
                SaveManager.Instance.SavePowerStage(PowerStages);
                return;
            }
        }
    }

    /// <summary>
    /// Row rewardID of the reward table: reward_nub entries of reward_typeN / reward_IDN /
    /// reward_numberN. Unknown ids and -1 give an empty array.
    /// </summary>
    public GameDefine.ObjectInfo[] GetReward(int rewardID)
    {
        List<GameDefine.ObjectInfo> list = new List<GameDefine.ObjectInfo>();
        string id = rewardID.ToString();
        int count = rewardID < 0 ? 0 : reward.Instance().getIntById(id, "reward_nub");
        for (int i = 1; i <= count; i++)
        {
            int type = reward.Instance().getIntById(id, "reward_type" + i);
            if (type <= 0)
                continue;
            GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
            info.objectType = (GameDefine.EN_ObjectType)type;
            info.objectId = reward.Instance().getIntById(id, "reward_ID" + i);
            info.objectNum = reward.Instance().getIntById(id, "reward_number" + i);
            list.Add(info);
        }
        return list.ToArray();
    }

    private void EnsureLoaded()
    {
        if (PlayerRankData == null)
            Init();
    }

    private int GetEnemyCount()
    {
        return Mathf.Max(0, RankAwards.Length - 1);
    }

    private string CreateName()
    {
        return s_namePrefix[Random.Range(0, s_namePrefix.Length)] + s_nameSuffix[Random.Range(0, s_nameSuffix.Length)]
            + Random.Range(10, 100);
    }

    /// <summary>
    /// Rivals spread in equal bands from the highest stage score (or the player's record) down,
    /// best first.
    /// </summary>
    private void CreateEnemyRankDatas()
    {
        int count = GetEnemyCount();
        int top = PlayerRankData.m_recodeScore;
        for (int i = 0; i < PowerStages.Length; i++)
            top = Mathf.Max(top, PowerStages[i].m_point);
        int band = top / (count + 1);
        EnemyRankDatas = new RankData[count];
        for (int i = 0; i < count; i++)
        {
            RankData data = new RankData();
            data.m_id = i + 1;
            data.m_nikeName = CreateName();
            data.m_weekScore = Random.Range(band * (count - i), band * (count - i + 1) + 1);
            data.m_recodeScore = data.m_weekScore;
            data.m_rank = i + 1;
            EnemyRankDatas[i] = data;
        }
    }

    private void RefreshPowerStage(int score)
    {
        for (int i = 0; i < PowerStages.Length; i++)
        {
            if (PowerStages[i].m_state == (int)EN_AWARDSTATE.e_UnComplete && score > 0 && PowerStages[i].m_point <= score)
                PowerStages[i].m_state = (int)EN_AWARDSTATE.e_Complete;
        }
    }

    /// <summary>
    /// 1 + the rivals scoring more; EnemyRankDatas.Length + 1 means below every rival.
    /// </summary>
    private void RefreshPlayerRank()
    {
        int rank = 1;
        for (int i = 0; i < EnemyRankDatas.Length; i++)
        {
            if (EnemyRankDatas[i].m_weekScore > PlayerRankData.m_weekScore)
                rank++;
        }
        PlayerRankData.m_rank = rank;
    }

    private void Save()
    {
        SaveManager.Instance.SaveRankData(PlayerRankData);
        SaveManager.Instance.SaveArrayRank(EnemyRankDatas);
        SaveManager.Instance.SavePowerStage(PowerStages);
        SaveManager.Instance.SaveRankAward(RankAwards);
    }
}
