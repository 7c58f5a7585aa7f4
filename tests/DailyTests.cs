/*
 * Drives the game's daily and online features end to end through its real components: each test
 * builds the screens it needs by hand, presses their buttons and then checks currencies, items and
 * saved PlayerPrefs. The constructor starts local servers that are reached through a GAME_HOSTS
 * redirect and resets the shared statics, and Dispose undoes both and fails the test if any logged
 * line starts with "Exception". Every test first builds the title scene and steps two frames
 * before it opens any screen. Daily holds the shared helpers: Build turns path-and-component lines
 * into an object tree, Under prefixes such lines, the Open methods assemble particular canvases,
 * and StepUntil advances frames with real pauses until an asynchronous server answer has landed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The daily and online jobs (energy, sign-in, missions, online time, activities, cd-key, endless
// rank), each test against its own server stand-in (stubs/Servers) on a free loopback port.
public class DailyTests : GameTest, IDisposable
{
    /// <summary>
    /// Servers for this test instance only; tests set its ClockShift to move the server's clock
    /// away from the device's, and Dispose stops it.
    /// </summary>
    private readonly GameServers m_servers;

    /// <summary>
    /// Runs after GameTest's constructor, as C# always runs the base constructor first, so
    /// PlayerPrefs, the engine and the core singletons are already reset when the daily state is
    /// set up here.
    /// </summary>
    public DailyTests()
    {
        // StartServers sets GAME_HOSTS before anything in the scene exists, then returns the
        // running servers.
        m_servers = Daily.StartServers();
        FreshDailyStatics();
        // The two mission singletons get new instances rather than null, so mission progress from
        // an earlier test is not carried over.
        SetStatic(typeof(MissionDataManager), "m_instance", new MissionDataManager());
        SetStatic(typeof(MissionManager), "m_instance", new MissionManager());
        // MenuScene's UIData (the phone's side), its net-time object and its event system.
        new GameObject("UIData").AddComponent<UIData>();
        new GameObject("NetTime").AddComponent<GetNetTime>();
        // EventSystem.current comes from this object; SelectActivity and the pointer click in the
        // cumulative sign-in test both need it.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// xUnit calls this after each test. The log check comes last so that, if it fails, the servers
    /// are already stopped and the statics already reset for the next test.
    /// </summary>
    public void Dispose()
    {
        m_servers.Stop();
        // Clears the redirect so a later test class that starts no servers does not inherit this
        // port.
        Environment.SetEnvironmentVariable("GAME_HOSTS", null);
        FreshDailyStatics();
        // Any exception the game logged during the test fails it here, even one the game caught
        // and carried on from.
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Activities, VIP and the day's first login start anew (and are left so for other tests).
    private static void FreshDailyStatics()
    {
        SetStatic(typeof(UDActMgr), "m_instance", null);
        SetStatic(typeof(VipManage), "m_vipManager", null);
        GlobalData.m_isAttenderShow = false;
        // The activity test expects an open activity to raise this ratio to 2, so both ratios go
        // back to 1 to keep that from leaking into later tests.
        GlobalData.m_dropRatio = 1;
        GlobalData.m_expRatio = 1;
    }

    /// <summary>
    /// Read live on every access, so a value saved at the start of a test and this property read
    /// later give the change that a claim made.
    /// </summary>
    private static int Diamonds
    {
        get { return PlayerDataManager.GetInstance().Diamonds; }
    }

    private static int Gold
    {
        get { return PlayerDataManager.GetInstance().GoldMoney; }
    }

    /// <summary>
    /// Trace from the asserts: 5 saved energy plus an hour offline gives 15, so 10 points an hour;
    /// 360 more seconds of play give 16, so one point every 360 s. A purchase adds 30 (16 to 46)
    /// and leaves 40 diamonds, and the price shown rises from 10 to 20 after it.
    /// </summary>
    [Fact]
    public void EnergyComesBackOfflineByTheServerClockAndOverTimeAndIsBoughtWithDiamonds()
    {
        // A returning player who left an hour ago with 5 energy.
        PlayerPrefs.SetInt("EnergyData_first", 1);
        PlayerPrefs.SetInt("EnergyData_m_curEnergy", 5);
        PlayerPrefs.SetInt("EnergyData_m_buyCount", 1);
        SaveUtilty.SetIntArray("Energy_TaskCondition", new int[3]);
        PlayerPrefs.SetFloat("EnergyData_m_beginTime", 360f);
        // The invariant culture set in GameTest keeps this date string in the same format on every
        // machine.
        PlayerPrefs.SetString("EnergyData_lastConnetTime", DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"));
        BuildTitleScene();
        Engine.Step(2);
        EnergyMgr energy = EnergyMgr.Instance;

        // Regaining focus starts the offline recovery, which waits for the server's time, so the
        // energy changes only after some frames have passed.
        Engine.Broadcast("OnApplicationFocus", true);
        Daily.StepUntil(() => energy.getCurrentEnergy() != 5);
        Assert.Equal(15, energy.getCurrentEnergy());
        Engine.Run(360f);
        Assert.Equal(16, energy.getCurrentEnergy());

        energy.ShowBuyBoard("Energy");
        Assert.Equal("10", GameObject.Find("NeedDiamondText").GetComponent<Text>().text);
        GameObject.Find("BuyButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(46, energy.getCurrentEnergy());
        Assert.Equal(40, Diamonds);
        Engine.Step(1);
        energy.ShowBuyBoard("Energy");
        Assert.Equal("20", GameObject.Find("NeedDiamondText").GetComponent<Text>().text);
    }

    [Fact]
    public void FirstLoginOfTheDayOpensTheCalendarAndSignsInOncePerServerDay()
    {
        BuildTitleScene();
        Engine.Step(2);
        // One purchase is made before the day's first login, so the saved purchase count reflects
        // what that login does to it.
        EnergyMgr.Instance.BuyEnergy();
        // Past the tutorial, the day's first login opens no board for a player without VIP, and resets the energy purchases.
        GuideManager.Instance().SetCurrentID(guide.Instance().num());
        new GameObject("AttendanceManager").AddComponent<AttendanceManager>();
        Engine.Step(1);
        // No VIP pack has been paid yet, so no sign-in board may appear.
        Assert.Null(GameObject.Find("attendanceSystem"));
        Assert.Equal(1, PlayerPrefs.GetInt("EnergyData_m_buyCount"));
        // With VIP, the day's first login opens the board.
        Transform board = Daily.OpenSignIn();
        Assert.Equal(1, PlayerPrefs.GetInt("EnergyData_m_buyCount"));
        Transform left = board.Find("board/leftBoard");
        Assert.Equal(DateTime.Now.Month.ToString(), left.Find("monthTitle/monnthNumText").GetComponent<Text>().text);
        // One cell for each day of the current month, e.g. 31 cells in a 31-day month; the
        // server's clock is unshifted here, so its month is the device's month.
        Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), left.Find("month/scroll").childCount);

        int gold = Gold;
        Button signIn = left.Find("monthBtm/Button").GetComponent<Button>();
        // Pressed twice on purpose: the second press must pay nothing, leaving exactly one 1000
        // gold payment, a count of 1 and a disabled button.
        signIn.onClick.Invoke();
        signIn.onClick.Invoke();
        Assert.Equal(gold + 1000, Gold);
        Assert.Equal("1", left.Find("monthTitle/monthText").GetComponent<Text>().text);
        Assert.True(left.Find("month/scroll/attItem_1/finishPanel").gameObject.activeSelf);
        Assert.False(signIn.interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("attendanceDays"));
    }

    [Fact]
    public void CumulativeSignInAwardOpensByTheTotalDaysAndIsClaimedOnce()
    {
        // Four days already signed in, which is enough to open the first cumulative award.
        PlayerPrefs.SetInt("attendanceDays", 4);
        BuildTitleScene();
        Engine.Step(2);
        Transform right = Daily.OpenSignIn().Find("board/rightBoard");
        AttendanceAdd add = right.Find("scollAdd/allAddAward").GetComponent<AttendanceAdd>();
        Assert.True(right.Find("addGetAward/addGetAwardButton").gameObject.activeSelf);
        // A cell that is not pressed keeps the normal scale.
        Assert.Equal(0.9f, add.transform.Find("addAward_3").localScale.x);

        int gold = Gold, grenades = ItemManager.instance.getItemNumById(GameDefine.IntGRENADE_ID);
        // Claims the first cumulative award: 1000 gold and 2 grenades, with awardStatus_1 saved as
        // 1 so that it is not paid again.
        add.GetAward();
        Assert.Equal(gold + 1000, Gold);
        Assert.Equal(grenades + 2, ItemManager.instance.getItemNumById(GameDefine.IntGRENADE_ID));
        Assert.True(right.Find("addGetAward/addGetAwardFinish").gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("awardStatus_1"));

        // Pressing the third cell shows that award's state, which is not yet reached, so the
        // unfinished marker replaces the claim button.
        add.transform.Find("addAward_3").GetComponent<AttendanceAddAward>().OnPointerClick(new PointerEventData(EventSystem.current));
        Assert.True(right.Find("addGetAward/addGetAwardUnFinish").gameObject.activeSelf);
        Assert.False(right.Find("addGetAward/addGetAwardButton").gameObject.activeSelf);
    }

    [Fact]
    public void MissionIsClaimedAndTheVideoDoublesThatClaimOnly()
    {
        BuildTitleScene();
        Engine.Step(2);
        // Daily progress is fed straight into the save: 3 levels fought and 50 kills, and one more
        // unlocked weapon so that the player owns 2.
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 3);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, 50);
        WeaponDataManager.instance.weaponUnLock(1304);
        GameObject ui = Daily.OpenMissions();
        int gold = Gold, diamonds = Diamonds, grenades = ItemManager.instance.getItemNumById(GameDefine.IntGRENADE_ID);

        MissionModel fighter = Daily.Mission(ui, "Fight 3 levels today");
        Assert.True(fighter.transform.Find("StatePanel/State1").gameObject.activeSelf);
        // A plain claim pays 1000 gold and 1 grenade, and the row switches from State1 to State3.
        // The row is then looked up again by its text rather than through fighter.
        fighter.ClickGetAward();
        Assert.Equal(gold + 1000, Gold);
        Assert.Equal(grenades + 1, ItemManager.instance.getItemNumById(GameDefine.IntGRENADE_ID));
        Assert.True(Daily.Mission(ui, "Fight 3 levels today").transform.Find("StatePanel/State3").gameObject.activeSelf);
        Assert.Equal("x1000", ui.transform.Find("AwardPop/AwardPanel/Award1/Num").GetComponent<Text>().text);

        // ClickGetAward2 starts the video claim, and viewsuccess reports the video as watched. The
        // row shows x1500 and 3000 gold arrive, twice the shown amount, while the earlier 1000
        // stays as it was.
        Daily.Mission(ui, "Kill 50 enemies today").ClickGetAward2();
        UIData._Instance.viewsuccess();
        Assert.Equal(gold + 1000 + 3000, Gold);
        Assert.Equal("x1500", Daily.Mission(ui, "Kill 50 enemies today").transform.Find("AwardPanel/Award1/Num").GetComponent<Text>().text);
        Assert.True(SaveManager.Instance.getMissionAwardDataById(1007));

        // The main line shows each chain's first unclaimed step.
        ui.GetComponent<MissionUIManager>().ClickButton(2);
        Daily.Mission(ui, "Own 2 weapons").ClickGetAward();
        Assert.Equal(diamonds + 20, Diamonds);
        List<string> shown = ui.GetComponentsInChildren<MissionModel>().Select(m => m.transform.Find("Describe").GetComponent<Text>().text).ToList();
        Assert.Contains("Own 4 weapons", shown);
        Assert.DoesNotContain("Own 2 weapons", shown);
    }

    [Fact]
    public void VipAndEnergyMissionsArePaidByTheServerClock()
    {
        BuildTitleScene();
        Engine.Step(2);
        // Marks the player as VIP so the VIP mission can be claimed.
        SaveManager.saveVIPPresent();
        GameObject ui = Daily.OpenMissions();
        int diamonds = Diamonds;
        Daily.Mission(ui, "VIP players collect diamonds every day").ClickGetAward();
        // The payment waits for the server's answer, so the diamonds change only some frames
        // later.
        Daily.StepUntil(() => Diamonds != diamonds);
        Assert.Equal(diamonds + 50, Diamonds);
        // The device clock turns to a new day (the daily flags clear); the server's day is the same.
        MissionManager.Instance.ClearDailyAwardData();
        Daily.Mission(ui, "VIP players collect diamonds every day").ClickGetAward();
        // Three frames give a server refusal time to arrive; the diamonds must stay at the first
        // payment because the server's day has not changed.
        Engine.Step(3);
        Assert.Equal(diamonds + 50, Diamonds);

        // The device says it is lunch time; the server's clock decides.
        EnergyMgr.Instance.UseEnergy(30);
        // The shift is the gap between today at 15:00 and now, so the server reports 15:00 today,
        // outside the 12:00 to 14:00 window, and answers with the time dialog instead of energy.
        m_servers.ClockShift = DateTime.Today.AddHours(15) - DateTime.Now;
        Daily.Mission(ui, "Collect energy between 12:00 and 14:00").ClickGetAward();
        Daily.StepUntil(() => Daily.Dialogs().Contains("Please network to synchronize the local time"));
        Assert.Equal(0, EnergyMgr.Instance.getCurrentEnergy());
        m_servers.ClockShift = DateTime.Today.AddHours(13) - DateTime.Now;
        Daily.Mission(ui, "Collect energy between 12:00 and 14:00").ClickGetAward();
        Daily.StepUntil(() => EnergyMgr.Instance.getCurrentEnergy() != 0);
        Assert.Equal(20, EnergyMgr.Instance.getCurrentEnergy());
        // The first entry of m_timeOverArray records the claim as 2 after the window's energy is
        // paid.
        Assert.Equal(2, EnergyMgr.Instance.m_timeOverArray[0]);
    }

    [Fact]
    public void OnlineTimeRewardIsClaimedOnceItsTimeIsPlayed()
    {
        BuildTitleScene();
        Engine.Step(2);
        // 301 s of play reach the first online reward but not the second, which still shows its
        // wait button.
        Engine.Run(301f);
        // Built inactive and activated afterwards, so the panel's components wake only once the
        // whole tree, row template included, exists.
        GameObject panel = Daily.Build("OnlineInfo", false, Daily.Under("ActivityItem", Daily.Under("awardItem", Daily.AwardItem).Concat(new[] {
            "TimeText Text", "Grid HorizontalLayoutGroup", "UnGetButton Button", "WaitButton Button", "GetButton Button", ". ActivityItem" }).ToArray())
            .Concat(new[] { "scrollrect/grid GridLayoutGroup", "CloseBtn Button", ". OnlineUI" }).ToArray());
        panel.SetActive(true);
        Transform first = panel.transform.Find("scrollrect/grid").GetChild(0), second = panel.transform.Find("scrollrect/grid").GetChild(1);
        Assert.Equal("X20", first.Find("Grid").GetChild(0).Find("numText").GetComponent<Text>().text);
        Assert.True(second.Find("WaitButton").gameObject.activeSelf);

        int diamonds = Diamonds;
        first.Find("UnGetButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(diamonds + 20, Diamonds);
        Assert.True(first.Find("GetButton").gameObject.activeSelf);
        Assert.False(first.Find("UnGetButton").gameObject.activeSelf);
        // The first reward's saved state becomes 3 once it has been claimed.
        Assert.Equal(3, PlayerPrefs.GetInt("OnlineStates_0"));
    }

    [Fact]
    public void ActivityTaskCountedSinceTheDaysFirstLoginIsClaimedForItsReward()
    {
        BuildTitleScene();
        Engine.Step(2);
        // A new AttendanceManager triggers the activity load from the server; the list is filled
        // only after its answer arrives.
        new GameObject("AttendanceManager").AddComponent<AttendanceManager>();
        Daily.StepUntil(() => UDActMgr.Instance.m_openActList.Count > 0);
        // An open activity has raised the drop ratio from the 1 that FreshDailyStatics set.
        Assert.Equal(2f, (float)GlobalData.m_dropRatio);
        // Spending 10 energy after the day's first login meets the "Spend 10 energy" task.
        EnergyMgr.Instance.UseEnergy(10);

        Transform center = Daily.OpenActivities();
        Assert.Equal("Week of tasks", center.Find("DesNameText").GetComponent<Text>().text);
        // Child 0 is the inactive row template (the ". -" line in OpenActivities), so the first
        // real row is child 1.
        Transform task = center.Find("Mode4/ScrollRect/Grid").GetChild(1);
        Assert.Equal("Spend 10 energy", task.Find("TitleText").GetComponent<Text>().text);
        int diamonds = Diamonds;
        task.Find("GetButton").GetComponent<Button>().onClick.Invoke();
        Daily.StepUntil(() => Diamonds != diamonds);
        Assert.Equal(diamonds + 30, Diamonds);
        Assert.True(task.Find("GotButton").gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("3001taskStates0"));
        Assert.Contains("Successfully Received", Daily.Dialogs());
    }

    [Fact]
    public void ChapterAndGunClaimsPayOnlyWhileTheServerClockIsInsideTheActivity()
    {
        BuildTitleScene();
        Engine.Step(2);
        WeaponDataManager.instance.weaponUnLock(1304);
        Transform center = Daily.OpenActivities();
        // 30 kills and chapter 1 are fed into the activity counters so that the chapter task is
        // complete.
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.KillEnemy, 30);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Chapter, 1);
        Daily.SelectActivity(center, "Chapter challenge");
        Button claim = center.Find("Mode1/ScrollRect/Grid").GetChild(1).Find("GetButton").GetComponent<Button>();
        int diamonds = Diamonds, kits = ItemManager.instance.getItemNumById(GameDefine.IntCURE_ID);

        // Ten days ahead puts the server's clock past the activity's end, so the claim gets the
        // expired dialog and pays nothing.
        m_servers.ClockShift = TimeSpan.FromDays(10);
        claim.onClick.Invoke();
        Daily.StepUntil(() => Daily.Dialogs().Contains("Activity Has Expired"));
        Assert.Equal(diamonds, Diamonds);
        m_servers.ClockShift = TimeSpan.Zero;
        claim.onClick.Invoke();
        // With no shift the same button pays 20 diamonds and 2 kits and then hides itself.
        Daily.StepUntil(() => Diamonds != diamonds);
        Assert.Equal(diamonds + 20, Diamonds);
        Assert.Equal(kits + 2, ItemManager.instance.getItemNumById(GameDefine.IntCURE_ID));
        Assert.False(claim.gameObject.activeSelf);

        Daily.SelectActivity(center, "Gunner's gift");
        center.Find("Mode2/GetButton").GetComponent<Button>().onClick.Invoke();
        // Waits until the diamonds move beyond the chapter payment; the gun gift adds 100, giving
        // 120 in total.
        Daily.StepUntil(() => Diamonds != diamonds + 20);
        Assert.Equal(diamonds + 120, Diamonds);
        Assert.True(center.Find("Mode2/GotButton").gameObject.activeSelf);
    }

    [Fact]
    public void CdKeyIsRedeemedOnceForItsReward()
    {
        BuildTitleScene();
        Engine.Step(2);
        // The board's CurUi child holds cdKeyManager and the input; the frame that follows lets
        // the new board start.
        Transform board = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("common/CdKeyBoard"))).transform.Find("CurUi");
        Engine.Step(1);
        Transform panel = board.Find("PanelBg/shopSuccess");
        panel.Find("InputField/Text").GetComponent<Text>().text = "WELCOME2017";
        int diamonds = Diamonds, gold = Gold;
        // The first redemption pays 100 diamonds and 5000 gold once the server has answered.
        board.GetComponent<cdKeyManager>().UseCdKey();
        Daily.StepUntil(() => panel.Find("successText").gameObject.activeSelf);
        Assert.Equal(diamonds + 100, Diamonds);
        Assert.Equal(gold + 5000, Gold);

        // Answered at once, with no frames stepped, from the key saved in CdKeyArray on the
        // device.
        board.GetComponent<cdKeyManager>().UseCdKey();
        Assert.Equal("该兑换码已被兑换", panel.Find("errorText").GetComponent<Text>().text);
        // A new install has no record of it; the server still has.
        PlayerPrefs.DeleteKey("CdKeyArray");
        // With the local record gone the server answers with its own message, which needs frames
        // to arrive, and pays nothing more.
        board.GetComponent<cdKeyManager>().UseCdKey();
        Daily.StepUntil(() => panel.Find("errorText").GetComponent<Text>().text == "该兑换码已被使用");
        Assert.Equal(diamonds + 100, Diamonds);
    }

    [Fact]
    public void EndlessScoreRanksThePlayerAndPaysTheWeeksRankAndStageAwards()
    {
        BuildTitleScene();
        Engine.Step(2);
        // A score of 25000 puts the player first, so the top row carries the self marker.
        RankManager.Instance.SetPlayerScore(25000);
        GameObject canvas = Daily.Build("RankCanvas", false, Daily.RankCanvas);
        canvas.SetActive(true);
        Transform root = canvas.transform.Find("root");
        Transform top = root.Find("notice/grid").GetChild(1);
        Assert.Equal("1", top.Find("rankText").GetComponent<Text>().text);
        Assert.True(top.Find("self").gameObject.activeSelf);

        int gold = Gold;
        // The rank award pop names the weapon; taking it unlocks gun 1306 and hides the row's
        // award button.
        top.Find("awardButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("M134", root.Find("popAward/Weapon/Name").GetComponent<Text>().text);
        root.Find("popAward/getButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1306));
        Assert.False(top.Find("awardButton").gameObject.activeSelf);

        root.Find("powerStageButton").GetComponent<Button>().onClick.Invoke();
        Transform stage = root.Find("powerStage/scrollrect/grid").GetChild(1);
        Assert.Equal("挑战得分到 1000", stage.Find("Describe").GetComponent<Text>().text);
        // Claiming the first stage and closing its pop pays 500 gold, shows completeText and saves
        // 2 as the first entry of PowerStages.
        stage.Find("getAwardButton").GetComponent<Button>().onClick.Invoke();
        root.Find("getPowerAward/closeButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(gold + 500, Gold);
        Assert.True(stage.Find("completeText").gameObject.activeSelf);
        Assert.Equal(2, SaveUtilty.GetIntArray("PowerStages")[0]);
    }
}

// Scene building and waiting for the servers' answers, for the tests above.
public static class Daily
{
    /// <summary>
    /// One award cell: three children, then the AwardItem component on the cell itself through the
    /// ". " line.
    /// </summary>
    public static readonly string[] AwardItem = { "board Image", "iconImage Image", "numText Text", ". AwardItem" };

    /// <summary>
    /// The rank screen's tree, with the row templates rankItem and powerStageItem and three award
    /// cell groups built from AwardItem. RankUI is listed last so it is added after everything it
    /// looks up.
    /// </summary>
    public static readonly string[] RankCanvas = new[] {
        "root/highestScore/scoreText Text", "root/name/nameText Text", "root/name/randomButton Button",
        "root/notice/grid VerticalLayoutGroup", "root/notice/grid/rankItem/rankText Text", "root/notice/grid/rankItem/nameText Text",
        "root/notice/grid/rankItem/scoreText Text", "root/notice/grid/rankItem/awardButton Button", "root/notice/grid/rankItem/self",
        "root/notice/grid/rankItem RankItem", "root/notice/battleButton Button", "root/notice/continueButton Button",
        "root/notice/firstBattleButton Button", "root/popAward/AwardPanel HorizontalLayoutGroup", "root/popAward/closeButton Button",
        "root/popAward/Title Text", "root/popAward/getButton Button", "root/popAward/Weapon/Icon Image", "root/popAward/Weapon/Name Text",
        "root/powerStage/scrollrect/grid GridLayoutGroup", "root/powerStage/closeButton Button", "root/powerStageButton Button",
        "root/powerStage/scrollrect/grid/powerStageItem/Describe Text", "root/powerStage/scrollrect/grid/powerStageItem/grid HorizontalLayoutGroup",
        "root/powerStage/scrollrect/grid/powerStageItem/getAwardButton Button", "root/powerStage/scrollrect/grid/powerStageItem/uncompleteText",
        "root/powerStage/scrollrect/grid/powerStageItem/completeText", "root/getPowerAward/AwardPanel HorizontalLayoutGroup",
        "root/getPowerAward/closeButton Button" }
        .Concat(Under("root/popAward/awardItem", AwardItem)).Concat(Under("root/getPowerAward/awardItem", AwardItem))
        .Concat(Under("root/powerStage/scrollrect/grid/powerStageItem/grid/awardItem", AwardItem))
        .Concat(new[] { "root/powerStage/scrollrect/grid/powerStageItem PowerStageItem", ". RankUI" }).ToArray();

    /// <summary>
    /// Binding port 0 lets the OS choose a free loopback port; the probe is stopped so that
    /// GameServers.Start can bind that same port.
    /// </summary>
    public static GameServers StartServers()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // All three host entries map to the same local port, so one server object answers every
        // host the game calls.
        Environment.SetEnvironmentVariable("GAME_HOSTS", string.Format(
            "time.example:8091=127.0.0.1:{0},203.0.113.10:8080=127.0.0.1:{0},203.0.113.10:9300=127.0.0.1:{0}", port));
        return GameServers.Start(port);
    }

    // Frames with a short real pause between them until the server's answer is in (at most 5 s).
    public static void StepUntil(Func<bool> done)
    {
        // At most 250 rounds of one frame and a 20 ms sleep, about 5 s. done is checked before
        // each round, so no frame is stepped if it is already true, and the final assert fails the
        // test if the answer never came.
        for (int i = 0; i < 250 && !done(); i++)
        {
            Engine.Step(1);
            Thread.Sleep(20);
        }
        Assert.True(done());
    }

    // A root object, then each line's child path (`.` for the root) and the components on it, in
    // the order given (an active root runs each component's Awake as it is added); `-` makes the
    // object inactive, as the scene's row templates are.
    public static GameObject Build(string name, bool active, params string[] lines)
    {
        GameObject root = new GameObject(name);
        root.SetActive(active);
        foreach (string line in lines)
        {
            // parts[0] is the slash path, and any further words are component names or "-".
            string[] parts = line.Split(' ');
            Transform t = root.transform;
            // "." steps are dropped, so ". X" puts component X on the root itself.
            foreach (string step in parts[0].Split('/').Where(s => s != "."))
            {
                // An existing child is reused, so several lines naming the same path add to one
                // object and the lines' order sets the children's order.
                Transform child = t.Find(step);
                if (child == null)
                {
                    child = new GameObject(step).transform;
                    // SetParent with false keeps the new child's local position instead of its
                    // world position.
                    child.SetParent(t, false);
                }
                t = child;
            }
            foreach (string type in parts.Skip(1))
            {
                // "-" deactivates the object at that point; components listed after it on the same
                // line are still added.
                if (type == "-")
                {
                    t.gameObject.SetActive(false);
                    continue;
                }
                // A name is looked up first in the game's assembly, then as UnityEngine.UI, then
                // as UnityEngine, so "Text" resolves to UnityEngine.UI.Text and "AudioSource" to
                // UnityEngine.AudioSource.
                t.gameObject.AddComponent(typeof(TitleMain).Assembly.GetType(type) ?? typeof(Text).Assembly.GetType("UnityEngine.UI." + type)
                    ?? typeof(GameObject).Assembly.GetType("UnityEngine." + type));
            }
        }
        return root;
    }

    public static IEnumerable<string> Under(string path, params string[] lines)
    {
        // Example: Under("awardItem", "numText Text", ". AwardItem") gives "awardItem/numText
        // Text" and "awardItem AwardItem".
        return lines.Select(l => l.StartsWith(". ") ? path + l.Substring(1) : path + "/" + l);
    }

    public static List<string> Dialogs()
    {
        // FindObjectsOfType skips inactive objects, so only dialogs currently shown are collected.
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.name == "buySuccessText").Select(t => t.text).ToList();
    }

    // The first login of the day opens the sign-in board for a VIP player (the VIP pack paid, the
    // tutorial over: the player stands at its last step) and the board fills its month from the
    // server's time.
    public static Transform OpenSignIn()
    {
        // Pays the VIP pack, so the day's first login opens the board.
        UIData._Instance.buysuccess("viptc");
        GuideManager.Instance().SetCurrentID(guide.Instance().num());
        Transform asset = ((GameObject)Resources.Load("items/attendace/attendanceSystem")).transform;
        // The prefab fields are set on the loaded asset, so copies made from it carry them.
        asset.Find("board/leftBoard/month").GetComponent<AttendanceMonth>().m_itemPrefab = (GameObject)Resources.Load("items/attendace/attendanceItem");
        asset.Find("board/rightBoard/scollAdd/allAddAward").GetComponent<AttendanceAdd>().m_awardPrefab = (GameObject)Resources.Load("items/attendace/addAward");
        new GameObject("AttendanceManager").AddComponent<AttendanceManager>();
        Engine.Step(1);
        Transform board = GameObject.Find("attendanceSystem").transform;
        // The month rows appear only once the server's time has arrived.
        StepUntil(() => board.Find("board/leftBoard/month/scroll").childCount > 0);
        Engine.Step(1);
        return board;
    }

    public static GameObject OpenMissions()
    {
        List<string> lines = new List<string> { "MissionScoll/Scoll1 ScrollRect", "MissionScoll/Scoll1/Content", "MissionScoll/Scoll2 ScrollRect", "MissionScoll/Scoll2/Content" };
        for (int i = 1; i <= 3; i++)
        {
            lines.AddRange(Under("AwardPop/AwardPanel/Award" + i, "Icon Image", "Num Text", "Board Image"));
        }
        for (int i = 1; i <= 2; i++)
        {
            lines.AddRange(Under("BottomBoard/Mission" + i, "SelectImg", "NewMess"));
        }
        lines.Add(". MissionUIManager");
        // Built inactive and given its row prefab before activation, so MissionUIManager wakes
        // with the prefab already set.
        GameObject ui = Build("MissionCanvas", false, lines.ToArray());
        ui.GetComponent<MissionUIManager>().m_missionPrefab = (GameObject)Resources.Load("mainUI/MissionItem");
        ui.SetActive(true);
        Engine.Step(1);
        return ui;
    }

    public static MissionModel Mission(GameObject ui, string describe)
    {
        // First throws if no row shows that text, which fails the test right at the lookup.
        return ui.GetComponentsInChildren<MissionModel>().First(m => m.transform.Find("Describe").GetComponent<Text>().text == describe);
    }

    // The activity canvas as MenuScene holds it (its panels awake before UIActivity hides them),
    // opened on the activities tab; the activities come from the server.
    public static Transform OpenActivities()
    {
        string[] reward1 = { "RewardItem_1/Background Image", "RewardItem_1/Icon Image", "RewardItem_1/Text Text" };
        // The second reward cell repeats the first with "_1" replaced by "_2".
        string[] rewards = reward1.Concat(reward1.Select(l => l.Replace("_1", "_2"))).ToArray();
        string[] task = rewards.Concat(new[] { "TitleText Text", "GetButton Button", "GotButton Button", "UncompleteButton Button", ". UITaskItem" }).ToArray();
        string[] chapter = rewards.Concat(new[] { "TitleText Text", "TaskItem_1/TitleText Text", "TaskItem_1/ContentText Text",
            "TaskItem_2/TitleText Text", "TaskItem_2/ContentText Text", "Weapon/Icon Image", "Weapon/Name Text", "GetButton Button",
            "GotButton Button", ". UIChapterItem" }).ToArray();
        string[] texts = { "TimeText Text", "TipsText Text", "TitleText Text" };
        string[] gun = { "TimeText Text", "DescribeText Text", "TipsText Text", "PicImage Image", "GotoButton Button", "GetButton Button", "GotButton Button" };
        List<string> lines = new List<string>();
        lines.AddRange(Under("Root/ActCenter/ScrollRect/Grid/ActItem", ". -", "NameText Text", "Select", "New", "Hot", "Limit", "Return", "Past", "Red", ". UIActItem"));
        lines.AddRange(Under("Root/ActCenter/Mode1", Under("ScrollRect/Grid/ChapterItem", new[] { ". -" }.Concat(chapter).ToArray()).Concat(new[] { "TimeText Text", ". ActModeOne" }).ToArray()));
        lines.AddRange(Under("Root/ActCenter/Mode2", gun.Concat(new[] { ". ActModeTwo" }).ToArray()));
        lines.AddRange(Under("Root/ActCenter/Mode3", gun.Concat(new[] { ". ActModeThree" }).ToArray()));
        foreach (string mode in new[] { "4 ActModeFour", "6 ActModeSix", "7 ActModeSeven" })
        {
            // mode[0] is the panel's digit and Substring(2) its component, e.g. "4 ActModeFour"
            // gives Mode4 with ActModeFour on it.
            lines.AddRange(Under("Root/ActCenter/Mode" + mode[0], Under("ScrollRect/Grid/TaskItem", new[] { ". -" }.Concat(task).ToArray()).Concat(texts).Concat(new[] { ". " + mode.Substring(2) }).ToArray()));
        }
        lines.AddRange(Under("Root/ActCenter/Mode5", texts.Concat(new[] { "DescribeText Text", ". ActModeFive" }).ToArray()));
        lines.AddRange(new[] { "Root/ActCenter/DesNameText Text", "Root/ActCenter UIActView", "Root/Group/GiftToggle Toggle", "Root/Group/ActToggle Toggle",
            "Root/Group/NoticeToggle Toggle", "Root/GiftCenter", "Root/NoticeCenter", "Root/CloseButton Button", ". UIActivity" });
        // Built active, so each panel wakes as its component is added, before UIActivity is added
        // last.
        Transform root = Build("ActivityCanvas", true, lines.ToArray()).transform;
        // Turning on the activities toggle opens the activities tab; the wait that follows lasts
        // until the server's activities show the center.
        root.Find("Root/Group/ActToggle").GetComponent<Toggle>().isOn = true;
        Transform center = root.Find("Root/ActCenter");
        StepUntil(() => center.gameObject.activeSelf);
        return center;
    }

    // A click on an activity's row: the event system selects it, then its button runs.
    public static void SelectActivity(Transform center, string name)
    {
        // Rows without data, such as the template, are skipped.
        UIActItem row = center.GetComponentsInChildren<UIActItem>().First(r => r.m_data != null && r.m_data.m_name == name);
        EventSystem.current.SetSelectedGameObject(row.gameObject);
        row.GetComponent<Button>().onClick.Invoke();
    }
}
