/*
 * Drives the weapon and equipment screens through their UI: each test calls Boot, builds the
 * object hierarchy by name with the Ui helpers, attaches the screen component, clicks buttons and
 * checks texts, visibility, currency and saved data. Store purchases and rewarded videos are first
 * checked as a request line in Engine.Log, then completed by calling the UIData._Instance callback
 * directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : EconomyTest
{
    /// <summary>
    /// Builds a part-upgrade panel with seven part slots under a canvas named weaponCanvas(Clone);
    /// WeaponPartUI is added only after the hierarchy exists.
    /// </summary>
    private static Transform PartPanel()
    {
        Transform panel = MenuScene.UpgradePanel(new GameObject("weaponCanvas(Clone)").transform, "weaponUpgradePanel", "partList/part_", 7);
        panel.gameObject.AddComponent<WeaponPartUI>();
        return panel;
    }

    /// <summary>
    /// Same pattern for the equipment panel, with five slots and EquipManager.
    /// </summary>
    private static Transform EquipPanel()
    {
        Transform panel = MenuScene.UpgradePanel(new GameObject("EquipCanvas").transform, "Panel", "equipList/equip_", 5);
        panel.gameObject.AddComponent<EquipManager>();
        return panel;
    }

    [Fact]
    public void WeaponsScreenBuysALockedGunForDiamondsAndEquipsIt()
    {
        Boot();
        // 1000 diamonds on top of the starting 50 cover the 600 price: 1050 - 600 = 450 after the
        // purchase.
        PlayerDataManager.GetInstance().DiamondsChange(1000);
        new GameObject("gun");
        Transform canvas = new GameObject("weaponCanvas(Clone)").AddComponent<AudioSource>().transform;
        // Every text, image, button, toggle and star of the info panel is created at the exact
        // path the test later reads, before WeaponCanvasUI is added.
        foreach (string text in new[] { "name/typeNameText", "name/weaponNameText", "level/weaponlevelText", "introduce/weaponText", "info/fireText", "nohave/buyButton/diamond/numText" })
        {
            Ui<Text>(canvas, "weaponInfoPanel/" + text);
        }
        foreach (string image in new[] { "dress/dressedImage", "upgrade/maxlevelImage", "nohave/nohaveImage" })
        {
            Ui<Image>(canvas, "weaponInfoPanel/" + image);
        }
        foreach (string button in new[] { "dress/dressButton", "upgrade/upgradeButton", "nohave/buyButton" })
        {
            Ui<Button>(canvas, "weaponInfoPanel/" + button);
        }
        Ui<Toggle>(canvas, "weaponInfoPanel/vs/curToggle");
        Ui<Toggle>(canvas, "weaponInfoPanel/vs/maxToggle");
        for (int i = 1; i <= 5; i++)
        {
            Ui(canvas, "weaponInfoPanel/start/star" + i);
        }
        foreach (string path in new[] { "upgrade/upgradeButton/redTip", "special/pay", "special/sign", "special/wujin", "special/xinbin" })
        {
            Ui(canvas, "weaponInfoPanel/" + path);
        }
        MenuScene.UpgradePanel(canvas, "weaponUpgradePanel", "partList/part_", 7).gameObject.AddComponent<WeaponPartUI>();
        Ui(canvas, "ItemGetUi");
        canvas.gameObject.AddComponent<WeaponCanvasUI>();
        // Two presses of the right arrow move from the equipped M4A1 to SCAR, which is not owned,
        // so its price and the not-owned image must show.
        GameObject right = new GameObject("ButtonWpRight", typeof(Image), typeof(Button), typeof(AudioSource));
        right.AddComponent<WeaponChange>();
        Engine.Step(1);
        Transform info = canvas.Find("weaponInfoPanel");
        Assert.Equal("M4A1", Text(info, "name/typeNameText"));
        Assert.True(Shown(info, "dress/dressedImage"));

        right.GetComponent<Button>().onClick.Invoke();
        right.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("SCAR", Text(info, "name/typeNameText"));
        Assert.True(Shown(info, "nohave/nohaveImage"));
        Assert.Equal("600", Text(info, "nohave/buyButton/diamond/numText"));

        // Buying replaces the buy button with the dress button; dressing then makes SCAR's ID the
        // first weapon.
        Click(info, "nohave/buyButton");
        Assert.Equal(450, Diamonds);
        Assert.False(Shown(info, "nohave/buyButton"));
        Assert.True(Shown(info, "dress/dressButton"));

        Click(info, "dress/dressButton");
        Assert.True(Shown(info, "dress/dressedImage"));
        Assert.Equal(1103001, PlayerDataManager.GetInstance().GetFirstWeaponIDs());
        AssertRanClean();
    }

    [Fact]
    public void PartUpgradesForGoldAndMaterialsAndThePaidOneKeyMax()
    {
        Boot();
        Transform panel = PartPanel();
        // Level 1 costs 100 gold, so the first upgrade takes gold from 2000 to 1900 and the part's
        // saved entry becomes 1101102.
        Assert.Equal("Lv.1", Text(panel, "info/levelText"));
        Assert.Equal("100", Text(panel, "cost/goldText"));

        Click(panel, "upgradeButton");
        Assert.Equal("强化成功", Text(panel, "resultText"));
        Assert.Equal("Lv.2", Text(panel, "partList/part_1/levelText"));
        Assert.Equal(1900, Gold);
        Assert.Equal(1101102, PlayerPrefs.GetInt("110110"));

        // Without material 701 the second upgrade must not happen and gold stays at 1900; adding
        // one 701 lets it through and consumes it.
        Click(panel, "upgradeButton");
        Assert.Equal("Lv.2", Text(panel, "info/levelText"));
        Assert.Equal(1900, Gold);
        ItemManager.instance.AddItem(701, 1);
        Click(panel, "upgradeButton");
        Assert.Equal("Lv.3", Text(panel, "info/levelText"));
        Assert.Equal(0, ItemManager.instance.getItemNumById(701));
        // The quick upgrade costs the shown 3 diamonds: 50 - 3 = 47.
        Assert.Equal("3", Text(panel, "cost/diamondText"));
        Click(panel, "quickButton");
        Assert.Equal("Lv.4", Text(panel, "info/levelText"));
        Assert.Equal(47, Diamonds);

        // The one-key max only logs a purchase request; the level stays at 4 until buysuccess,
        // after which the part is at Max, the upgrade button hides and the saved entry is 1101140.
        Click(panel, "maxButton");
        Engine.Step(2);
        Assert.Contains("java: startbuy(30)", Engine.Log);
        Assert.Equal("Lv.4", Text(panel, "info/levelText"));
        UIData._Instance.buysuccess("qdj");
        Assert.Equal("Lv.Max", Text(panel, "info/levelText"));
        Assert.False(Shown(panel, "upgradeButton"));
        Assert.Equal(1101140, PlayerPrefs.GetInt("110110"));
        AssertRanClean();
    }

    [Fact]
    public void PartUpgradeSucceedsAtItsTablesFractionalChance()
    {
        // Seeding 1101139, one below the value saved at Lv.Max, puts the part on its last step
        // with a 60% chance; seed 1 fixes the rolls, and the loop stops once the button hides,
        // within ten tries.
        PlayerPrefs.SetInt("110110", 1101139);
        Boot();
        PlayerDataManager.GetInstance().MoneyChange(100000);
        ItemManager.instance.AddItem(701, 40);
        ItemManager.instance.AddItem(702, 20);
        Random.InitState(1);
        Transform panel = PartPanel();
        Assert.Equal("60%", Text(panel, "cost/successText"));

        for (int i = 0; i < 10 && Shown(panel, "upgradeButton"); i++)
        {
            Click(panel, "upgradeButton");
        }
        Assert.Equal("Lv.Max", Text(panel, "info/levelText"));
    }

    [Fact]
    public void EquipmentUpgradesForGoldAndMedals()
    {
        Boot();
        // One medal 801 matches the 1/1 material count for the helmet's first upgrade, which also
        // costs 200 gold: 2000 - 200 = 1800.
        ItemManager.instance.AddItem(801, 1);
        Transform panel = EquipPanel();
        Assert.Equal("Helmet", Text(panel, "info/nameText"));
        Assert.Equal("200", Text(panel, "cost/goldText"));
        Assert.Equal("1/1", Text(panel.Find("cost/materGrid").GetChild(1), "count"));

        Click(panel, "upgradeButton");
        Assert.Equal("Lv.2", Text(panel, "equipList/equip_1/levelText"));
        Assert.Equal(1800, Gold);
        Assert.Equal(0, ItemManager.instance.getItemNumById(801));
        // Slot 0 of the saved equipment IDs must become 1002 and the equipUpNum counter 1.
        Assert.Equal(1002, (int)SaveManager.Instance.LoadPlayerData().m_equipID[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("equipUpNum"));

        // The next quick upgrade costs 4 diamonds, 50 - 4 = 46, and must log no Error line.
        Assert.Equal("4", Text(panel, "cost/diamondText"));
        Click(panel, "quickButton");
        Assert.Equal("Lv.3", Text(panel, "info/levelText"));
        Assert.Equal(46, Diamonds);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));

        // Selecting the second slot switches the info panel to Vest at level 1.
        Click(panel, "equipList/equip_2");
        Assert.Equal("Vest", Text(panel, "info/nameText"));
        Assert.Equal("Lv.1", Text(panel, "info/levelText"));
        AssertRanClean();
    }

    [Fact]
    public void WatchedVideoGivesTheEquipmentAndThePartAFreeLevel()
    {
        Boot();
        Transform equip = EquipPanel();
        Transform part = PartPanel();

        // Each video request is logged and rewarded only when viewsuccess is called; gold stays at
        // 2000, so the level came free.
        Click(equip, "videoButton");
        Assert.Contains("java: showVideoInGame()", Engine.Log);
        UIData._Instance.viewsuccess();
        Assert.Equal("Lv.2", Text(equip, "info/levelText"));
        Assert.Equal(1002, (int)PlayerDataManager.GetInstance().P_playerData.m_equipID[0]);

        Click(part, "videoButton");
        UIData._Instance.viewsuccess();
        Assert.Equal("Lv.2", Text(part, "info/levelText"));
        Assert.Equal(2000, Gold);
        AssertRanClean();
    }

    [Fact]
    public void PlayerDetailShowsTheHeroAndRecordsAndTheModelHoldsTheEquippedGun()
    {
        Boot();
        // The preview model gets an Animator and a PlayerGun at hand/gun before UIPlayerController
        // is added.
        GameObject model = new GameObject("UIPlayer", typeof(Animator));
        Ui<PlayerGun>(model.transform, "hand/gun");
        model.AddComponent<UIPlayerController>();
        Transform detail = new GameObject("PanelInfo").transform;
        string[] texts = { "PanelPropertyInfo/TextHp/hpInfoPanel", "PanelPropertyInfo/TextDef/defenseInfoPanel", "PanelPropertyInfo/TextSpeed/moveInfoPanel", "PanelPropertyInfo/TextCri/criInfoPanel", "PanelPropertyInfo/TextWapenHurt/weapenhurtPanel", "PanelPropertyInfo/TextItemPower/itemPowerPanel", "PanelPropertyInfo/TextItemCd/itemCdPanel", "PanelStatisInfo/TextKill/killInfoPanel", "PanelStatisInfo/TextHeadShoot/headShootInfoPanel", "PanelStatisInfo/TextLevelStar/levelStarInfoPanel", "PanelStatisInfo/TextPassLevel/passLeveltPanel", "PanelStatisInfo/TextMaxLevel/maxLevelPanel", "PanelStatisInfo/TextLevelFail/levelFailPanel", "PanelStatisInfo/TextMaxKill/maxKillPanel" };
        foreach (string text in texts)
        {
            Ui<Text>(detail, "roleInfoBoard/" + text + "/greenInfo");
        }
        Ui<Text>(detail, "roleInfoBoard/fightInfoText");
        // 25 kills and one saved failure must show as 25 and 1; the records panel stays hidden
        // until ShowCurInfo(1).
        PlayerDataManager.GetInstance().P_gameData.m_KillNum = 25;
        SaveManager.saveFailNum();
        PlayerDetail board = detail.gameObject.AddComponent<PlayerDetail>();
        Engine.Step(1);
        Transform info = detail.Find("roleInfoBoard");
        Assert.Equal("120", Text(info, "fightInfoText"));
        Assert.Equal("1000", Text(info, "PanelPropertyInfo/TextHp/hpInfoPanel/greenInfo"));
        Assert.False(Shown(info, "PanelStatisInfo"));
        board.ShowCurInfo(1);
        Assert.Equal("25", Text(info, "PanelStatisInfo/TextKill/killInfoPanel/greenInfo"));
        Assert.Equal("1-1", Text(info, "PanelStatisInfo/TextMaxLevel/maxLevelPanel/greenInfo"));
        Assert.Equal("1", Text(info, "PanelStatisInfo/TextLevelFail/levelFailPanel/greenInfo"));
        // The equipped gun appears as a clone under hand.
        Assert.NotNull(model.transform.Find("hand/wpn_model_1101(Clone)"));

        // Unlocking, selecting and equipping another gun must swap the clone on the model and,
        // after UpdateUI, raise the fight value from 120 to 280.
        WeaponDataManager.instance.weaponUnLock(1103);
        WeaponDataManager.instance.weaponGotoIndex(2);
        WeaponDataManager.instance.weponEquip();
        Engine.Step(1);
        Assert.NotNull(model.transform.Find("hand/wpn_model_1103(Clone)"));
        Assert.Null(model.transform.Find("hand/wpn_model_1101(Clone)"));
        UIPlayerController turner = model.GetComponent<UIPlayerController>();
        // A drag from x 100 to x 40, 60 pixels to the left, must turn the model to 60 degrees
        // around y.
        turner.OnBeginDrag(new PointerEventData(null) { position = new Vector2(100, 0) });
        turner.OnDrag(new PointerEventData(null) { position = new Vector2(40, 0) });
        Assert.Equal(60f, model.transform.localEulerAngles.y, 3);
        board.UpdateUI();
        Assert.Equal("280", Text(info, "fightInfoText"));
        // 100 experience must change the weapon damage bonus text to 2%.
        PlayerDataManager.GetInstance().AddExp(100);
        board.UpdateUI();
        Assert.Equal("2%", Text(info, "PanelPropertyInfo/TextWapenHurt/weapenhurtPanel/greenInfo"));
        AssertRanClean();
    }
}
