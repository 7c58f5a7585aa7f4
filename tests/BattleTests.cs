using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Act = GameDefine.ActionEvent;

// The battle jobs, driven as the battle scene's buttons, animation events and engine drive them
// (tests/BattleScene.cs builds the scene's objects).
public class BattleTests : GameTest
{
    private readonly ITestOutputHelper m_out;

    public BattleTests(ITestOutputHelper output)
    {
        m_out = output;
    }

    private void Dump()
    {
        foreach (string l in Engine.Log.Where(x => !x.StartsWith("Exception")).Distinct()) m_out.WriteLine(l);
        foreach (string l in Engine.Log.Where(x => x.StartsWith("Exception")).Select(x => string.Join(" | ", x.Split('\n').Take(3))).Distinct()) m_out.WriteLine(l);
    }

    private static Animator RoleAnimator
    {
        get { return BattleScene.Role.GetComponent<Animator>(); }
    }

    private static EnemyModel[] Enemies()
    {
        return UnityEngine.Object.FindObjectsOfType<EnemyModel>().Where(e => e.Loaded).OrderBy(e => e.ID).ToArray();
    }

    private static T Ui<T>(string path) where T : Component
    {
        return GameObject.Find("sceneUI").transform.Find("Canvas/joyStickControl/" + path).GetComponent<T>();
    }

    private static void Act(Act e)
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, e, 11);
        Engine.Step(1);
    }

    // An explosion's hit on the enemy's body, as BattleUtil.AttackMulti sends it.
    private static void Blast(EnemyModel e, float damage)
    {
        DamageInfo d = new DamageInfo(e, DamageInfo.DamageType.PlayerExplosion, e.transform, damage);
        d.Hit = new Hit { hit = e.GetComponentInChildren<BodyPoint>().GetComponent<Collider>() };
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, d);
    }

    [Fact]
    public void LevelStartSpendsEnergyAndLoadsTheBattleWhereThePlayerRunsToTheFirstCover()
    {
        Action<string> scenes = level =>
        {
            if (level == "loading") BuildLoadingScene();
            if (level == "PlayScene_1") BattleScene.Build();
        };
        Engine.LevelLoaded += scenes;
        try
        {
            BuildTitleScene();
            new GameObject("UIData").AddComponent<UIData>();
            Engine.Step(2);
            GlobalData.levelNum = 1;
            GameObject start = new GameObject("battleStart");
            Child<Text>(Child<RectTransform>(start.transform, "Energy").transform, "Text");
            start.AddComponent<StartBattle>().StartLoading();
            Assert.Equal("-6", start.GetComponentInChildren<Text>().text);
            Assert.Equal(24, EnergyMgr.Instance.getCurrentEnergy());
            Engine.Run(2f);
            Assert.Equal("PlayScene_1", Application.loadedLevelName);
            Engine.Run(3f);
            Assert.Equal(BattleScene.Covers[0].x, GameObject.Find("Player").transform.position.x, 1);
            Assert.Equal(2, Enemies().Length);
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
        }
        finally
        {
            Engine.LevelLoaded -= scenes;
        }
    }

    [Fact]
    public void WavesSpawnAtTheirPointsAfterTheirDelayAndTheLastKillWins()
    {
        BattleScene.Start(1);
        Assert.Empty(Enemies());
        Engine.Run(3f);
        EnemyModel[] first = Enemies();
        Assert.Equal(new[] { BattleScene.Spawns[0], BattleScene.Spawns[1] }, first.Select(e => e.transform.position));

        Blast(first[0], 500);
        Engine.Step(1);
        Assert.Single(Enemies());
        Blast(first[1], 500);
        Engine.Run(0.3f);
        EnemyModel next = UnityEngine.Object.FindObjectsOfType<EnemyModel>().Single(e => e.ID == "enemy3");
        Assert.Equal(BattleScene.Spawns[2], next.transform.position);
        Assert.False(next.Loaded);
        Engine.Run(0.3f);
        Assert.True(next.Loaded);

        bool won = false;
        vp_GlobalEvent.Register(EventName.GAMESUCESS, () => won = true);
        Blast(next, 500);
        Engine.Step(1);
        Assert.True(won);
        Dump();
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ACivilianRowSpawnsItsCivilianBesideTheEnemy()
    {
        BattleScene.Start(10);
        Engine.Run(3f);
        EnemyModel[] out_ = Enemies();
        Assert.Equal(new[] { "enemy1", "enemy2", "people1" }, out_.Select(e => e.ID));
        Assert.Equal(8, out_[2].enemy_type);
        Assert.Equal(BattleScene.Spawns[3], out_[2].transform.position);
    }
}
