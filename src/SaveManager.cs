/*
 * Keeps the game's player progress and settings in Unity PlayerPrefs, with one flat string key per
 * value, and reads them back. A single eagerly created instance is reached through Instance. Most
 * members are stateless wrappers that read or write one key. A few load into fields that later
 * calls depend on: ModeGroup holds per-mode level states and stars, OnlineStates with
 * m_onlineCondition drive the online-time rewards, and m_guide caches guide steps. Those loaders
 * must run before the matching setters, or the setters meet null arrays. Per-level and per-slot
 * data are spread over keys built by concatenating a prefix, an index and a field name.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/**
  *  存档管理，控制存储和读取
  */
public class SaveManager
{
    /// <summary>
    /// Number of modes read from the mode table by InitModeData; it bounds every loop over
    /// ModeGroup.
    /// </summary>
    public ObscuredInt ModeCount;
    /// <summary>
    /// One entry per configured mode, indexed from zero by (int)EN_MODETYPE; null until
    /// InitModeData or LoadModeData runs, which the level helpers below test to load on demand.
    /// </summary>
    public ModeData[] ModeGroup;
    /// <summary>
    /// Number of levels summed by GetAllStarCount, so the adventure star array must hold at least
    /// this many entries.
    /// </summary>
    public ObscuredInt m_maxLevelCount = 80;

    /// <summary>
    /// Running total of money spent; SetCostMoney compares it against a threshold of 6 to unlock
    /// the first gift.
    /// </summary>
    public ObscuredFloat CostMoney;
    /// <summary>
    /// First-gift state: 1 is set once spending reaches the threshold, and a stored 2 is never
    /// overwritten by SetCostMoney.
    /// </summary>
    public ObscuredInt GiftState;

    /// <summary>
    /// One state per online-time reward, parallel to m_onlineCondition; CheckState moves entries
    /// from 0 to 1 to 2.
    /// </summary>
    public ObscuredInt[] OnlineStates;
    public enum EN_OnlineState
    {
        e_notFinish = 1,
        e_finish = 2,
    }
    /// <summary>
    /// Accumulated online seconds compared against m_onlineCondition; persisted as
    /// "OnlineCountDownTime" by SaveOnlineData.
    /// </summary>
    public float OnlineTime;
    /// <summary>
    /// Online seconds needed for each reward, read from the online_time_reward table in row order;
    /// CheckState walks it front to back.
    /// </summary>
    public float[] m_onlineCondition;

    private int[] m_levelStatus;
    private int[] m_levelStar; 
    private int[] m_itemNum;
    /// <summary>
    /// Starts empty so saveGuide can tell that loadGuide has not yet filled it.
    /// </summary>
    private int[] m_guide = new int[0];

    private SaveManager()
    {
    }

    //单例
    private static SaveManager m_instance = new SaveManager();
    /// <summary>
    /// Eagerly built at class load with a private constructor, so every caller shares the same
    /// fields.
    /// </summary>
    public static SaveManager Instance
    {
        get {return m_instance;}
    }

    #region 设置数据
    /// <summary>
    /// The flag is stored as 1 or 0; a missing key reads as 0 and so gives false.
    /// </summary>
    public bool GetAssistAim() 
    {
        int aim = -1;
        aim = PlayerPrefs.GetInt("AssistAim", 0);
        return aim == 1;
    }

    public void SaveAssistAim(bool state)
    {
        int aim = -1;
        aim = (state == true) ? 1 : 0;
        PlayerPrefs.SetInt("AssistAim", aim);
    }

    public int LoadGiftPopCount(int popID)
    {
        return PlayerPrefs.GetInt("GiftPopID" + popID, 0);
    }

    /// <summary>
    /// Adds to the stored count instead of replacing it. For example, a stored 2 plus addCount 3
    /// becomes 5, and a negative addCount lowers it.
    /// </summary>
    public void SaveGiftPopCount(int popID, int addCount)
    {
        int oldCount = PlayerPrefs.GetInt("GiftPopID" + popID, 0);
        oldCount += addCount;
        PlayerPrefs.SetInt("GiftPopID" + popID, oldCount);
    }

    public void ResetGiftPopCount(int popID)
    {
        PlayerPrefs.SetInt("GiftPopID" + popID, 0);
    }

    /// <summary>
    /// Each chapter has its own key "Chapter_" + chapter, defaulting to 0 when never set.
    /// </summary>
    public int GetChapterDimandFlag(int chapter)
    {
        return PlayerPrefs.GetInt("Chapter_" + chapter, 0);
    }
    public void SetChapterDimandFlag(int chapter, int flag)
    {
        PlayerPrefs.SetInt("Chapter_" + chapter, flag);
    }

    /// <summary>
    /// 获取今日失败次数
    /// </summary>
    /// <returns></returns>
    public int LoadTodayFaileNum()
    {
        return PlayerPrefs.GetInt("TodayBattleFaile", 0);
    }

    /// <summary>
    /// Accumulates like SaveGiftPopCount: the argument is added to the stored daily failure total,
    /// not written as the new total.
    /// </summary>
    public void SaveTodayFaileNum(int count)
    {
        int oldCount = PlayerPrefs.GetInt("TodayBattleFaile", 0);
        oldCount += count;
        PlayerPrefs.SetInt("TodayBattleFaile", oldCount);
    }

    public void ResetTodayFialeNum()
    {
        PlayerPrefs.SetInt("TodayBattleFaile", 0);
    }

    #endregion

    #region 业务数据操作
    /// <summary>
    /// Builds ModeGroup from the mode table, whose rows are looked up by the strings "1" to
    /// ModeCount, so array index i maps to table row i + 1. A mode with LevelCount 0 or less gets
    /// no LevelStates or LevelStars arrays, and those stay null. Calling this again replaces
    /// ModeGroup and drops any in-memory progress that was not saved.
    /// </summary>
    public void InitModeData()
    {
        ModeCount = mode.Instance().num();
        ModeGroup = new ModeData[ModeCount];

        for (int i = 0; i < ModeCount; ++i)
        {
            ModeGroup[i] = new ModeData();
            ModeGroup[i].ID = mode.Instance().getIntById((i + 1).ToString(), "ID"); ;
            ModeGroup[i].ModeName = mode.Instance().getById((i + 1).ToString(), "ModeName");
            ModeGroup[i].LevelCount = mode.Instance().getIntById((i + 1).ToString(), "LevelCount");
            ModeGroup[i].LockState = mode.Instance().getIntById((i + 1).ToString(), "LockState");
            if (ModeGroup[i].LevelCount > 0)
            {
                ModeGroup[i].LevelStates = new int[ModeGroup[i].LevelCount];
                ModeGroup[i].LevelStars = new int[ModeGroup[i].LevelCount];
            }
        }
    }

