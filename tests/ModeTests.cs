using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Game modes and endless mode, in the battle scene (tests/BattleScene.cs); the tutorial is over.
public class ModeTests : GameTest, IDisposable
{
    public ModeTests()
    {
        GuideManager.Instance().SetCurrentID(guide.Instance().num());
        GameStatistics.ResetData();
        SetStatic(typeof(PauseGameManager), "m_Instance", null);
    }

    // The endless death leaves for the menu, which reads this flag on its start.
    public void Dispose()
    {
        GlobalData.m_isExitFormBattle = false;
    }

    // A grenade's blast on the enemy's body, as BattleUtil.AttackMulti sends it.
    internal static void Blast(EnemyModel e, float damage)
    {
        DamageInfo d = new DamageInfo(e, DamageInfo.DamageType.PlayerExplosion, e.transform, damage);
        d.Hit = new Hit { hit = e.GetComponentInChildren<BodyPoint>().GetComponent<Collider>() };
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, d);
    }

    private static Text Hud(string path)
    {
        return GameObject.Find("sceneUI").GetComponentsInChildren<Text>(true).First(t => (t.transform.parent.name + "/" + t.name).Replace("(Clone)", "") == path);
    }

    // An endless run continued from round 10 starts with its score, scores each kill, starts the next round
    // when one is cleared, and when it ends in death pays the coins of the rounds played. Its rounds use none of
    // the scene's cannons; the player runs to his first cover.
    [Fact]
    public void EndlessRunStartsWithItsScoreScoresKillsAndPaysItsRounds()
    {
        Ai.Endless(10);
        Engine.Step(2);
        Assert.Equal("1000", Hud("ScoreDes/Score").text);
        Assert.Equal(1000f, (float)EndlessCalculation.Instance.TotalScore);

        Engine.Run(4f);
        Assert.Equal(BattleScene.Covers[0].x, GameObject.Find("Player").transform.position.x, 1);
        EnemyModel[] round = BattleScene.Enemies();
        Assert.Equal(2, round.Length);
        Blast(round[0], 500);
        Engine.Step(1);
        Assert.Equal(1035f, (float)EndlessCalculation.Instance.TotalScore);
        Blast(round[1], 500);
        Engine.Run(1f);
        Blast(BattleScene.Enemies().Single(), 500);
        Engine.Run(2.5f);
        Assert.Equal("3", Hud("waveDes/waveT").text);
        Assert.Equal(11, SaveManager.Instance.GetMaxInfinite());

        // A blast kills the player; with no revival bought, the countdown shows the endless board and leaves.
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        GameObject police = GameObject.Find("Police");
        DamageInfo d = new DamageInfo(round[0], DamageInfo.DamageType.EnemyExplosion, round[0].transform, 5000);
        d.Hit = new Hit { hit = police.GetComponentInChildren<BodyPoint>().GetComponent<Collider>() };
        vp_TargetEvent<DamageInfo>.Send(police, EventName.DAMAGE, d);
        Engine.Step(2);
        police.SendMessage("AniEventDieEnd");
        Engine.Run(9.5f);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal(gold + 1850, (int)PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(3, (int)PlayerDataManager.GetInstance().P_gameData.m_KillNum);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Bust: the bomber runs through its covers to the last and plants its bomb; when the countdown ends the blast
    // hurts everyone and the level fails with no revival.
    [Fact]
    public void ABombersCountdownEndsInABlastThatFailsTheLevel()
    {
        SetStatic(typeof(CountDownCtrl), "m_instance", null);
        BattleScene.Start(5);
        CountDownView view = null;
        for (int i = 0; i < 150 && view == null; i++)
        {
            Engine.Step(1);
            view = UnityEngine.Object.FindObjectOfType<CountDownView>();
        }
        EnemyModel bomber = BattleScene.Enemies().Single(e => e.ID == "enemy2");
        Assert.True(Vector3.Distance(EnemyBornManager.Instance.Blindage.Find("blindage_2").position, bomber.transform.position) < 0.5f);
        Engine.Step(1);
        Assert.Equal("1", view.transform.Find("Time/NumText").GetComponent<Text>().text);
        Assert.True(UnityEngine.Object.FindObjectOfType<BombModel>().transform.Find("Flash").gameObject.activeSelf);
        PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        int hp = player.Hero_CurHP;

        Engine.Run(1f);
        Assert.InRange(hp - (int)player.Hero_CurHP, 100, 150);
        Assert.Equal(0f, bomber.Enemy_CurrentHp);
        Engine.Run(1.5f);
        Assert.True(PlayerDataManager.GetInstance().m_IsGameOver);
        Assert.NotNull(GameObject.Find("sceneUI").GetComponentInChildren<FailBoardManager>());
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Guard mode: enemies aim at the hostage (root, head or body) and their shots kill it; its death shows the close-up
    // and fails the level.
    [Fact]
    public void InGuardModeEnemiesAimAtTheHostageWhoseDeathFailsTheLevel()
    {
        BattleScene.Start(25);
        Engine.Run(3f);
        EnemyModel hostage = BattleScene.Enemies().Single(e => e.ID == "people1");
        Assert.Same(hostage.HitPoint.transform, GameModeManager.Instance.GetEnemyTarget(1));
        Assert.Same(hostage.transform, GameModeManager.Instance.GetEnemyTarget(3));

        for (int i = 0; i < 900 && hostage.Loaded; i++)
        {
            Engine.Step(1);
        }
        Assert.Equal(0f, hostage.Enemy_CurrentHp);
        Engine.Run(1f);
        Text feature = UnityEngine.Object.FindObjectOfType<FeatureUI>().transform.Find("featureCanvas/featureText").GetComponent<Text>();
        Assert.Equal("Hostages die, game fails", feature.text);
        Assert.True(feature.gameObject.activeSelf);
        Engine.Run(3f);
        Assert.Equal("1", PlayerPrefs.GetString("gameFailNum"));
        Assert.True(PlayerDataManager.GetInstance().m_IsGameOver);
        Assert.NotNull(GameObject.Find("sceneUI").GetComponentInChildren<FailBoardManager>());
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Dark-kill mode: the battle goes on after the first target's death; the last target's death wins.
    [Fact]
    public void InDarkKillModeOnlyTheLastTargetsDeathEndsTheBattle()
    {
        BattleScene.Start(20);
        Engine.Run(3f);
        bool won = false;
        vp_GlobalEvent.Register(EventName.GAMESUCESS, () => won = true);
        Blast(BattleScene.Enemies().Single(e => e.ID == "enemy1"), 500);
        Engine.Run(1f);
        EnemyModel rifleman = BattleScene.Enemies().Single(e => e.ID == "enemy2");
        Assert.False(won);
        Assert.True(GameObject.Find("joyStickControl").activeSelf);

        Blast(BattleScene.Enemies().Single(e => e.ID == "enemy3"), 500);
        Engine.Step(1);
        Assert.True(won);
        Assert.False(rifleman.Loaded);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // A runner of the dark-kill level that reaches its last cover has escaped: the level fails.
    [Fact]
    public void InDarkKillModeARunnerReachingItsLastCoverFailsTheLevel()
    {
        BattleScene.Start(20);
        Engine.Run(3f);
        EnemyModel runner = BattleScene.Enemies().Single(e => e.ID == "enemy1");
        Transform last = EnemyBornManager.Instance.Blindage.Find("blindage_3");
        FeatureUI feature = null;
        for (int i = 0; i < 900 && feature == null; i++)
        {
            Engine.Step(1);
            feature = UnityEngine.Object.FindObjectOfType<FeatureUI>();
        }
        Assert.True(Vector3.Distance(last.position, runner.transform.position) < 0.5f);
        Engine.Step(1);
        Assert.Equal("Assassination target reaches the end, the game fails", feature.transform.Find("featureCanvas/featureText").GetComponent<Text>().text);
        Engine.Run(4f);
        Assert.NotNull(GameObject.Find("sceneUI").GetComponentInChildren<FailBoardManager>());
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Dark-kill level 60: the runners' gunman (the escape-mode enemy) patrols its covers, 1 and 2: at the first it aims
    // at the player for its aim time, then fires for its shot time and its rounds hurt him; then it walks on to the next.
    [Fact]
    public void InDarkKillModeTheGunmanPatrolsItsCoversAndShootsThePlayer()
    {
        BattleScene.Start(60);
        var rounds = Ai.Hits(DamageInfo.DamageType.EnemyBullet);
        for (int i = 0; i < 300 && rounds.Count == 0; i++)
        {
            Engine.Step(1);
        }
        EnemyModel gunman = rounds[0].From;
        Assert.Equal(91, gunman.enemy_type);
        Transform covers = EnemyBornManager.Instance.Blindage;
        Assert.Equal(covers.Find("blindage_1").position, gunman.transform.position);
        Assert.True((int)vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).Hero_CurHP < 1000);
        for (int i = 0; i < 240 && Vector3.Distance(covers.Find("blindage_2").position, gunman.transform.position) > 0.5f; i++)
        {
            Engine.Step(1);
        }
        Assert.True(Vector3.Distance(covers.Find("blindage_2").position, gunman.transform.position) < 0.5f);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Kidnap (level 30): the kidnapper takes the hostage of its row's kidnap_ID, stands behind it and holds it under a
    // countdown of its item_power seconds; when the countdown ends the hostage dies and the level fails.
    [Fact]
    public void AKidnappersCountdownEndKillsTheHostageAndFailsTheLevel()
    {
        SetStatic(typeof(CountDownCtrl), "m_instance", null);
        BattleScene.Start(30);
        CountDownView view = null;
        for (int i = 0; i < 300 && view == null; i++)
        {
            Engine.Step(1);
            view = UnityEngine.Object.FindObjectOfType<CountDownView>();
        }
        EnemyModel kidnapper = BattleScene.Enemies().Single(e => e.ID == "enemy1");
        EnemyModel hostage = BattleScene.Enemies().Single(e => e.ID == "people1");
        Assert.True(Vector3.Distance(hostage.transform.position + hostage.transform.rotation * Vector3.back, kidnapper.transform.position) < 0.5f);
        Assert.Equal(1, (int)Ai.Var(hostage, "m_aiState"));
        Engine.Step(1);
        Assert.Equal("15", view.transform.Find("Time/NumText").GetComponent<Text>().text);

        Engine.Run(15f);
        Assert.False(hostage.Loaded);
        Assert.Equal("Hostages die, game fails", UnityEngine.Object.FindObjectOfType<FeatureUI>().transform.Find("featureCanvas/featureText").GetComponent<Text>().text);
        Engine.Run(4f);
        Assert.True(PlayerDataManager.GetInstance().m_IsGameOver);
        Assert.NotNull(GameObject.Find("sceneUI").GetComponentInChildren<FailBoardManager>());
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Kidnap: the kidnapper's death closes its countdown and frees the hostage, which runs off to its covers and lives
    // out of the enemies' fire while the player is slow; the level goes on and is won when its enemies are dead.
    [Fact]
    public void AKidnappersDeathFreesTheHostage()
    {
        SetStatic(typeof(CountDownCtrl), "m_instance", null);
        BattleScene.Start(30);
        for (int i = 0; i < 300 && UnityEngine.Object.FindObjectOfType<CountDownView>() == null; i++)
        {
            Engine.Step(1);
        }
        EnemyModel hostage = BattleScene.Enemies().Single(e => e.ID == "people1");
        Blast(BattleScene.Enemies().Single(e => e.ID == "enemy1"), 500);
        Engine.Step(2);
        Assert.Null(UnityEngine.Object.FindObjectOfType<CountDownView>());
        Assert.Equal(3, (int)Ai.Var(hostage, "m_aiState"));
        Engine.Run(30f);
        Assert.True(hostage.Loaded);
        Assert.True(Vector3.Distance(EnemyBornManager.Instance.Blindage.Find("blindage_2").position, hostage.transform.position) < 0.5f);
        Assert.False(PlayerDataManager.GetInstance().m_IsGameOver);

        bool won = false;
        vp_GlobalEvent.Register(EventName.GAMESUCESS, () => won = true);
        for (EnemyModel[] live = BattleScene.Enemies().Where(e => e.ID.StartsWith("enemy")).ToArray(); live.Length > 0; live = BattleScene.Enemies().Where(e => e.ID.StartsWith("enemy")).ToArray())
        {
            Array.ForEach(live, e => Blast(e, 5000));
            Engine.Run(2f);
        }
        Assert.True(won);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Save people (level 30): a blast that kills both civilians at once fails the level once, and counts one fail.
    [Fact]
    public void InSaveModeBothCiviliansDyingTogetherFailTheLevelOnce()
    {
        SetStatic(typeof(CountDownCtrl), "m_instance", null);
        BattleScene.Start(30);
        EnemyModel[] people = BattleScene.Enemies().Where(e => e.ID.StartsWith("people")).ToArray();
        for (int i = 0; i < 150 && people.Length < 2; i++)
        {
            Engine.Step(1);
            people = BattleScene.Enemies().Where(e => e.ID.StartsWith("people")).ToArray();
        }
        Array.ForEach(people, e => Blast(e, 500));
        Engine.Run(6f);
        Assert.True(PlayerDataManager.GetInstance().m_IsGameOver);
        Assert.Equal("1", PlayerPrefs.GetString("gameFailNum"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // A battle feeds the activity the menu opened and saved: each kill, each head kill and the cleared level
    // count towards its tasks, saved as they come.
    [Fact]
    public void ABattleFeedsTheOpenActivitysKillHeadshotAndClearedLevelTasks()
    {
        SetStatic(typeof(UDActMgr), "m_instance", null);
        BattleScene.Boot();
        PlayerPrefs.SetInt("ActivityCount", 1);
        PlayerPrefs.SetInt("ActivityCount0", 1001);
        PlayerPrefs.SetInt("ActivityCountMode0", 1);
        PlayerPrefs.SetString("1001activityBeginTime", DateTime.Now.AddDays(-1).ToString());
        PlayerPrefs.SetString("1001activityEndTime", DateTime.Now.AddDays(6).ToString());
        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.SetInt("1001taskStates" + i, 1);
        }
        UDActMgr.Instance.ReadLocal();
        BattleScene.Load(1);
        Engine.Run(3f);
        for (EnemyModel[] live = BattleScene.Enemies(); live.Length > 0; live = BattleScene.Enemies())
        {
            Array.ForEach(live, e => Blast(e, 5000));
            Engine.Run(2f);
        }
        BattleScene.Role.SendMessage("AniEventSucessEnd");
        Engine.Step(2);
        Assert.Equal(new[] { 3, 1, 3, 0 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("1001taskCount" + i)));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }
}
