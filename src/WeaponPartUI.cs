/*
 * The part buttons, found once in Awake, choose a part in WeaponDataManager, and every refresh
 * reads the chosen part back through CurPart and ChosePartByWeapon before filling the shared
 * panel. OnEnable binds the part buttons, the upgrade buttons and the data-change refresh, and
 * OnDisable removes them again. Each upgrade path checks IsWeaponPartMax first. A success runs
 * ShowResult(true), which refreshes the panel and sends PLAYERDATACHANGE.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 配件强化界面 (weaponCanvas/weaponUpgradePanel) for the gun shown by WeaponCanvasUI: the seven
/// parts with their levels, the chosen part's bonus now and next, and its upgrades through
/// WeaponDataManager: gold + materials with the success roll, diamonds, the paid one-key max
/// (BuyManager e_OnceMaxLevel) and a level for a watched video (UIData viewstate 2).
/// </summary>
public class WeaponPartUI : UpgradePanel
{
    /// <summary>
    /// These are display names in part order: entry i names part i + 1, and RefreshUI shows "" for
    /// a part id outside this range.
    /// </summary>
    private static readonly string[] s_partNames = { "枪管", "弹匣", "枪身", "枪托", "瞄准镜", "扳机", "握把" };

    private Button[] m_partButtons;
    private Text[] m_partLevelTexts;
    private Image[] m_partIcons;

    void Awake()
    {
        Transform trans = transform;
        // Each partList/part_k from 1 to the part count must exist with levelText and icon
        // children, or the GetComponent calls below throw.
        int count = WeaponDataManager.WEAPONPARTALLNUM;
        m_partButtons = new Button[count];
        m_partLevelTexts = new Text[count];
        m_partIcons = new Image[count];
        for (int i = 0; i < count; i++)
        {
            Transform part = trans.Find("partList/part_" + (i + 1));
            m_partButtons[i] = part.GetComponent<Button>();
            m_partLevelTexts[i] = part.Find("levelText").GetComponent<Text>();
            m_partIcons[i] = part.Find("icon").GetComponent<Image>();
        }
        // The shared panel fields are found in Awake, which runs before the OnEnable that binds
        // them through AddButtonListeners.
        FindPanel();
    }

    void OnEnable()
    {
        for (int i = 0; i < m_partButtons.Length; i++)
        {
            // The id is copied on each pass because the lambda runs at click time. Capturing i
            // instead would give every button the loop's end value plus one.
            int partID = i + 1;
            m_partButtons[i].onClick.AddListener(() => ChoosePart(partID));
        }
        AddButtonListeners();
        RefreshUI();
    }

    void OnDisable()
    {
        // RemoveAllListeners clears the lambdas, which cannot be removed one by one, so enabling
        // the panel again does not add a second set.
        for (int i = 0; i < m_partButtons.Length; i++)
            m_partButtons[i].onClick.RemoveAllListeners();
        RemoveButtonListeners();
    }

    /// <summary>
    /// The video (UIData viewstate 2) was watched: one free level for the chosen part.
    /// </summary>
    public void viewUpgrafesuccess()
    {
        // The part is read when the video ends, so the free level goes to whichever part is chosen
        // at that moment.
        int partID = CurPart();
        if (WeaponDataManager.instance.IsWeaponPartMax(partID))
            return;
        WeaponDataManager.instance.QuickviewUpgrade(partID);
        OnLevelUp();
    }

    private static int CurPart()
    {
        return (int)WeaponDataManager.instance.CurPartIndex;
    }

    void ChoosePart(int partID)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        WeaponDataManager.instance.ChoosePart((WeaponDataManager.EN_WEAPONPART)partID);
        m_resultText.text = "";
        RefreshUI();
    }

    /// <summary>
    /// Gold and materials are checked here, because WeaponPartUpgrade charges gold as its check
    /// and takes the materials without one.
    /// </summary>
    protected override void OnUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        WeaponDataManager manager = WeaponDataManager.instance;
        int partID = CurPart();
        if (manager.IsWeaponPartMax(partID))
            return;
        // Gold is checked before materials, so a player short of both sees the gold offer first.
        if (!PlayerDataManager.GetInstance().MoneyEnough(manager.m_curPartData.m_needGold))
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
            return;
        }
        if (!manager.CheckMater())
        {
            // Only the first material in short supply opens its source window; the return stops
            // the loop, so each click opens at most one window.
            for (int i = 0; i < manager.m_curPartData.m_reqestCount; i++)
            {
                WeaponDataManager.ST_WEAPONREQUESTINFO mater = manager.m_curPartData.m_requestMaters[i];
                if (ItemManager.instance.getItemNumById(mater.m_id) < mater.m_count)
                {
                    vp_GlobalEvent<int>.Send(EventName.ITEMSOURCEOFGETOPEN, mater.m_id);
                    return;
                }
            }
        }
        // A false result is shown as a failed upgrade: ShowResult(false) refreshes this panel but
        // sends no PLAYERDATACHANGE.
        if (manager.WeaponPartUpgrade(partID))
        {
            OnLevelUp();
        }
        else
        {
            ShowResult(false);
        }
    }

    protected override void OnQuickUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        WeaponDataManager manager = WeaponDataManager.instance;
        int partID = CurPart();
        // The diamond upgrade is refused whenever IsShowQuickUpgrade is false, which is the same
        // test that hides the quick button in RefreshUI.
        if (manager.IsWeaponPartMax(partID) || !manager.IsShowQuickUpgrade())
            return;
        if (manager.QuickPartUpgrade(partID))
            OnLevelUp();
        else
            PopUiManager.GetInstance().ShowDiamondGift(manager.m_curPartData.m_needDiamond);
    }

    protected override void OnBuyMaxLevel()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (WeaponDataManager.instance.IsWeaponPartMax(CurPart()))
            return;
        BuyManager.OnceUpgrade = 1;
        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_OnceMaxLevel);
    }

    protected override void OnWatchVideo()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (WeaponDataManager.instance.IsWeaponPartMax(CurPart()))
            return;
        // Viewstate 2 marks the advertisement as this panel's; viewUpgrafesuccess grants the level
        // after the video has been watched.
        UIData._Instance.viewstate = 2;
        UIData._Instance.ShowAdXX();
    }

    private void OnLevelUp()
    {
        ShowResult(true);
    }

    /// <summary>
    /// Reads the chosen part again (ChosePartByWeapon) before showing it.
    /// </summary>
    protected override void RefreshUI()
    {
        WeaponDataManager manager = WeaponDataManager.instance;
        int weaponID = manager.getWeaponId();
        int partID = CurPart();
        // This refills m_curPartData for the shown weapon, so the prices, success chance and
        // materials used below match the current part.
        manager.ChosePartByWeapon(partID);
        for (int i = 0; i < m_partButtons.Length; i++)
        {
            // The % is applied before the +, so the level is the config id's last two digits: for
            // example, 10305 % 100 = 5 shows "Lv.5".
            m_partLevelTexts[i].text = "Lv." + manager.GetPartConfigID(weaponID, i + 1) % 100;
            m_partIcons[i].sprite = manager.GetPartIcon(i + 1);
        }
        bool isMax = manager.IsWeaponPartMax(partID);
        // The next bonus is read at level + 1. At max level ShowInfo blanks the next text anyway.
        int level = manager.GetPartTrueID(partID) % 100;
        WeaponDataManager.EN_WEAPONPART part = (WeaponDataManager.EN_WEAPONPART)partID;
        // ShowButtons also hides every material row, so only the rows filled below are shown
        // again, and none are shown at max level.
        ShowButtons(!isMax, manager.IsShowQuickUpgrade(), isMax);
        ShowInfo(partID >= 1 && partID <= s_partNames.Length ? s_partNames[partID - 1] : "", level, isMax,
            manager.GetPartCurAttachAttr(weaponID, 0, part).ToString(), manager.GetPartAttachByLevel(weaponID, part, level + 1).ToString(),
            manager.m_curPartData.m_needGold, manager.m_curPartData.m_needDiamond, manager.m_curPartData.m_success);
        if (isMax)
            return;
        // MaterRow creates rows on demand, so the row list only grows to the largest material
        // count seen so far.
        for (int i = 0; i < manager.m_curPartData.m_reqestCount; i++)
        {
            MaterRow(i).InitUIByPartDAta(manager.m_curPartData.m_requestMaters[i]);
        }
    }
}
