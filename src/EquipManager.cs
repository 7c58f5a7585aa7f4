using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备强化界面 (EquipCanvas/Panel). The player wears one equipment per role slot, the rows of the
/// equip table in order; a slot of PlayerDataManager.P_playerData.m_equipID holds equip id * 1000
/// + level, as HeroData reads it. Upgrades: gold + materials with the equip_up success chance,
/// diamonds (sure), the paid one-key max (BuyManager e_OnceMaxLevel) and a level for a watched
/// video (UIData viewstate 1).
/// </summary>
public class EquipManager : UpgradePanel
{
    /// <summary>
    /// Null until the equipment screen exists.
    /// </summary>
    public static EquipManager Instance;

    private EquipUIData[] m_equips;
    private int m_curIndex;

    private Button[] m_equipButtons;
    private Text[] m_equipLevelTexts;
    private GameObject m_itemGetGo;

    void Awake()
    {
        Instance = this;
        Transform trans = transform;
        FindPanel();
        m_resultText.text = "";
        m_itemGetGo = trans.Find("ItemGetUi").gameObject;
        m_itemGetGo.SetActive(false);

        LoadEquips();
        m_equipButtons = new Button[m_equips.Length];
        m_equipLevelTexts = new Text[m_equips.Length];
        for (int i = 0; i < m_equips.Length; i++)
        {
            Transform item = trans.Find("equipList/equip_" + (i + 1));
            m_equipButtons[i] = item.GetComponent<Button>();
            m_equipLevelTexts[i] = item.Find("levelText").GetComponent<Text>();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void OnEnable()
    {
        for (int i = 0; i < m_equipButtons.Length; i++)
        {
            int index = i;
            m_equipButtons[i].onClick.AddListener(() => ChooseEquip(index));
        }
        AddButtonListeners();
        vp_GlobalEvent<int>.Register(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, OnBackMain);
        RefreshUI();
    }

    void OnDisable()
    {
        for (int i = 0; i < m_equipButtons.Length; i++)
            m_equipButtons[i].onClick.RemoveAllListeners();
        RemoveButtonListeners();
        vp_GlobalEvent<int>.Unregister(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, OnBackMain);
    }

    void OnBackMain()
    {
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
        MainFunc.back();
    }

    #region 对外接口
    /// <summary>
    /// Red dot of the main menu: some equipment has the gold and materials for its next level.
    /// </summary>
    public bool EquipCanUpgrade()
    {
        for (int i = 0; i < m_equips.Length; i++)
        {
            if (m_equips[i].CheckUpgradeCondition())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Levels still open over all equipment (WeaponDataManager.GetAllWeaponUpCount for guns).
    /// </summary>
    public int GetAllEquipUpCount()
    {
        int count = 0;
        for (int i = 0; i < m_equips.Length; i++)
        {
            count += m_equips[i].GetEquipCanUpCout();
        }
        return count;
    }

    /// <summary>
    /// The paid one-key max was bought (BuyManager, OnceUpgrade 2): the chosen equipment goes to
    /// its top level for free.
    /// </summary>
    public void OnceUpgradeMax()
    {
        EquipUIData data = CurEquip();
        if (data.m_isMax)
            return;
        data.OnceMaxLevel();
        OnLevelUp();
    }

    /// <summary>
    /// The video (UIData viewstate 1) was watched: one free level for the chosen equipment.
    /// </summary>
    public void viewLevelUpsuccess()
    {
        EquipUIData data = CurEquip();
        if (data.m_isMax)
            return;
        data.LevelUp();
        OnLevelUp();
    }
    #endregion

    #region 按钮
    void ChooseEquip(int index)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_curIndex = index;
        m_resultText.text = "";
        RefreshUI();
    }

    /// <summary>
    /// Gold and materials are spent whether or not the roll succeeds.
    /// </summary>
    protected override void OnUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        EquipUIData data = CurEquip();
        if (data.m_isMax)
            return;
        if (!data.IsMoneyEnough())
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
            return;
        }
        if (!data.CheckMater())
        {
            ShowMissingMater(data);
            return;
        }
        PlayerDataManager.GetInstance().MoneyChange(-data.m_nowData.m_need_gold);
        data.CostMater();
        if (data.CanSuccess())
        {
            GuideManager.Instance().SetGuideModeStatus(2);
            data.LevelUp();
            OnLevelUp();
        }
        else
        {
            CountUpgrade();
            ShowResult(false);
        }
    }

    protected override void OnQuickUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        EquipUIData data = CurEquip();
        if (data.m_isMax || !data.IsShowQuickUpgrade())
            return;
        if (!PlayerDataManager.GetInstance().DiamondsChange(-data.m_nowData.m_need_diamond))
        {
            PopUiManager.GetInstance().ShowDiamondGift(data.m_nowData.m_need_diamond);
            return;
        }
        data.LevelUp();
        OnLevelUp();
    }

