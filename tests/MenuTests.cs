/*
 * Drives the main menu through the calls its buttons and scene events make, then checks the
 * scene's objects, texts, saved PlayerPrefs and the test engine's log. Menu() boots the title
 * scene and then builds the menu scene on the data it leaves. Back, Levels and EnterItemChoice
 * each move one screen deeper or back, so the tests chain them in menu order. Most tests end by
 * checking that no log line starts with "Exception", so an error thrown inside a handler fails the
 * test even when the other asserts pass.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The main menu's jobs, driven as the menu scene's buttons drive them.
public class MenuTests : GameTest
{
    /// <summary>
    /// Every pointer handler here gets this one event, made with no EventSystem.
    /// </summary>
    private static readonly PointerEventData Tap = new PointerEventData(null);

    // The title scene boots the game's data; then the menu scene's objects.
    private static MainUiControl Menu()
    {
        // Level 0, the simple flag and adventure mode are set before the title boots, so the menu
        // starts from the same global state whatever an earlier test left; the mode is written
        // through SetStatic by its field name.
        GlobalData.levelNum = 0;
        GlobalData.m_isSimple = true;
        SetStatic(typeof(GlobalData), "m_curModeType", EN_MODETYPE.E_Adventure);
        BuildTitleScene();
        // Two steps after each build let the title's boot finish before the menu is built on its
        // data, and let the menu settle before a test reads it.
        Engine.Step(2);
        MainUiControl menu = MenuScene.BuildMain();
        Engine.Step(2);
        return menu;
    }

    // The top bar's back button.
    private static void Back()
    {
        // Only OnPointerDown is sent to the back button; half a second of run time then lets the
        // screen change finish.
        MenuScene.Get<MenuBack>("BackBtn").OnPointerDown(Tap);
        Engine.Run(0.5f);
    }

    private static string TextOf(string path)
    {
        // Throws if no active object has that path or if it has no Text.
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    private static LevelManager Levels()
    {
        // The adventure SceneButton opens the level canvas, and its LevelManager is looked up
        // after half a second of run time.
        MenuScene.Get<Button>("SceneButton").onClick.Invoke();
        Engine.Run(0.5f);
        return MenuScene.Get<LevelManager>("allMap/level");
    }

    // The level's start button, as its onClick shows the item choice.
    private static ItemChooseManager EnterItemChoice()
    {
        // GameObject.Find sees active objects only, so the two boards are found and hidden here,
        // while the inactive itemChoose and itemBattleButton are reached through Transform.Find,
        // which also returns inactive children.
        foreach (string board in new[] { "info", "unlockInfo" })
        {
            GameObject.Find("infoBoard/" + board).SetActive(false);
        }
        Transform info = GameObject.Find("infoBoard").transform;
        info.Find("itemChoose").gameObject.SetActive(true);
        info.Find("itemBattleButton").gameObject.SetActive(true);
        // EnterChooseItem runs only once the boards are in the start button's state; one step then
        // lets allItem appear.
        MenuScene.Get<EnterChoose>("battleStart").EnterChooseItem();
        Engine.Step(1);
        return MenuScene.Get<ItemChooseManager>("allItem");
    }

    private static void BuildScene(string level)
    {
        // Handler for Engine.LevelLoaded: it builds the loading scene or the main menu by the
        // loaded name, and builds nothing for any other name.
        if (level == "loading")
        {
            BuildLoadingScene();
        }
        else if (level == "MenuScene")
        {
            MenuScene.BuildMain();
        }
    }

    [Fact]
    public void MenuButtonOpensItsCanvasAndBackReturnsToTheMain()
    {
        Menu();
        // Each pair is a MainFunc button and the canvas it must open in place of MainCanvas. A
        // full press (down, then up) opens the canvas, and Back must bring MainCanvas back and
        // remove that canvas.
        foreach (string[] screen in new[] { new[] { "Imagefuc6", "RoleCanvas(Clone)" }, new[] { "Imagefuc2", "EquipCanvas" } })
        {
            MainFunc button = MenuScene.Get<MainFunc>(screen[0]);
            button.OnPointerDown(Tap);
            button.OnPointerUp(Tap);
            Engine.Run(0.5f);
            Assert.NotNull(GameObject.Find(screen[1]));
            Assert.Null(GameObject.Find("MainCanvas"));

            Back();
            Assert.NotNull(GameObject.Find("MainCanvas"));
            Assert.Null(GameObject.Find(screen[1]));
        }
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void BackOnTheMainOpensSettingsWithHelpAndAbout()
    {
        MainUiControl menu = Menu();
        // Back on the main canvas itself opens the settings panel rather than leaving the menu.
        Back();
        Assert.NotNull(GameObject.Find("SettingPanel"));

        // BackTitle closes settings. ShowPlayerDetail then opens the player info panel in place of
        // the bottom bar, and Back closes it and restores PanelBtm without reopening settings.
        menu.BackTitle();
        menu.ShowPlayerDetail();
        Engine.Run(1f);
        Assert.NotNull(GameObject.Find("PanelInfo"));
        Assert.Null(GameObject.Find("PanelBtm"));
        Back();
        Assert.Null(GameObject.Find("PanelInfo"));
        Assert.NotNull(GameObject.Find("PanelBtm"));
        Assert.Null(GameObject.Find("SettingPanel"));
        menu.GoSetting();

        // GoAbout swaps settings for the about panel and BackSetting closes it. The gold check
        // confirms that the starting 2000 is saved under PlayerInfo_m_GoldMoney.
        menu.GoAbout();
        Assert.Null(GameObject.Find("SettingPanel"));
        Assert.Equal("Version 1.0.0", TextOf("aboutInfo"));
        menu.BackSetting();
        Assert.Null(GameObject.Find("AboutPanel"));
        menu.GoHelp();
        Assert.NotNull(GameObject.Find("HelpPanel"));
        Assert.Equal(2000, PlayerPrefs.GetInt("PlayerInfo_m_GoldMoney"));
        menu.BackSetting();
        menu.BackTitle();
        Assert.Null(GameObject.Find("SettingPanel"));
        Assert.Null(GameObject.Find("HelpPanel"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ThePhonesBackKeyAsksTheJavaSideToExitOncePerPress()
    {
        Menu();
        // The log is cumulative, so after press n exactly n dialog_Exit calls must be present: one
        // per press, with none added by the steps that follow.
        for (int press = 1; press <= 2; press++)
        {
            Input.PressKey("escape");
            Engine.Step(3);
            Assert.Equal(press, Engine.Log.FindAll(l => l == "java: dialog_Exit()").Count);
        }
    }

    [Fact]
    public void TopBarShowsThePlayersMoneyAndQuickBuyOpensThePack()
    {
        Menu();
        // The values of a fresh boot: 30 of 130 vitality, 2000 gold, 50 diamonds and level 1.
        Assert.Equal("30 / 130", TextOf("TextVit"));
        Assert.Equal("2000", TextOf("TextGold"));
        Assert.Equal("50", TextOf("TextDiamond"));
        Assert.Equal("1", TextOf("TextLvl"));
        Assert.StartsWith("5:5", TextOf("timeText"));

        // Adding 25 diamonds must refresh the top bar at once, with no step: 50 + 25 = 75.
        AddObjectManager.Instance.AddObjectByObjectInfo(new GameDefine.ObjectInfo { objectType = GameDefine.EN_ObjectType.ObjectDiamond, objectNum = 25 });
        Assert.Equal("75", TextOf("TextDiamond"));

        // BuyBut(1) opens the gold pack popup and pauses the game with timeScale 0. ShopBuy logs
        // startbuy(2), closes the popup and restores timeScale 1. No paid answer follows, so gold
        // stays at 2000 and SGoodsCount2 stays at 0.
        MenuScene.Get<MainUiTop>("TopCanvas").BuyBut(1);
        Assert.Equal("pre_gold_2", MenuScene.Get<Image>("PresentModel(Clone)/CurUi/PreBoard").sprite.name);
        Assert.Equal(0f, Time.timeScale);
        MenuScene.Get<PresentModel>("PresentModel(Clone)").ShopBuy();
        Engine.Step(3);
        Assert.Contains("java: startbuy(2)", Engine.Log);
        Assert.Null(GameObject.Find("PresentModel(Clone)"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("2000", TextOf("TextGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("SGoodsCount2"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The switches' knob texts, with the settings panel open.
    private static string Switches(MainUiControl menu)
    {
        // Opens settings and steps once so the knobs show their saved state; the three texts are
        // joined, for example "ON" + "ON" + "OFF".
        menu.GoSetting();
        Engine.Step(1);
        return TextOf("musicVol/Text") + TextOf("musicEffect/Text") + TextOf("aimSwitch/Text");
    }

    [Fact]
    public void SoundAndAimSwitchesAreKeptAndTheBattleRunsAtThirtyFrames()
    {
        MainUiControl menu = Menu();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal("ONONOFF", Switches(menu));
        AudioSource music = MenuScene.Get<AudioSource>("Music");
        Assert.True(music.isPlaying);
        foreach (string name in new[] { "musicVol", "musicEffect", "aimSwitch" })
        {
            // One click flips each switch. Music then stops and both close flags turn on.
            MenuScene.Get<SwitchManager>(name).OnPointerClick(Tap);
        }
        Engine.Step(1);
        Assert.Equal("OFFOFFON", TextOf("musicVol/Text") + TextOf("musicEffect/Text") + TextOf("aimSwitch/Text"));
        Assert.True(GlobalData.isCloseMusic && GlobalData.isCloseEffect);
        Assert.False(music.isPlaying);
        Assert.True(AudioMusicManager.IsEffectClose);

        // Engine.Reset and fresh singletons drop the scene and the in-memory state, so the rebuilt
        // menu's OFFOFFON can only come from saved settings. Adding a GameSetting object then sets
        // the target to 30 frames.
        Engine.Reset();
        FreshSingletons();
        Assert.Equal("OFFOFFON", Switches(Menu()));
        Assert.True(AudioMusicManager.IsEffectClose);
        new GameObject("GameSetting").AddComponent<GameSetting>();
        Engine.Step(1);
        Assert.Equal(30, Application.targetFrameRate);
    }

    [Fact]
    public void AdventureOpensTheLevelsAndEndlessUnlocksAtLevelTen()
    {
        Menu();
        // The mask over InfiniteButton shows that endless mode is locked on a fresh save.
        Assert.NotNull(GameObject.Find("InfiniteButton/mask"));
        MenuScene.Get<Button>("SceneButton").onClick.Invoke();
        Engine.Run(0.5f);
        Assert.Equal(EN_MODETYPE.E_Adventure, GlobalData.CurModeType);
        Assert.NotNull(GameObject.Find("LevelCanvas"));
        Assert.Null(GameObject.Find("MainCanvas"));

        // Levels 1 to 9 are saved as cleared (status 2) and level 10 as reached (status 1). After
        // Back rebuilds the main screen, the mask is gone and InfiniteButton opens RankCanvas.
        for (int i = 1; i < 10; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
        }
        SaveManager.Instance.saveLevelStatus(10, 1);
        Back();
        Assert.Null(GameObject.Find("InfiniteButton/mask"));
        MenuScene.Get<Button>("InfiniteButton").onClick.Invoke();
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("RankCanvas"));
        Assert.Null(GameObject.Find("MainCanvas"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void LevelMapShowsReachedLevelsTheirInfoAndTheLockedHardChapter()
    {
        Menu();
        // Levels 1 and 2 are cleared, level 3 is reached and level 1 has 3 stars. Buttons are
        // interactable up to level_3 only, level 1 shows its third star, level 2 has no stars
        // saved and shows none, and the info board starts on level 3.
        SaveManager.Instance.saveLevelStatus(1, 2);
        SaveManager.Instance.saveLevelStatus(2, 2);
        SaveManager.Instance.saveLevelStatus(3, 1);
        SaveManager.Instance.saveLevelStar(1, 3);
        LevelManager levels = Levels();
        Assert.True(MenuScene.Get<Button>("level_3").interactable);
        Assert.False(MenuScene.Get<Button>("level_4").interactable);
        Assert.NotNull(GameObject.Find("level_1/starUnderboard_3/star_3"));
        Assert.Null(GameObject.Find("level_2/starUnderboard_1/star_1"));
        Assert.Equal("1-3 Harbour", TextOf("info_text"));
        Assert.Equal("1.Role Level Reached 2 LV", TextOf("condition_1"));

        // Choosing level 1 sets levelNum and the next scene, PlayScene_1, and shows the level's
        // rewards rather than a lock panel.
        levels.ChooseLevel(1);
        Assert.Equal(1, (int)GlobalData.levelNum);
        Assert.Equal("PlayScene_1", GlobalData.m_nextScene);
        Assert.Null(GameObject.Find("levelLockPanel"));
        Assert.Equal("1-1 Harbour", TextOf("info_text"));
        Assert.Equal("120", TextOf("coinNumber"));
        Assert.Equal("60", TextOf("expNumber"));

        // Turning right needs 0.6 seconds of run time to reach chapter 2, and that enables the
        // left button.
        MenuScene.Get<DirectionButtonEvent>("directionButton").rightButtonClick();
        Engine.Run(0.6f);
        Assert.Equal("Chapter 2", TextOf("info_text"));
        Assert.True(MenuScene.Get<Button>("leftButton").interactable);

        // SetDifficulty(false) switches to the hard chapters. With no hard level saved, hard
        // chapter 1 stays locked behind its lock image and tips.
        levels.SetDifficulty(false);
        Assert.False(MenuScene.Get<Button>("level_1").interactable);
        Assert.NotNull(GameObject.Find("lock/lockImage1"));
        Assert.Equal("Hard Chapter 1", TextOf("info_text"));
        Assert.Equal("Clear the chapter before \nto unlock it", TextOf("lock_tips"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void FifteenStarsInAChapterGiveItsDiamondChest()
    {
        Menu();
        // Five levels with 3 stars each give 15 of 15 stars, so chapter 1's diamond flag is 1,
        // ready to claim.
        for (int i = 1; i <= 5; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
            SaveManager.Instance.saveLevelStar(i, 3);
        }
        Levels();
        Assert.Equal("15/15", TextOf("StarAward/StarCount"));
        Assert.Equal(1, SaveManager.Instance.GetChapterDimandFlag(1));

        // Claiming adds 50 diamonds (50 + 50 = 100), moves the flag to 2 and swaps the button to
        // AlReadyReceive; the "eff" effect is gone within 1.2 seconds.
        MenuScene.Get<StarAwardManager>("StarAward").BoxBtnClick();
        Assert.Equal("X50", TextOf("StarAwardPg/Diamond/count"));
        Assert.NotNull(GameObject.Find("BtnStatus/BeReceive"));
        MenuScene.Get<StarAwardPg>("StarAwardPg/StarAwardPg").GetDiamond();
        Assert.Equal(100, (int)PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(2, SaveManager.Instance.GetChapterDimandFlag(1));
        Assert.Null(GameObject.Find("BtnStatus/BeReceive"));
        Assert.NotNull(GameObject.Find("BtnStatus/AlReadyReceive"));
        Assert.Equal("sprite1", MenuScene.Get<Image>("StarAward/AwardImage").sprite.name);
        Engine.Run(1.2f);
        Assert.Null(GameObject.Find("eff"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ItemsAndABuffAreBoughtWithDiamondsBeforeTheBattle()
    {
        // With this guide state saved, the boards are buyable; without it (see the tutorial test),
        // every board keeps its greyShader.
        SaveManager.Instance.saveGuide(1, 4);
        Menu();
        Levels().ChooseLevel(1);
        ItemChooseManager shop = EnterItemChoice();
        Assert.Null(GameObject.Find("allItem/itemChooseBoard_1/greyShader"));
        Assert.Equal("RPG", TextOf("itemChooseBoard_1/name"));
        Assert.Equal("30", TextOf("itemChooseBoard_1/buy/Text"));
        int rockets = ItemManager.instance.getItemNumById(GameDefine.IntRPG_ID);

        // The RPG costs 30 diamonds for 3 rockets: 50 − 30 = 20, and the battle slot shows the new
        // count.
        shop.addItemNum(1);
        Assert.Equal(20, (int)PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(rockets + 3, ItemManager.instance.getItemNumById(GameDefine.IntRPG_ID));
        Assert.Equal((rockets + 3).ToString(), TextOf("battleItem_1/itemNumBoard/Text"));

        // The buff costs 10 more (20 − 10 = 10), counts one daily buff use and shows bufferBoard;
        // setPlayerBuffStatus then picks a buff id from 601 to 608.
        shop.buyBuff();
        Engine.Run(1f);
        Assert.Equal(10, (int)PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_useBuff));
        Assert.NotNull(GameObject.Find("itemBattleButton/bufferBoard"));
        shop.setPlayerBuffStatus();
        Assert.InRange(PlayerDataManager.GetInstance().m_battlebuffID, 601, 608);

        // With 10 diamonds, the 30-diamond RPG is refused: nothing changes, and the diamond pack
        // popup (pre_diamond_2) opens instead.
        shop.addItemNum(1);
        Assert.Equal(10, (int)PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(rockets + 3, ItemManager.instance.getItemNumById(GameDefine.IntRPG_ID));
        Assert.Equal("pre_diamond_2", MenuScene.Get<Image>("PresentModel(Clone)/CurUi/PreBoard").sprite.name);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void BackClosesTheItemChoiceBeforeItLeavesTheLevels()
    {
        Menu();
        Levels().ChooseLevel(1);
        EnterItemChoice();
        // The first Back only closes the item choice and restores the info board; the second
        // leaves the level canvas for the main one.
        Back();
        Assert.Null(GameObject.Find("infoBoard/itemChoose"));
        Assert.NotNull(GameObject.Find("infoBoard/info"));
        Assert.NotNull(GameObject.Find("LevelCanvas"));
        Back();
        Assert.Null(GameObject.Find("LevelCanvas"));
        Assert.NotNull(GameObject.Find("MainCanvas"));
    }

    [Fact]
    public void ReturningFromABattleOpensTheLevelMapOrTheFailBoardsChoiceAlone()
    {
        // This flag makes the menu open on the level map. The menu then clears it, so the next
        // build opens normally.
        GlobalData.m_isExitFormBattle = true;
        Menu();
        Assert.NotNull(GameObject.Find("LevelCanvas"));
        Assert.Null(GameObject.Find("PlayerCamera"));
        Assert.False(GlobalData.m_isExitFormBattle);

        // Every screen a return could open; each return must leave exactly one of them.
        string[] screens = { "MainCanvas", "LevelCanvas", "EquipCanvas", "RankCanvas", "ShopCanvas(Clone)", "weaponCanvas(Clone)" };
        // Subscribed only for this loop and removed in finally, so a failed assert can't leave it
        // building scenes on later loads.
        Engine.LevelLoaded += BuildScene;
        try
        {
            foreach (string screen in new[] { "ShopCanvas(Clone)", "weaponCanvas(Clone)", "EquipCanvas" })
            {
                // One exit flag is set per pass. The loading scene gets 20 steps to move on to
                // MenuScene and open the flagged screen.
                GlobalData.m_exitToShop = screen == "ShopCanvas(Clone)";
                GlobalData.m_exitToWeapon = screen == "weaponCanvas(Clone)";
                GlobalData.m_exitToEquip = screen == "EquipCanvas";
                GlobalData.m_nextScene = "MenuScene";
                Application.LoadLevel("loading");
                Engine.Step(20);
                Assert.Equal(new[] { screen }, System.Array.FindAll(screens, s => GameObject.Find(s) != null));
            }
        }
        finally
        {
            Engine.LevelLoaded -= BuildScene;
        }
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ANewPlayersTutorialKeepsThePreBattleBoardsLocked()
    {
        Menu();
        Levels().ChooseLevel(1);
        EnterItemChoice();
        // With no guide state saved, all four item boards stay greyed.
        for (int i = 1; i <= 4; i++)
        {
            Assert.NotNull(GameObject.Find("itemChooseBoard_" + i + "/greyShader"));
        }
    }

    [Fact]
    public void TheLastLevelCountsAsFinishedOnceItIs()
    {
        // Clearing all 80 levels of the first mode unlocks the 80th level but no 81st.
        for (int i = 1; i <= 80; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
        }
        Assert.True(SaveManager.Instance.ModeGroup[0].GetlevelIsUnlock(80));
        Assert.False(SaveManager.Instance.ModeGroup[0].GetlevelIsUnlock(81));
    }
}
