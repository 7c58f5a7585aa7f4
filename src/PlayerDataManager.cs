using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's data for menu and battle: role (level, experience, equipment), the three equipped
/// guns, the battle items, gold and diamonds with the settings, and the kill counts. Saved through
/// SaveManager; TitleMain calls initDefaultData (new player) or LoadPlayerData, then Init and
/// SavePlayerData. m_playerData and m_weaponData are the hero and guns built from that data.
/// </summary>
public class PlayerDataManager
{
    /// <summary>
    /// Equipped gun slots: 0 rifle, 1 sniper, 2 machine gun (WeaponDataManager's category index).
    /// SaveManager stores exactly three.
    /// </summary>
    public const int WEAPON_SLOT_NUM = 3;
    /// <summary>
    /// Equipment slots; SaveManager stores exactly five.
    /// </summary>
    public const int EQUIP_SLOT_NUM = 5;
    /// <summary>
    /// The battle buff that raises experience (PlayerData.AddBattlebuff adds it to hero_total_ExpAdd).
    /// </summary>
    public const int BUFF_EXP_ID = 605;

    private static PlayerDataManager m_instance;

    private static readonly object locker = new object();

    public static PlayerDataManager GetInstance()
    {
        lock (PlayerDataManager.locker)
        {
            if (PlayerDataManager.m_instance == null)
            {
                PlayerDataManager.m_instance = new PlayerDataManager();
            }
        }
        return PlayerDataManager.m_instance;
    }

    #region 战斗状态
    public bool m_IsGameOver;
    public bool m_IsPlayerShoot;
    public GameDefine.E_GameState m_gameState = GameDefine.E_GameState.E_UI;
    /// <summary>
    /// Battle buff bought before the battle (item_use id, 0 none) and its rolled value; cleared by
    /// BattleOver.
    /// </summary>
    public int m_battlebuffID;
    public float m_battlebuffValue;
    #endregion

    #region 存档数据
    public GameDefine.P_RoleData P_playerData;
    public GameDefine.P_PlayerInfo P_playerinfo;
    public GameDefine.P_GameData P_gameData;
    /// <summary>
    /// m_weaponID of a slot is gun id * 1000 + level (1101001); -1 is an empty slot.
    /// </summary>
    public GameDefine.P_WeaponData[] P_weaponData;
    public GameDefine.P_ItemData[] P_itemData;
    #endregion

    /// <summary>
    /// The guns of the three slots; an empty slot has wpn_ID 0.
    /// </summary>
    public HeroWeaponData[] m_weaponData;
    public HeroData m_playerData;

    private bool m_isAssistAim;
    private bool m_isHeroBuilt;

    private PlayerDataManager()
    {
        m_playerData = new HeroData();
        m_weaponData = new HeroWeaponData[WEAPON_SLOT_NUM];
        for (int i = 0; i < WEAPON_SLOT_NUM; i++)
        {
            m_weaponData[i] = new HeroWeaponData();
        }
        P_playerData.m_equipID = new ObscuredInt[EQUIP_SLOT_NUM];
        P_weaponData = EmptyWeapons();
        P_itemData = new GameDefine.P_ItemData[WEAPON_SLOT_NUM];
    }

    #region 属性
    public ObscuredInt GoldMoney
    {
        get { return P_playerinfo.m_GoldMoney; }
    }

    public ObscuredInt Diamonds
    {
        get { return P_playerinfo.m_Diamonds; }
    }

    /// <summary>
    /// Whether buying pops a confirm board first; saved at once.
    /// </summary>
    public bool IsPopBuyUI
    {
        get { return P_playerinfo.m_IsPopBuyUI; }
        set
        {
            P_playerinfo.m_IsPopBuyUI = value;
            SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        }
    }

    public bool IsAssistAim
    {
        get { return m_isAssistAim; }
    }

    public void SetIsAssistAim(bool isAssistAim)
    {
        m_isAssistAim = isAssistAim;
        SaveManager.Instance.SaveAssistAim(isAssistAim);
    }
    #endregion