    /// <summary>
    /// Rebuilds ModeGroup, then fills each level from keys such as "Mode0LevelStates3", which use
    /// the zero-based mode and level indexes; missing keys read as 0.
    /// </summary>
    public void LoadModeData()
    {
        InitModeData();
        for (int i = 0; i < ModeCount; ++i)
        {
            // The loop stops at the first mode without levels, so any mode after it keeps the
            // zeroed arrays from InitModeData.
            if (ModeGroup[i].LevelCount <= 0)
            {
                break;
            }

            for (int j = 0; j < ModeGroup[i].LevelCount; ++j)
            {
                ModeGroup[i].LevelStates[j] = PlayerPrefs.GetInt("Mode" + i + "LevelStates" + j, 0);
                ModeGroup[i].LevelStars[j] = PlayerPrefs.GetInt("Mode" + i + "LevelStars" + j, 0);
                // Only the first level of each mode is lifted from 0 to 1 on load, and it is never
                // written back until a save happens.
                if(j == 0 && ModeGroup[i].LevelStates[j] == 0)
                {
                    ModeGroup[i].LevelStates[j] = 1;
                }
            }
        }
    }

    /// <summary>
    /// Writes every level of every mode, not just the changed one, so each single-level setter
    /// below costs a full rewrite of the grid.
    /// </summary>
    public void SaveModeData()
    {
        for (int i = 0; i < ModeCount; ++i)
        {
            if (ModeGroup[i].LevelCount > 0)
            {
                for (int j = 0; j < ModeGroup[i].LevelCount; ++j)
                {
                    PlayerPrefs.SetInt("Mode" + i + "LevelStates" + j, ModeGroup[i].LevelStates[j]);
                    PlayerPrefs.SetInt("Mode" + i + "LevelStars" + j, ModeGroup[i].LevelStars[j]);
                }
            }
        }
    }

    /// <summary>
    /// level is 1-based: level 1 writes LevelStates[0]. ModeGroup must already be loaded, or it
    /// throws on null.
    /// </summary>
    public void SetModeLevel(EN_MODETYPE modeType, ObscuredInt level, ObscuredInt state)
    {
        ModeGroup[(int)modeType].LevelStates[(int)level - 1] = state;
        SaveModeData();
    }

    public void SetModeStar(EN_MODETYPE modeType,ObscuredInt level, ObscuredInt count)
    {
        ModeGroup[(int)modeType].LevelStars[(int)level - 1] = count;
        SaveModeData();
    }

    /// <summary>
    /// Missing keys read as 0 or as an empty string; the nickname is URL-escaped on save and
    /// unescaped here, so characters such as commas or spaces survive the stored string.
    /// </summary>
    public RankData LoadRankData()
    {
        RankData data = new RankData();
        data.m_id = PlayerPrefs.GetInt("RankData_m_id");
        data.m_weekScore = PlayerPrefs.GetInt("RankData_m_weekScore");
        data.m_recodeScore = PlayerPrefs.GetInt("RankData_m_recodeScore");
        data.m_nikeName = WWW.UnEscapeURL(PlayerPrefs.GetString("RankData_m_nikeName"));
        data.m_rank = PlayerPrefs.GetInt("RankData_m_rank");
        return data;
    }
    public void SaveRankData(RankData data)
    {
        PlayerPrefs.SetInt("RankData_m_id", data.m_id);
        PlayerPrefs.SetInt("RankData_m_weekScore", data.m_weekScore);
        PlayerPrefs.SetInt("RankData_m_recodeScore", data.m_recodeScore);
        PlayerPrefs.SetString("RankData_m_nikeName", WWW.EscapeURL(data.m_nikeName));
        PlayerPrefs.SetInt("RankData_m_rank", data.m_rank);
    }
    /// <summary>
    /// Each stored string is a comma-separated record handed to RankData.StringToData. The result
    /// array is sized by count, not by the stored entry count. With nothing stored, an empty array
    /// is returned instead of null.
    /// </summary>
    public RankData[] LoadArrayRank(int count)
    {
        string[] rankdatas = SaveUtilty.GetStringArray("EnemyRankData");
        RankData[] datas = null;
        if (rankdatas.Length != 0)
        {
            datas = new RankData[count];

            for (int i = 0; i < rankdatas.Length; ++i)
            {
                datas[i] = new RankData();
                datas[i].StringToData(rankdatas[i].Split(new char[] { ',' }));
            }
            return datas;


        }
        return new RankData[0];
    }

    /// <summary>
    /// Each RankData.ToString() result becomes one element of the "EnemyRankData" string array that
    /// LoadArrayRank splits on commas.
    /// </summary>
    public void SaveArrayRank(RankData[] datas)
    {
        string[] stringdatas = new string[datas.Length];
        for (int i = 0; i < datas.Length; ++i)
        {
            stringdatas[i] = datas[i].ToString();
        }
        SaveUtilty.SetStringArray("EnemyRankData", stringdatas);
    }

    /// <summary>
    /// Builds one entry per endless_reward row, numbered 1 to num with its "points" value. It then
    /// either restores saved states and reward IDs or rolls fresh rewards when nothing is saved.
    /// </summary>
    public ST_POWERSTAGE[] LoadPowerStage()
    {
        int num = endless_reward.Instance().num();



        ST_POWERSTAGE[] datas = new ST_POWERSTAGE[num];
         for (int m = 1; m <= num; ++m)
        {
            datas[m - 1].m_id = m;
            datas[m - 1].m_point = endless_reward.Instance().getIntById(m.ToString(), "points");
        }

        int[] states = SaveUtilty.GetIntArray("PowerStages");
        int[] rewardIDs = SaveUtilty.GetIntArray("PowerStages_reward");
        // If either saved array is missing, everything is rebuilt and rolled again. Nothing is
        // persisted here, so each load repeats the roll until SavePowerStage is called.
        if (states.Length == 0 || rewardIDs.Length == 0)
        {
            for (int i = 0; i < num; ++i)
            {
                datas[i].m_state = 0;
                int beginRewardId = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID1");
                if(beginRewardId == -1)
                {
                    datas[i].m_rewardID = -1;
                }
                else
                {
                    int endRewardId = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID2");
                    // Random.Range with int arguments excludes the upper bound, hence the + 1. For
                    // example, reward_ID1 5 and reward_ID2 8 give an ID from 5 to 8 inclusive.
                    datas[i].m_rewardID = Random.Range(beginRewardId, endRewardId + 1);
                }

            }

            return datas;
        }

        // The saved arrays are indexed up to num, so they are expected to be at least as long as
        // the current table.
        for (int i = 0; i < num; ++i)
        {
            datas[i].m_state = states[i];
            datas[i].m_rewardID = rewardIDs[i];
        }


        return datas;
    }