    protected override void OnBuyMaxLevel()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        EquipUIData data = CurEquip();
        if (data.m_isMax)
            return;
        BuyManager.OnceUpgrade = 2;
        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_OnceMaxLevel);
    }

    protected override void OnWatchVideo()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        EquipUIData data = CurEquip();
        if (data.m_isMax)
            return;
        UIData._Instance.viewstate = 1;
        UIData._Instance.ShowAdXX();
    }
    #endregion

    #region 内部
    private EquipUIData CurEquip()
    {
        return m_equips[m_curIndex];
    }

    /// <summary>
    /// Slot i wears row i of the equip table, at the level the slot saved (1 before its first
    /// upgrade).
    /// </summary>
    private void LoadEquips()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] slots = PlayerDataManager.GetInstance().P_playerData.m_equipID;
        m_equips = new EquipUIData[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            EquipUIData data = new EquipUIData(equip.Instance().getInt(i, "ID"));
            data.m_mainData.m_level = Mathf.Max(1, slots[i] % 1000);
            data.SetEquipMaxState();
            data.SetUpData();
            m_equips[i] = data;
        }
    }

    /// <summary>
    /// Writes the levels to the role data and rebuilds the hero and guns with the new bonuses.
    /// </summary>
    private void SaveEquips()
    {
        PlayerDataManager manager = PlayerDataManager.GetInstance();
        for (int i = 0; i < m_equips.Length; i++)
        {
            manager.P_playerData.m_equipID[i] = m_equips[i].m_mainData.m_id * 1000 + m_equips[i].m_mainData.m_level;
        }
        manager.SavePlayerData();
        manager.initPlayerData();
        manager.initWeapenData();
    }

    private void CountUpgrade()
    {
        SaveManager.Instance.addEquipUpNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_equipUp, 1);
    }

    private void OnLevelUp()
    {
        CountUpgrade();
        SaveEquips();
        ShowResult(true);
    }

    private void ShowMissingMater(EquipUIData data)
    {
        for (int i = 0; i < data.m_nowData.m_request_maters.Length; i++)
        {
            EquipUIData.ST_EQUIPREQUESTINFO mater = data.m_nowData.m_request_maters[i];
            if (ItemManager.instance.getItemNumById(mater.m_id) < mater.m_count)
            {
                ShowItemSourceOfGet(mater.m_id);
                return;
            }
        }
    }

    private void ShowItemSourceOfGet(int id)
    {
        m_itemGetGo.SetActive(true);
        m_itemGetGo.GetComponent<ItemGet>().setData(id);
        Button closeBtn = m_itemGetGo.transform.Find("Panel/Button").GetComponent<Button>();
        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() => m_itemGetGo.SetActive(false));
    }

    protected override void RefreshUI()
    {
        for (int i = 0; i < m_equips.Length; i++)
        {
            m_equipLevelTexts[i].text = "Lv." + m_equips[i].m_mainData.m_level;
        }
        EquipUIData data = CurEquip();
        bool isMax = data.m_isMax;
        ShowButtons(!isMax, data.IsShowQuickUpgrade(), isMax);

        ShowInfo(data.m_mainData.m_name, data.m_mainData.m_level, isMax, AttrText(data.m_nowData), AttrText(data.m_nextData),
            data.m_nowData.m_need_gold, data.m_nowData.m_need_diamond, data.m_nowData.m_success);
        if (isMax)
            return;
        for (int i = 0; i < data.m_nowData.m_request_maters.Length; i++)
        {
            MaterRow(i).InitUIByEquipData(data.m_nowData.m_request_maters[i]);
        }
    }

    private static string AttrText(EquipUIData.ST_EQUIPINFO info)
    {
        return string.Format("战力+{0}\n生命+{1}\n防御+{2}\n暴击+{3}\n换弹+{4}\n冷却{5}\n移速+{6}\n道具威力+{7}",
            info.m_power, info.m_hp, info.m_defense, info.m_crit, info.m_reloadSpeed, info.m_cool, info.m_heroSpeed, info.m_itemPower);
    }
    #endregion
}