    #region 初始化和存档
    /// <summary>
    /// A new player: the first hero of the hero table at level 1 with no equipment, the first
    /// unlocked rifle in slot 0, the start gold and diamonds of initial_info row 1, and the buy
    /// confirm board on. Saved by the SavePlayerData that follows.
    /// </summary>
    public void initDefaultData()
    {
        GameDefine.P_RoleData role = new GameDefine.P_RoleData();
        // The save's one role; GameDataHandle takes a role only with a unique id.
        role.m_UniqueID = 1;
        role.m_roleID = hero.Instance().getInt(0, "hero_ID");
        role.m_level = 1;
        role.m_curExp = 0;
        role.m_equipID = new ObscuredInt[EQUIP_SLOT_NUM];
        P_playerData = role;

        P_weaponData = EmptyWeapons();
        int firstGun = FirstUnlockedRifle();
        if (firstGun > 0)
        {
            P_weaponData[0].m_weaponID = firstGun * 1000 + 1;
            P_weaponData[0].m_level = 1;
        }

        // The three battle items, in the order PlayerData loads them (ItemData1..3).
        P_itemData = new GameDefine.P_ItemData[WEAPON_SLOT_NUM];
        P_itemData[0].m_itemID = GameDefine.IntGRENADE_ID;
        P_itemData[1].m_itemID = GameDefine.IntRPG_ID;
        P_itemData[2].m_itemID = GameDefine.IntCURE_ID;

        P_playerinfo = new GameDefine.P_PlayerInfo();
        P_playerinfo.m_GoldMoney = initial_info.Instance().getIntById("1", "GoldMoney");
        P_playerinfo.m_Diamonds = initial_info.Instance().getIntById("1", "Diamonds");
        P_playerinfo.m_IsPopBuyUI = true;

        P_gameData = new GameDefine.P_GameData();
        m_isHeroBuilt = false;
    }

    /// <summary>
    /// A returning player: role, guns and items go in through GameDataHandle, settings and counts
    /// straight from SaveManager.
    /// </summary>
    public void LoadPlayerData()
    {
        GameDataHandle.GetInstance().SetPlayerData(SaveManager.Instance.LoadPlayerData());
        GameDataHandle.GetInstance().SetPlayerWeaponPackageData(SaveManager.Instance.LoadWeapondata());
        GameDataHandle.GetInstance().SetPlayerItemData(SaveManager.Instance.LoadItemData());
        P_playerinfo = SaveManager.Instance.LoadPlayerInfo();
        P_gameData = SaveManager.Instance.LoadGameData();
    }

    /// <summary>
    /// Builds the hero and the guns from the data, reads the aim setting, and leaves battle state.
    /// </summary>
    public void Init()
    {
        m_isAssistAim = SaveManager.Instance.GetAssistAim();
        m_gameState = GameDefine.E_GameState.E_UI;
        m_IsGameOver = false;
        m_IsPlayerShoot = false;
        initPlayerData();
        initWeapenData();
    }

    public void SetPlayerData(GameDefine.P_RoleData data)
    {
        P_playerData = data;
        initPlayerData();
    }

    /// <summary>
    /// Rebuilds the hero (m_playerData) from the role data, e.g. after equipment changed.
    /// </summary>
    public void initPlayerData()
    {
        m_playerData = new HeroData(P_playerData.m_roleID, P_playerData.m_level, FirstWeaponOrZero(), P_playerData.m_equipID);
        m_playerData.hero_cur_EXP = P_playerData.m_curExp;
        m_isHeroBuilt = true;
    }

    /// <summary>
    /// Rebuilds the three guns from the slots, with their part levels and the hero's bonuses.
    /// </summary>
    public void initWeapenData()
    {
        for (int i = 0; i < WEAPON_SLOT_NUM; i++)
        {
            HeroWeaponData weapon = new HeroWeaponData();
            if (P_weaponData[i].m_weaponID > 0)
            {
                weapon.LoadDataById(P_weaponData[i].m_weaponID.ToString());
                weapon.PlayerAdd(m_playerData);
            }
            m_weaponData[i] = weapon;
        }
    }

    /// <summary>
    /// Saves everything; the role's level and experience are taken from the hero first.
    /// </summary>
    public void SavePlayerData()
    {
        SyncRoleFromHero();
        SaveManager.Instance.SavePlayerData(P_playerData);
        SaveManager.Instance.SaveWeaponData(P_weaponData);
        SaveManager.Instance.SaveItemData(P_itemData);
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        SaveManager.Instance.SaveGameData(P_gameData);
    }
    #endregion

    #region 战斗
    public void GameBegin()
    {
        m_IsGameOver = false;
        m_IsPlayerShoot = false;
        m_gameState = GameDefine.E_GameState.E_GamePlay;
    }

    /// <summary>
    /// Leaving a battle: the buff is used up and the data saved. Safe to call more than once.
    /// </summary>
    public void BattleOver()
    {
        m_IsGameOver = true;
        m_IsPlayerShoot = false;
        m_gameState = GameDefine.E_GameState.E_UI;
        m_battlebuffID = 0;
        m_battlebuffValue = 0f;
        SavePlayerData();
    }
    #endregion