    /// <summary>
    /// Splits the structs into two parallel int arrays, and LoadPowerStage reads them back by the
    /// same index.
    /// </summary>
    public void SavePowerStage(ST_POWERSTAGE[] powerStage)
    {
        int[] states = new int[powerStage.Length];
        int[] rewardIDs = new int[powerStage.Length];
        for (int i = 0; i < states.Length; ++i)
        {
            states[i] = powerStage[i].m_state;
            rewardIDs[i] = powerStage[i].m_rewardID;
        }

        SaveUtilty.SetIntArray("PowerStages", states);
        SaveUtilty.SetIntArray("PowerStages_reward", rewardIDs);
    }

    /// <summary>
    /// Ranks run from 1 to the row count of ranking_list. A fresh set is rolled only when no states
    /// are saved; otherwise the saved states and rewards are reused.
    /// </summary>
    public ST_RANKAWARD[] LoadRankAward()
    {
        int num = ranking_list.Instance().num();
        ST_RANKAWARD[] datas = new ST_RANKAWARD[num];
        for (int m = 1; m <= num; ++m)
        {
            datas[m - 1].m_rank = m;
        }

        int[] states = SaveUtilty.GetIntArray("RankAwards");
        int[] rewardIDs = SaveUtilty.GetIntArray("RankAwards_reward");
        if (states.Length == 0)
        {
            for (int i = 0; i < num; ++i)
            {
                datas[i].m_state = 0;
                int beginRewardId = ranking_list.Instance().getIntById(datas[i].m_rank.ToString(), "reward_ID1");
                if (beginRewardId == -1)
                {
                    datas[i].m_rewardID = -1;
                    // A rank with no reward (reward_ID1 of -1) is given state 3 rather than 0.
                    datas[i].m_state = 3;
                }
                else
                {

                    int endRewardId = ranking_list.Instance().getIntById(datas[i].m_rank.ToString(), "reward_ID2");
                    datas[i].m_rewardID = Random.Range(beginRewardId, endRewardId + 1);
                    // Rank 1 (i == 0) and rank 5 (i == 4) have their rolled reward replaced by a
                    // fixed ID when the player lacks the listed gun.
                    if (i == 0)
                    {
                        if (WeaponDataManager.instance.IsNoHaveGunById(1306))
                        {
                            datas[i].m_rewardID = 10100; //冰封碎片
                        }
                    }

                    if (i == 4)
                    {
                        if (WeaponDataManager.instance.IsNoHaveGunById(1106))
                        {
                            datas[i].m_rewardID = 10500; //磷火碎片
                        }
                    }
                }
            }

            return datas;
        }

        for (int i = 0; i < num; ++i)
        {
            datas[i].m_state = states[i];
            datas[i].m_rewardID = rewardIDs[i];
            // On the restored path only rank 1 is checked again, against a gun ID, and its saved
            // reward is replaced when that gun is missing.
            if(i == 0)
            {
                if (WeaponDataManager.instance.IsNoHaveGunById(1304))
                {
                    datas[i].m_rewardID = 10100;
                }
            }
        }


        return datas;
    }

    /// <summary>
    /// Mirrors SavePowerStage: states and reward IDs go to two parallel arrays under the
    /// "RankAwards" keys.
    /// </summary>
    public void SaveRankAward(ST_RANKAWARD[] rankAward)
    {
        int[] states = new int[rankAward.Length];
        int[] rewardIDs = new int[rankAward.Length];
        for (int i = 0; i < states.Length; ++i)
        {
            states[i] = rankAward[i].m_state;
            rewardIDs[i] = rankAward[i].m_rewardID;
        }

        SaveUtilty.SetIntArray("RankAwards", states);
        SaveUtilty.SetIntArray("RankAwards_reward", rewardIDs);
    }

    public void LoadFirstGift()
    {
        CostMoney = (ObscuredFloat)PlayerPrefs.GetFloat("FirstGift_CostMoney");
        GiftState = PlayerPrefs.GetInt("FirstGift_GiftState");
    }
    /// <summary>
    /// Adds the amount, then raises GiftState to 1 once the total reaches 6. For example, 4 plus 3
    /// gives 7, and the state becomes 1 unless it is already 2. The state is saved on every call,
    /// whether or not it changed.
    /// </summary>
    public void SetCostMoney(float money)
    {
        CostMoney += money;
        if (CostMoney >= 6 && GiftState != 2)
        {
            GiftState = 1;
        }

        SaveFirstGift();
    }
    public void SaveFirstGift()
    {
        PlayerPrefs.SetFloat("FirstGift_CostMoney", CostMoney);
        PlayerPrefs.SetInt("FirstGift_GiftState", GiftState);
    }

    //在线礼包
    public void LoadOnlineData()
    {

        // Thresholds come from online_time_reward rows "1" to num, placed at zero-based positions.
        m_onlineCondition = new float[online_time_reward.Instance().num()];
        for (int m = 1; m <= m_onlineCondition.Length; ++m)
        {
            m_onlineCondition[m - 1] = online_time_reward.Instance().getFloatById(m.ToString(), "online_time_seconds");
        }

        OnlineTime = PlayerPrefs.GetFloat("OnlineCountDownTime", 0);

        OnlineStates = new ObscuredInt[online_time_reward.Instance().num()];
        // When the stored reward count differs from the table size, for example on a first run or
        // after the table changed, the stored count is updated and time and states restart from 0.
        // The reset is only kept in memory until SaveOnlineData runs.
        if (PlayerPrefs.GetInt("OnlineCount", 0) != online_time_reward.Instance().num())
        {

            PlayerPrefs.SetInt("OnlineCount", online_time_reward.Instance().num());
            OnlineTime = 0;
            for (int i = 0; i < OnlineStates.Length; i++)
            {
                OnlineStates[i] = 0;

            }

            return;
        }

        for (int i = 0; i < OnlineStates.Length; i++)
        {
            OnlineStates[i] = PlayerPrefs.GetInt("OnlineStates_" + i, 0);

        }

    }

    public void SaveOnlineData()
    {
        for (int i = 0; i < OnlineStates.Length; i++)
        {

            PlayerPrefs.SetInt("OnlineStates_" + i, OnlineStates[i]);
        }
        PlayerPrefs.SetFloat("OnlineCountDownTime", OnlineTime);
    }

    /// <summary>
    /// Writes to PlayerPrefs only when the value actually changes, so repeated CheckState calls do
    /// not rewrite unchanged data.
    /// </summary>
    public void SetOnlineStates(int index, int state)
    {
        if (OnlineStates[index] != state)
        {
            OnlineStates[index] = state;
            SaveOnlineData();
        }

    }

    /// <summary>
    /// Walks the thresholds in order. Each reached threshold whose state is 1 becomes 2, and a
    /// reached threshold still at 0 is left alone. At the first unreached threshold, a 0 becomes 1
    /// and the walk stops either way. For example, with thresholds 60, 300 and 900, time 350 and
    /// states 1, 0, 0, the result is 2, 0, 1.
    /// </summary>
    public void CheckState()
    {

        for (int i = 0; i < m_onlineCondition.Length; i++)
        {
            if (OnlineTime >= m_onlineCondition[i])
            {
                if (OnlineStates[i] == 1)
                {
                    SetOnlineStates(i, 2);
                }
            }
            else
            {
                if (OnlineStates[i] == 0)
                {
                    SetOnlineStates(i, 1);
                    return;
                }
                break;
            }


        }
    }

    /// <summary>
    /// Zeroes every reward state and the timer, then persists them at once.
    /// </summary>
    public void ResetOnlineData()
    {
        for (int i = 0; i < OnlineStates.Length; i++)
        {
            OnlineStates[i] = 0;
        }
        OnlineTime = 0;
        SaveOnlineData();
    }



    public bool CheckFirstBuyDiamond()
    {
        return false;
    }

    public void FirstBoughtDiamond()
    {
        PlayerPrefs.SetInt("FirstBuyDiamondState", 1);
    }

    #endregion

    #region 商城数据操作

    /// <summary>
    /// Builds a fresh SGood whose count is read from "SGoodsCount" + id, 0 if never bought.
    /// </summary>
    public SGood LoadSGoodById(int kindId)
    {
        SGood good = new SGood();
        good.m_id = kindId;
        good.m_count = PlayerPrefs.GetInt("SGoodsCount" + good.m_id, 0);
        return good;
    }
    /// <summary>
    /// Changes the passed object before saving, so the caller's instance shows the new count.
    /// </summary>
    public void RecodeBuyCount(SGood good, int addCount)
    {
        good.m_count += addCount;
        SaveSGood(good);
    }
    public void SaveSGood(SGood good)
    {
        PlayerPrefs.SetInt("SGoodsCount" + good.m_id, good.m_count);
    }

    #endregion

    #region 首次游戏标记
    /// <summary>
    /// The ObscuredInt converts implicitly to a plain int for PlayerPrefs, so the stored value is
    /// not obscured.
    /// </summary>
    public void SaveFirstGame(ObscuredInt _isFirstgame)
    {
        PlayerPrefs.SetInt("Firstgame", _isFirstgame);
    }

    public ObscuredInt LoadFirstGame()
    {
        return PlayerPrefs.GetInt("Firstgame");
    }

    #endregion

    #region 幸运袋存储
    /// <summary>
    /// Mirrors LuckBagManager's counter into one key; loadLuckBag pushes the stored value back, 0
    /// when absent.
    /// </summary>
    public void saveLuckBag()
    {
        PlayerPrefs.SetInt("LuckBagNumber", LuckBagManager.getNumber());
    }

    public void loadLuckBag()
    {
        LuckBagManager.setNumber(PlayerPrefs.GetInt("LuckBagNumber"));
    }
    #endregion

    #region 接口
    /// <summary>
    /// Writes exactly five equipment slots, so m_equipID must have at least five entries.
    /// </summary>
    public void SavePlayerData(GameDefine.P_RoleData _data)
    {
        PlayerPrefs.SetInt("PlayerData_m_curExp", _data.m_curExp);
        PlayerPrefs.SetInt("PlayerData_m_level", _data.m_level);
        PlayerPrefs.SetInt("PlayerData_m_roleID", _data.m_roleID);
        PlayerPrefs.SetInt("PlayerData_m_UniqueID", _data.m_UniqueID);
        PlayerPrefs.SetInt("PlayerData_m_equipID0", _data.m_equipID[0]);
        PlayerPrefs.SetInt("PlayerData_m_equipID1", _data.m_equipID[1]);
        PlayerPrefs.SetInt("PlayerData_m_equipID2", _data.m_equipID[2]);
        PlayerPrefs.SetInt("PlayerData_m_equipID3", _data.m_equipID[3]);
        PlayerPrefs.SetInt("PlayerData_m_equipID4", _data.m_equipID[4]);
    }

    /// <summary>
    /// Always allocates five equipment slots to match SavePlayerData; missing keys load as 0.
    /// </summary>
    public GameDefine.P_RoleData LoadPlayerData()
    {
        GameDefine.P_RoleData _data = new GameDefine.P_RoleData();
        _data.m_equipID = new ObscuredInt[5];
        _data.m_curExp = PlayerPrefs.GetInt("PlayerData_m_curExp");
        _data.m_level = PlayerPrefs.GetInt("PlayerData_m_level");
        _data.m_roleID = PlayerPrefs.GetInt("PlayerData_m_roleID");
        _data.m_UniqueID = PlayerPrefs.GetInt("PlayerData_m_UniqueID");
        _data.m_equipID[0] = PlayerPrefs.GetInt("PlayerData_m_equipID0");
        _data.m_equipID[1] = PlayerPrefs.GetInt("PlayerData_m_equipID1");
        _data.m_equipID[2] = PlayerPrefs.GetInt("PlayerData_m_equipID2");
        _data.m_equipID[3] = PlayerPrefs.GetInt("PlayerData_m_equipID3");
        _data.m_equipID[4] = PlayerPrefs.GetInt("PlayerData_m_equipID4");
        return _data;
    }