    #region 等级经验
    public int GetPlayerLevel()
    {
        return m_playerData.hero_cur_level;
    }

    /// <summary>
    /// The hero as it would be at that level, with the same equipment.
    /// </summary>
    public HeroData GetHeroDataByLevel(int level)
    {
        return new HeroData(P_playerData.m_roleID, level, FirstWeaponOrZero(), P_playerData.m_equipID);
    }

    /// <summary>
    /// Adds experience (plus the experience battle buff while it is on), levels up as far as it
    /// reaches, and saves the role. A level-up rebuilds the guns, whose crit comes from the hero.
    /// </summary>
    public void AddExp(float exp)
    {
        int levelBefore = m_playerData.hero_cur_level;
        float buff = m_battlebuffID == BUFF_EXP_ID ? m_battlebuffValue : 0f;
        m_playerData.HeroAddExp(exp * (1f + buff));
        SyncRoleFromHero();
        if (m_playerData.hero_cur_level != levelBefore)
        {
            initWeapenData();
        }
        SaveManager.Instance.SavePlayerData(P_playerData);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
    #endregion

    #region 金币钻石
    /// <summary>
    /// Adds diamonds (negative spends). Spending more than the player has is refused and returns
    /// false; a gain stops at GameDefine.MONEY_UP_LINE. Saved at once.
    /// </summary>
    public bool DiamondsChange(int value)
    {
        int result;
        if (!ApplyChange(P_playerinfo.m_Diamonds, value, out result))
        {
            return false;
        }
        P_playerinfo.m_Diamonds = result;
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        return true;
    }

    /// <summary>
    /// Adds gold, with the same rules as DiamondsChange.
    /// </summary>
    public bool MoneyChange(int value)
    {
        int result;
        if (!ApplyChange(P_playerinfo.m_GoldMoney, value, out result))
        {
            return false;
        }
        P_playerinfo.m_GoldMoney = result;
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        return true;
    }

    public bool MoneyEnough(int value)
    {
        return GoldMoney >= value;
    }

    private static bool ApplyChange(int balance, int value, out int result)
    {
        long sum = (long)balance + value;
        if (sum < 0)
        {
            result = balance;
            return false;
        }
        result = (int)Math.Min(sum, GameDefine.MONEY_UP_LINE);
        return true;
    }
    #endregion

    #region 武器栏
    public int GetFirstWeaponIDs()
    {
        return SlotWeaponID(0);
    }

    public int GetSecondWeaponIDs()
    {
        return SlotWeaponID(1);
    }

    public int GetThirdWeaponIDs()
    {
        return SlotWeaponID(2);
    }

    /// <summary>
    /// Puts a gun (gun id * 1000 + level) in a slot, saves the slots and rebuilds the guns.
    /// </summary>
    public void ChangeWeaponInPackage(int slotType, int wpnLevelId)
    {
        P_weaponData[slotType].m_weaponID = wpnLevelId;
        P_weaponData[slotType].m_level = wpnLevelId > 0 ? wpnLevelId % 1000 : 0;
        SaveManager.Instance.SaveWeaponData(P_weaponData);
        initWeapenData();
    }

    public bool IsEquipedWeapon(int wpnLevelId)
    {
        for (int i = 0; i < P_weaponData.Length; i++)
        {
            if (P_weaponData[i].m_weaponID == wpnLevelId)
            {
                return true;
            }
        }
        return false;
    }

    private int SlotWeaponID(int slot)
    {
        return P_weaponData[slot].m_weaponID;
    }
    #endregion

    #region 内部
    private void SyncRoleFromHero()
    {
        if (!m_isHeroBuilt)
        {
            return;
        }
        P_playerData.m_level = m_playerData.hero_cur_level;
        P_playerData.m_curExp = m_playerData.hero_cur_EXP;
    }

    private int FirstWeaponOrZero()
    {
        int id = SlotWeaponID(0);
        return id > 0 ? id : 0;
    }

    private static GameDefine.P_WeaponData[] EmptyWeapons()
    {
        GameDefine.P_WeaponData[] weapons = new GameDefine.P_WeaponData[WEAPON_SLOT_NUM];
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].m_weaponID = -1;
        }
        return weapons;
    }

    /// <summary>
    /// The first rifle WeaponDataManager has unlocked (1101 on a fresh save), or 0.
    /// </summary>
    private static int FirstUnlockedRifle()
    {
        foreach (var pair in WeaponDataManager.instance.m_dicWeaponTuji)
        {
            if (!pair.Value.m_isLock)
            {
                return pair.Key;
            }
        }
        return 0;
    }
    #endregion
}