    /// <summary>
    /// Fixed to three weapon slots, indexes 0 to 2; the array must hold at least three elements.
    /// </summary>
    public void SaveWeaponData(GameDefine.P_WeaponData[] _data)
    {
        PlayerPrefs.SetInt("WeaponData_m_weaponID0", _data[0].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level0", _data[0].m_level);
        PlayerPrefs.SetInt("WeaponData_m_weaponID1", _data[1].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level1", _data[1].m_level);
        PlayerPrefs.SetInt("WeaponData_m_weaponID2", _data[2].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level2", _data[2].m_level);
    }

    public GameDefine.P_WeaponData[] LoadWeapondata()
    {
        // P_WeaponData is assigned through array elements without construction, so each slot
        // starts at its default field values before the keys are read.
        GameDefine.P_WeaponData[] _data = new GameDefine.P_WeaponData[3];
        _data[0].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID0");
        _data[0].m_level = PlayerPrefs.GetInt("WeaponData_m_level0");
        _data[1].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID1");
        _data[1].m_level = PlayerPrefs.GetInt("WeaponData_m_level1");
        _data[2].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID2");
        _data[2].m_level = PlayerPrefs.GetInt("WeaponData_m_level2");
        return _data;
    }

    /// <summary>
    /// Same fixed three-slot layout as the weapon data, with item IDs and counts in paired keys.
    /// </summary>
    public void SaveItemData(GameDefine.P_ItemData[] _data)
    {
        PlayerPrefs.SetInt("ItemData_m_itemID0", _data[0].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum0", _data[0].m_itemNum);
        PlayerPrefs.SetInt("ItemData_m_itemID1", _data[1].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum1", _data[1].m_itemNum);
        PlayerPrefs.SetInt("ItemData_m_itemID2", _data[2].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum2", _data[2].m_itemNum);
    }

    public GameDefine.P_ItemData[] LoadItemData()
    {
        GameDefine.P_ItemData[] _data = new GameDefine.P_ItemData[3];
        _data[0].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID0");
        _data[0].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum0");
        _data[1].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID1");
        _data[1].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum1");
        _data[2].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID2");
        _data[2].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum2");
        return _data;
    }

    /// <summary>
    /// The boolean settings are stored as 1 or 0, and LoadPlayerInfo treats only 1 as true.
    /// </summary>
    public void SavePlayerInfo(GameDefine.P_PlayerInfo _data)
    {
        PlayerPrefs.SetInt("PlayerInfo_m_Diamonds", _data.m_Diamonds);
        PlayerPrefs.SetInt("PlayerInfo_m_GoldMoney", _data.m_GoldMoney);
        if (_data.m_IsEffectclose)
            PlayerPrefs.SetInt("PlayerInfo_m_IsEffectclose", 1);
        else
            PlayerPrefs.SetInt("PlayerInfo_m_IsEffectclose", 0);

        if (_data.m_IsMusicClose)
            PlayerPrefs.SetInt("PlayerInfo_m_IsMusicClose", 1);
        else
            PlayerPrefs.SetInt("PlayerInfo_m_IsMusicClose", 0);

        if (_data.m_IsPopBuyUI)
            PlayerPrefs.SetInt("PlayerInfo_m_IsPopBuyUI", 1);
        else
            PlayerPrefs.SetInt("PlayerInfo_m_IsPopBuyUI", 0);

        PlayerPrefs.SetInt("PlayerInfo_m_TouchSen",_data.m_TouchSen);
    }

    public GameDefine.P_PlayerInfo LoadPlayerInfo()
    {
        GameDefine.P_PlayerInfo _data = new GameDefine.P_PlayerInfo();
        _data.m_Diamonds = PlayerPrefs.GetInt("PlayerInfo_m_Diamonds");
        _data.m_GoldMoney = PlayerPrefs.GetInt("PlayerInfo_m_GoldMoney");
        _data.m_TouchSen = PlayerPrefs.GetInt("PlayerInfo_m_TouchSen");
        if (PlayerPrefs.GetInt("PlayerInfo_m_IsEffectclose") == 1)
            _data.m_IsEffectclose = true;
        else
            _data.m_IsEffectclose = false;

        if (PlayerPrefs.GetInt("PlayerInfo_m_IsMusicClose") == 1)
            _data.m_IsMusicClose = true;
        else
            _data.m_IsMusicClose = false;

        if (PlayerPrefs.GetInt("PlayerInfo_m_IsPopBuyUI") == 1)
            _data.m_IsPopBuyUI = true;
        else
            _data.m_IsPopBuyUI = false;
        return _data;
    }

    /// <summary>
    /// Four counters under "GameData_" keys; LoadGameData returns 0 for any of them that was never
    /// saved.
    /// </summary>
    public void SaveGameData(GameDefine.P_GameData _data)
    {
        PlayerPrefs.SetInt("GameData_m_HeadShootNum", _data.m_HeadShootNum);
        PlayerPrefs.SetInt("GameData_m_KillNum", _data.m_KillNum);
        PlayerPrefs.SetInt("GameData_m_level_no_d", _data.m_level_no_d);
        PlayerPrefs.SetInt("GameData_m_level_no_s", _data.m_level_no_s);
    }

    public  GameDefine.P_GameData LoadGameData()
    {
        GameDefine.P_GameData _data = new GameDefine.P_GameData();
        _data.m_HeadShootNum = PlayerPrefs.GetInt("GameData_m_HeadShootNum");
        _data.m_KillNum = PlayerPrefs.GetInt("GameData_m_KillNum");
        _data.m_level_no_d = PlayerPrefs.GetInt("GameData_m_level_no_d");
        _data.m_level_no_s = PlayerPrefs.GetInt("GameData_m_level_no_s");
        return _data;
    }
    #endregion


    #region 存档操作
    /// <summary>
    /// 保存关卡状态
    /// </summary>
    /// <param name="level">什么关卡</param>
    /// <param name="status">关卡状态0未完成、1完成、2开启</param>
    public void saveLevelStatus(ObscuredInt level, ObscuredInt status)
    {
        // Loads the mode grid on first use, so callers need not call LoadModeData first.
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        SetModeLevel(EN_MODETYPE.E_Adventure, level, status);
    }

    /// <summary>
    /// 加载关卡状态
    /// </summary>
    public int[] loadLevelStatus()
    {

        // Returns the live array, not a copy, so changes by the caller reach ModeGroup[0]
        // directly.
        if (ModeGroup == null)
        {
            LoadModeData();
        }

        return ModeGroup[0].LevelStates;
    }

    /// <summary>
    /// Scans the first 40 adventure entries from the end and returns the 1-based number of the
    /// highest non-zero state. For example, non-zero states up to index 12 give 13, and all zeros
    /// give 0. The state array needs at least 40 entries.
    /// </summary>
    public int getGeneralMaxLevel()
    {
        int maxNum = 0;
        int[] LevelStates = SaveManager.Instance.loadLevelStatus();
        for (int i = 39; i >= 0; --i)
        {
            if (LevelStates[i] != 0)
            {
                maxNum = i + 1;
                break;
            }
        }
        return maxNum;
    }

    /// <summary>
    /// Treats indexes 40 to 79 as a second block and returns a position within it. For example, if
    /// index 44 is the highest non-zero entry, the result is 5. It needs at least 80 entries.
    /// </summary>
    public int getDifficultMaxLevel()
    {
        int maxNum = 0;
        int[] LevelStates = SaveManager.Instance.loadLevelStatus();
        for (int i = 79; i >= 40; --i)
        {
            if (LevelStates[i] != 0)
            {
                maxNum = i + 1 - 40;
                break;
            }
        }
        return maxNum;
    }

    /// <summary>
    /// Prefers the second-block result and falls back to the first block only when no level there
    /// has a non-zero state.
    /// </summary>
    public int GetMaxLevel()
    {
        int maxNum = 0;
 
        maxNum = getDifficultMaxLevel();
        if(maxNum == 0)
        {
            maxNum = getGeneralMaxLevel();
        }
        
        return maxNum;
    }

    /// <summary>
    /// 加载指定关卡的状态
    /// </summary>
    public ObscuredInt loadLevelStatusForLevel(ObscuredInt level)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        return ModeGroup[0].LevelStates[(int)level - 1];
    }

    /// <summary>
    /// 保存关卡星级
    /// </summary>
    /// <param name="level">保存星级的关卡</param>
    /// <param name="starCount">星级</param>
    public void saveLevelStar(ObscuredInt level, ObscuredInt starCount)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }

        SetModeStar(EN_MODETYPE.E_Adventure, level, starCount);
    }

    /// <summary>
    /// 加载关卡星级
    /// </summary>
    public int[] loadLevelStar()
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }

        return ModeGroup[0].LevelStars;
    }

    /// <summary>
    /// 加载指定关卡的星级
    /// </summary>
    public int loadLevelStarForLevel(ObscuredInt level)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        return ModeGroup[0].LevelStars[(int)level - 1];
    }

    //获得全部星星数目
    public int GetAllStarCount()
    {
        int starcount = 0;
        int[] starArray = loadLevelStar();
        for (int i = 0; i < m_maxLevelCount; i++)
        {
            starcount += starArray[i];
        }
        return starcount;
    }

    /// <summary>
    /// 保存新手引导步骤 
    /// </summary>
    public void saveGuide(ObscuredInt type, ObscuredInt guideStep)
    {
        if (m_guide.Length == 0)
        {
            loadGuide(type);
        }
        m_guide[(int)type - 1] = (int)guideStep;
        SaveUtilty.SetIntArray("guideData", m_guide);
    }

    /// <summary>
    /// 加载新手引导步骤
    /// </summary>
    public int loadGuide(ObscuredInt type)
    {
        // Always rereads the stored array and replaces the cache. When nothing is stored, it
        // creates and saves two entries set to 1, so only types 1 and 2 are valid on a fresh
        // profile.
        m_guide = SaveUtilty.GetIntArray("guideData");
        if (m_guide.Length == 0)
        {
            m_guide = new int[2];
            for (int i = 0; i < 2; i++)
            {
                m_guide[i] = 1;
            }
            SaveUtilty.SetIntArray("guideData", m_guide);
        }
        return m_guide[(int)type - 1];
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including keys not written by this class. Fields already
    /// loaded here, such as ModeGroup and m_guide, keep their in-memory values.
    /// </summary>
    public void ClearAllData()
    {
        PlayerPrefs.DeleteAll();
    }
    
    /// <summary>
    /// Collects the IDs of weapon config rows whose ID string has at most four characters, and
    /// builds one parts entry per ID with WEAPONPARTALLNUM part levels. It then lets
    /// WeaponDataManager load its own data and writes levels and lock data back.
    /// </summary>
    public void loadWeaponData()
    {
        System.Collections.Generic.List<int> weaponIDList = new System.Collections.Generic.List<int>();
        for (int i = 0; i < wpnConfig.Instance().num(); ++i)
        {
            string id = wpnConfig.Instance().get(i, "wpn_ID");
            if (id.Length <= 4)
            {
                weaponIDList.Add(int.Parse(id));
            }
        }

        int count = weaponIDList.Count;   
        WeaponDataManager.instance.m_parts = new WeaponDataManager.ST_SAVEPARTS[count];

        for (int i = 0; i < count; ++i)
        {
            WeaponDataManager.instance.m_parts[i].m_count = WeaponDataManager.WEAPONPARTALLNUM;
            WeaponDataManager.instance.m_parts[i].m_weaponUniteCount = 1;
            WeaponDataManager.instance.m_parts[i].m_weaponUniteID = weaponIDList[i];

            WeaponDataManager.instance.m_parts[i].m_level = new ObscuredInt[WeaponDataManager.instance.m_parts[i].m_count];
            for (int j = 0; j < WeaponDataManager.instance.m_parts[i].m_count; ++j)
            {
                // The key concatenates the weapon ID, the unite count (always 1 here) and the part
                // index; weapon 1306, part 2 gives the key "130612". Its default is ID * 1000 + (j
                // + 1) * 100 + 1, which is 1306301 in that case.
                WeaponDataManager.instance.m_parts[i].m_level[j] = PlayerPrefs.GetInt(
                    WeaponDataManager.instance.m_parts[i].m_weaponUniteID.ToString() +
                     WeaponDataManager.instance.m_parts[i].m_weaponUniteCount + j.ToString(), WeaponDataManager.instance.m_parts[i].m_weaponUniteID * 1000 + (j + 1) * 100 + 1);
            }
        }

        WeaponDataManager.instance.loadWeaponData();
        // Writing back right after loading stores the computed defaults, so later loads find real
        // keys.
        saveWeaponLevel();
        saveWeaponLock();
    }

    public void saveWeaponLevel()
    {
        int[] weaponLevels = new int[WeaponDataManager.WEAPONALLNUM];    //武器

        // A zero-filled array of WEAPONALLNUM entries is stored under "weaponLevel" on every save;
        // the per-part levels go to the separate concatenated keys below.
        SaveUtilty.SetIntArray("weaponLevel", weaponLevels);
        for (int i = 0; i < WeaponDataManager.instance.m_parts.Length; ++i)
        {
            for (int j = 0; j < WeaponDataManager.instance.m_parts[i].m_count; ++j)
            {
                PlayerPrefs.SetInt(WeaponDataManager.instance.m_parts[i].m_weaponUniteID.ToString() +
                     WeaponDataManager.instance.m_parts[i].m_weaponUniteCount +
                     j.ToString(), WeaponDataManager.instance.m_parts[i].m_level[j]);
            }
        }
    }

    /// <summary>
    /// Delegates entirely to WeaponDataManager.saveWeaponData.
    /// </summary>
    public void saveWeaponLock()
    {
        WeaponDataManager.instance.saveWeaponData();
    }

    //是否购买了入门福利
    public static void saveNewBiePresent()
    {
        // Stores bool.ToString(), the text "True", which loadNewBiePresent parses back with
        // Convert.ToBoolean.
        bool state = true;
        PlayerPrefs.SetString("isBuyNewbiePresent", state.ToString());
    }

    public static bool loadNewBiePresent()
    {
        bool isBuyNewbie = false;
        // A missing key gives an empty string, and splitting it on '|' yields one empty piece, so
        // the flag reads false. Any other first piece must parse as a boolean.
        string[] str = PlayerPrefs.GetString("isBuyNewbiePresent").Split("|"[0]);
        if (str[0] == "")
        {
            isBuyNewbie = false;
        }
        else
        {
            isBuyNewbie = System.Convert.ToBoolean(str[0]);
        }
        return isBuyNewbie;
    }

    //是否购买了Vip礼包
    public static void saveVIPPresent()
    {
        bool state = true;
        PlayerPrefs.SetString("isBuyVip", state.ToString());
        // Besides persisting the flag, this also tells VipManage at once, so the running session
        // sees the purchase without reloading.
        VipManage.GetInstance().SetIsBuyVip(true);
    }

    public static bool loadVIPPresent()
    {
        bool isBuyNewbie = false;
        string[] str = PlayerPrefs.GetString("isBuyVip").Split("|"[0]);
        if (str[0] == "")
        {
            isBuyNewbie = false;
        }
        else
        {
            isBuyNewbie = System.Convert.ToBoolean(str[0]);
        }
        return isBuyNewbie;
    }
    #endregion

    #region 战斗数据
    /// <summary>
    /// Counters are stored as strings. Each call reads the current count through loadFailNum, adds
    /// one and writes the text back.
    /// </summary>
    public static void saveFailNum()
    {
        int num = 0;
        num = loadFailNum();
        num++;
        PlayerPrefs.SetString("gameFailNum", num.ToString());
    }

    public static ObscuredInt  loadFailNum()
    {
        // Same parsing as the present flags: empty means 0, anything else must parse as an Int32.
        string[] str = PlayerPrefs.GetString("gameFailNum").Split("|"[0]);
        if (str[0] == "")
        {
            return 0;
        }
        return System.Convert.ToInt32(str[0]);
    }

    public static void saveSuccessNum()
    {
        int num = 0;
        num = loadSuccessNum();
        num++;
        PlayerPrefs.SetString("gameSuccessNum", num.ToString());
    }

    public static ObscuredInt loadSuccessNum()
    {
        string[] str = PlayerPrefs.GetString("gameSuccessNum").Split("|"[0]);
        if (str[0] == "")
        {
            return 0;
        }
        return System.Convert.ToInt32(str[0]);
    }

    /// <summary>
    /// Keeps the highest combo ever seen; a smaller or equal value leaves the stored text
    /// untouched.
    /// </summary>
    public static void saveCommboNum(int maxComboCount)
    {
        int num = loadCommboNum();
        if (num < maxComboCount)
        {
            num = maxComboCount;
            PlayerPrefs.SetString("gameCommboNum", num.ToString());
        }
    }

    public static int loadCommboNum()
    {
        string[] str = PlayerPrefs.GetString("gameCommboNum").Split("|"[0]);
        if (str[0] == "")
        {
            return 0;
        }
        return System.Convert.ToInt32(str[0]);
    }
    #endregion

    #region 每日数据存储
    /// <summary>
    /// Encodes today as year * 10000 + day of year, which grows every day because day of year never
    /// reaches 10000. When it is newer than the stored value, it records today and clears daily
    /// counters and mission data. Running it again on the same day does nothing.
    /// </summary>
    public void checkTodayDayOfYear()
    {
        int todayDataOfYear = (System.DateTime.Now.DayOfYear + System.DateTime.Now.Year * 10000);
        int dbDataOfYear = PlayerPrefs.GetInt("FPSnowdayOfYear");
        if (todayDataOfYear > dbDataOfYear)
        {
            PlayerPrefs.SetInt("FPSnowdayOfYear", todayDataOfYear);
            clearDailyData();
            MissionManager.Instance.ClearDailyAwardData();
            MissionManager.Instance.ClearDailyIstartData();
        }
    }

    /// <summary>
    /// Returns the stored encoded day from checkTodayDayOfYear, or 0 if that has never run.
    /// </summary>
    public int getTodayDayOfYear()
    {
        return PlayerPrefs.GetInt("FPSnowdayOfYear");
    }

    /// <summary>
    /// Keys are "dailyData" followed by the enum's integer value, for example "dailyData3".
    /// </summary>
    public int loadDailyDataByType(GameDefine.DailyDataType type)
    {
        return PlayerPrefs.GetInt(string.Format("{0}{1}", "dailyData", (int)type));
    }

    public void addDailyDataByType(GameDefine.DailyDataType type, int count)
    {
        int num = loadDailyDataByType(type);
        num += count;
        PlayerPrefs.SetInt(string.Format("{0}{1}", "dailyData", (int)type), num);
    }

    /// <summary>
    /// Only types 1 to 8 are reset; a DailyDataType value outside that range keeps its counter
    /// across days.
    /// </summary>
    public void clearDailyData()
    {
        for (int i = 1; i < 9; ++i)
        {
            PlayerPrefs.SetInt(string.Format("{0}{1}", "dailyData", i), 0);
        }
    }
    #endregion

    #region cdKey 存储
    /// <summary>
    /// Linear search over every stored key using ordinal string equality, so a difference in case
    /// counts as a different key.
    /// </summary>
    public bool IsHaveCdKeyInDB(string curCdKey)
    {
        bool result = false;
        string[] cdKeyArray = SaveUtilty.GetStringArray("CdKeyArray");
        foreach (string cdKey in cdKeyArray)
        {
            if (cdKey.Equals(curCdKey))
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Copies the stored array into one that is a slot longer and appends the key. It does not
    /// check for duplicates, which IsHaveCdKeyInDB is for.
    /// </summary>
    public void SaveCdKeyInDB(string curCdKey)
    {
        string[] oldCdKeyArray = SaveUtilty.GetStringArray("CdKeyArray");
        ObscuredInt oldLength = oldCdKeyArray.Length;
        string[] newCdKeyArray = new string[oldLength + 1];
        for (int i = 0; i < oldLength; i++)
        {
            newCdKeyArray[i] = oldCdKeyArray[i];
        }
        newCdKeyArray[oldLength] = curCdKey;
        SaveUtilty.SetStringArray("CdKeyArray", newCdKeyArray); 
    }
    #endregion

    #region 每日登陆数据存储
    public void addWeaponUpNum(int num)
    {
        int curNum = loadWeaponUpNum();
        curNum += num;
        PlayerPrefs.SetInt("weaponUpNum", curNum);
    }

    public int loadWeaponUpNum()
    {
        return PlayerPrefs.GetInt("weaponUpNum");
    }

    public void addEquipUpNum(int num)
    {
        int curNum = loadEquipUpNum();
        curNum += num;
        PlayerPrefs.SetInt("equipUpNum", curNum);
    }
    /// <summary>
    /// Overwrites the stored count with num; the value read first is not used in the result.
    /// </summary>
    public void SetEquipUpNum(int num)
    {
        int curNum = loadEquipUpNum();
        curNum = num;
        PlayerPrefs.SetInt("equipUpNum", curNum);
    }
    public int loadEquipUpNum()
    {
        return PlayerPrefs.GetInt("equipUpNum");
    }

    /// <summary>
    /// One key per mission ID holds 1 or 0; getMissionAwardDataById reads any value other than 1,
    /// including a missing key, as false.
    /// </summary>
    public void saveMissionAwardDataById(int id, bool isGet)
    {
        int num = isGet ? 1 : 0;
        PlayerPrefs.SetInt(string.Format("{0}{1}", "missionIsGet", id.ToString()), num);
    }

    public bool getMissionAwardDataById(int id)
    {
        return PlayerPrefs.GetInt(string.Format("{0}{1}", "missionIsGet", id.ToString())) == 1;
    }

    public void saveMissionIsStartById(int id, bool isStart)
    {
        int num = isStart ? 1 : 0;
        PlayerPrefs.SetInt(string.Format("{0}{1}", "missionIsStart", id.ToString()), num);
    }

    public bool getMissionIsStartById(int id)
    {
        return PlayerPrefs.GetInt(string.Format("{0}{1}", "missionIsStart", id.ToString())) == 1;
    }
    #endregion

    #region vip日常礼包存储
    /// <summary>
    /// Packs the date as year * 10000 + month * 100 + day, so month 11, day 5 becomes year * 10000
    /// + 1105.
    /// </summary>
    public void saveLastGetVipAwardDate(System.DateTime dateTime)
    {
        int num = dateTime.Year * 10000 + dateTime.Month * 100 + dateTime.Day;
        PlayerPrefs.SetInt("lastGetVipAwardDate", num);
    }

    public System.DateTime getLastGetVipAwardDate()
    {
        // Unpacks the packed value: year is num / 10000, month is the remainder / 100, and day is
        // what is left. A stored 0 means never, and the fixed fallback date is returned.
        int num = PlayerPrefs.GetInt("lastGetVipAwardDate");
        System.DateTime dateTime = new System.DateTime();
        if (num != 0)
        {
            int year = num / 10000;
            int month = (num - year * 10000) / 100;
            int day = num - year * 10000 - month * 100;
            dateTime = new System.DateTime(year, month, day);
        }
        else
        {
            dateTime = new System.DateTime(1970, 1, 1);
        }
        return dateTime;
    }

    /// <summary>
    /// 保存无尽模式的最大层数
    /// </summary>
    /// <param name="i"></param>
    public void SaveMaxInfinite(int i)
    {
        // Keeps only the best depth reached: a smaller value leaves the stored maximum in place.
        int max = Mathf.Max(i, GetMaxInfinite());
        PlayerPrefs.SetInt("maxInfinite", max);
    }

    /// <summary>
    /// 获取无尽模式的最大层数
    /// </summary>
    /// <returns></returns>
    public int GetMaxInfinite()
    {
        return PlayerPrefs.GetInt("maxInfinite",0);
    }
    #endregion

    #region 付费数据
    public int GetPayTime()
    {
        return PlayerPrefs.GetInt("PayTime",0);
    }
    /// <summary>
    /// Increments the stored payment count by one per call.
    /// </summary>
    public void SavePayTime()
    {
        PlayerPrefs.SetInt("PayTime", GetPayTime()+1);
    }
    #endregion

    #region 特殊新手教学
    /// <summary>
    /// Each id has its own flag key; once SetGuidSpecial sets it to 1, nothing in this class clears
    /// it except ClearAllData.
    /// </summary>
    public bool IsGuidSpecial(string id)
    {
        bool isSpecial = false;
        if (PlayerPrefs.GetInt("SpecialGuid_" + id, 0) == 1) isSpecial = true;
        return isSpecial;
    }
    public void SetGuidSpecial(string id)
    {
        PlayerPrefs.SetInt("SpecialGuid_" + id, 1);
    }
    #endregion


}
