using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The enemies' tree variables, the hits that reach the player and an endless run, for the battle's tests.
public static class Ai
{
    public static object Var(EnemyModel e, string name)
    {
        return e.BehaviorTree.GetVariable(name).GetValue();
    }

    // From now on, each hit of the type that reaches the player: when, how much, from whom.
    public static List<(float Time, float Damage, EnemyModel From)> Hits(DamageInfo.DamageType type)
    {
        List<(float, float, EnemyModel)> hits = new List<(float, float, EnemyModel)>();
        vp_TargetEvent<DamageInfo>.Register(BattleScene.Role.gameObject, EventName.DAMAGE, d =>
        {
            if (d.Type == type)
            {
                hits.Add((Time.time, d.DamageF, d.AttackSource as EnemyModel));
            }
        });
        return hits;
    }

    // An endless run continued from the given round, as the rank screen starts it: the battle scene is built and
    // its objects have woken; Start runs on the next frame.
    // The endless scene also holds three friendly cannons, hidden until a round's cannon_points lists them.
    public static void Endless(int round)
    {
        BattleScene.Boot();
        GlobalData.InfiniteLevelCount = round;
        GlobalData.SetModeType(EN_MODETYPE.E_Infinite);
        Application.LoadLevel(GlobalData.m_nextScene);
        Engine.Step(1);
        BattleScene.Build();
        GameObject root = new GameObject("cannons");
        for (int i = 0; i < 3; i++)
        {
            GameObject go = new GameObject("cannon_" + (i + 1));
            go.SetActive(false);
            go.transform.SetParent(root.transform, false);
            go.transform.position = new Vector3(5f * i - 5f, 0f, 3f);
            GameObject up = new GameObject("up");
            up.transform.SetParent(new GameObject("m010_cannon").transform, false);
            up.transform.parent.SetParent(go.transform, false);
            up.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
            new GameObject("RightHand").AddComponent<RightHand>().transform.SetParent(up.transform, false);
            go.AddComponent<SceneCannon>().m_tag = i + 1;
            go.AddComponent<BehaviorTree>().ExternalBehavior = (ExternalBehaviorTree)Resources.Load("CannonAi");
            go.AddComponent<Cannon>();
        }
    }
}

public class AiTests : GameTest
{
    public AiTests()
    {
        GuideManager.Instance().SetCurrentID(guide.Instance().num());
        GameStatistics.ResetData();
        SetStatic(typeof(PauseGameManager), "m_Instance", null);
    }

    // Level 1's riflemen, on the normal enemy tree, take a point behind their covers, run there, wait their aim
    // time from the enemyAI table, aim at the player's head and fire, and their shots hurt the player.
    [Fact]
    public void RiflemenRunBehindTheirCoversWaitTheirAimTimeAndShootThePlayer()
    {
        BattleScene.Start(1);
        Engine.Run(3f);
        EnemyModel rifleman = UnityEngine.Object.FindObjectsOfType<EnemyModel>().Single(e => e.ID == "enemy1");
        Vector3 point = (Vector3)Ai.Var(rifleman, "m_nextTarget");
        Assert.Equal(BattleScene.Covers[0].z + 16.5f, point.z, 3);
        Assert.InRange(point.x - BattleScene.Covers[0].x, -1.5f, 1.5f);
        for (int i = 0; i < 60 && (float)Ai.Var(rifleman, "m_aiTime") == 0f; i++)
        {
            Engine.Step(1);
        }
        Assert.True(Vector3.Distance(point, rifleman.transform.position) < 0.5f);
        float wait = (float)Ai.Var(rifleman, "m_aiTime") - Time.time;
        Assert.InRange(wait, 0.1f, 3f);

        Engine.Run(wait - 0.1f);
        Assert.Equal(30, (int)Ai.Var(rifleman, "m_currentBulletCount"));
        Engine.Run(0.2f);
        Assert.Equal(29, (int)Ai.Var(rifleman, "m_currentBulletCount"));
        Vector3 head = GameObject.Find("Police").GetComponentInChildren<HitPoint>().transform.position;
        Transform muzzle = rifleman.MuzzleFlashOwer.transform;
        Assert.InRange(Vector3.Angle(muzzle.forward, head - muzzle.position), 0f, 0.1f);
        Engine.Run(10f);
        Assert.True(vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).Hero_CurHP < 1000);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Level 80's Shield King shows its health bar and readies its skills on their cooldowns; its axe, the first
    // ready, is thrown at the warned point and, landing there, takes its damage from the player; its jump lands before
    // the player and the slam takes the jump's damage; its shield, while his escort lives, makes the escort invincible
    // for the skill's time. Below half health it offers no tip: that is level 15's boss alone.
    [Fact]
    public void ShieldKingsAxeAndJumpHurtThePlayerAndHisShieldGuardsHisEscort()
    {
        BattleScene.Start(80);
        Engine.Run(3f);
        foreach (EnemyModel e in BattleScene.Enemies())
        {
            ModeTests.Blast(e, 500);
        }
        // The King comes in the second wave, with an escort, and leaps to its cover under the camera's close-up.
        Engine.Run(4f);
        EnemyModel king = BattleScene.Enemies().Single(e => e.enemy_type == 13);
        EnemyModel escort = BattleScene.Enemies().Single(e => e != king);
        Assert.Equal(EnemyBornManager.Instance.Blindage.Find("blindage_3").position, king.transform.position);
        Assert.Equal("Shield King", GameObject.Find("BossUI").transform.Find("BossBlood/BossName").GetComponent<Text>().text);
        Dictionary<string, float> ready = new Dictionary<string, float>((Dictionary<string, float>)Ai.Var(king, "m_skillCdTime"));
        Assert.Equal(new[] { 12f, 0f, 7f }, new[] { "1301", "1302", "1303" }.Select(id => (float)Math.Round(ready[id] - ready["1302"], 3)));
        PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        int hp = player.Hero_CurHP;
        // The escort's rounds, apart from the King's blows.
        var rounds = Ai.Hits(DamageInfo.DamageType.EnemyBullet);
        Engine.Run(ready["1302"] - Time.time + 0.1f);
        Assert.Equal("1302", (string)Ai.Var(king, "m_curSkillId"));
        Vector3 warned = (Vector3)Ai.Var(king, "m_target");
        Assert.Equal(player.HitPoint.transform.position, warned);

        Transform axe = GameObject.Find("KingShieldAxe001").transform;
        float landing = (float)Ai.Var(king, "m_axeTime");
        Assert.InRange(landing - Time.time, Vector3.Distance(king.transform.position, warned) / 10f - 0.2f, 2.5f);
        Engine.Run(landing - Time.time - 0.1f);
        Assert.True(Vector3.Distance(warned, axe.position) < 1.5f);
        Engine.Run(0.2f);
        Assert.False(axe.gameObject.activeSelf);
        Assert.Equal(hp - 60 - rounds.Sum(r => Mathf.CeilToInt(r.Damage)), (int)player.Hero_CurHP);

        // The jump: the crack warning, 1.5 s, then param_3 (1 s) in the air to param_4 (3) before the player.
        Engine.Run(ready["1303"] - Time.time + 2.6f);
        Assert.InRange(Vector3.Distance(king.transform.position, player.PlayerRoot.transform.position), 2.9f, 3.1f);
        Assert.Equal(hp - 120 - rounds.Sum(r => Mathf.CeilToInt(r.Damage)), (int)player.Hero_CurHP);

        // The shield rises a second after the skill starts and holds for param_3 (8 s): the escort shows it and takes no
        // harm; then a blast kills it.
        for (int i = 0; i < 300 && (string)Ai.Var(king, "m_curSkillId") != "1301"; i++)
        {
            Engine.Step(1);
        }
        Engine.Run(1.1f);
        ModeTests.Blast(escort, 500);
        Assert.True(escort.transform.Find("wudi").gameObject.activeSelf);
        Assert.Equal(100f, escort.Enemy_CurrentHp);
        Engine.Run(7f);
        Assert.False(escort.transform.Find("wudi").gameObject.activeSelf);
        ModeTests.Blast(escort, 500);
        Assert.Equal(0f, escort.Enemy_CurrentHp);
        ModeTests.Blast(king, 1600);
        Engine.Step(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("TipButton"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The Cowboy (level 40) throws its fire bomb (skill 1402, item 411) at the player; where it lands the ground burns
    // for the item's burn time, hurting the player at each of its ticks.
    [Fact]
    public void CowboysFireBombBurnsThePlayerForTheItemsBurnTime()
    {
        BattleScene.Start(40);
        Engine.Run(3f);
        foreach (EnemyModel e in BattleScene.Enemies())
        {
            ModeTests.Blast(e, 500);
        }
        var burns = Ai.Hits(DamageInfo.DamageType.EnemyFireGround);
        for (int i = 0; i < 900 && burns.Count == 0; i++)
        {
            Engine.Step(1);
        }
        EnemyModel cowboy = UnityEngine.Object.FindObjectsOfType<EnemyModel>().Single(e => e.Loaded);
        Assert.Equal("1402", (string)Ai.Var(cowboy, "m_curSkillId"));
        Assert.True(Vector3.Distance(BattleScene.Role.GetComponentInChildren<BodyPoint>().transform.position, UnityEngine.Object.FindObjectOfType<FireBomb>().transform.position) < 0.1f);
        Engine.Run(4f);
        Assert.Equal(3, burns.Count);
        Assert.All(burns.Skip(1).Select((b, i) => b.Time - burns[i].Time), gap => Assert.InRange(gap, 0.9f, 1.1f));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The level played until its enemy of the type has reached its cover and aims, the riflemen before it blown up as
    // they come.
    private static EnemyModel AtCover(int level, int type)
    {
        BattleScene.Start(level);
        for (int i = 0; i < 900; i++)
        {
            Engine.Step(1);
            EnemyModel[] loaded = BattleScene.Enemies();
            foreach (EnemyModel rifleman in loaded.Where(e => e.enemy_type == 1))
            {
                ModeTests.Blast(rifleman, 5000);
            }
            EnemyModel found = loaded.FirstOrDefault(e => e.enemy_type == type && (int)Ai.Var(e, "m_aiState") == 1);
            if (found != null)
            {
                return found;
            }
        }
        throw new Xunit.Sdk.XunitException("no enemy of type " + type + " reached its cover");
    }

    // The sniper aims at the player with its red warning showing, then fires its sniper rifle at the player's head.
    [Fact]
    public void TheSniperAimsWithItsRedWarningThenFires()
    {
        EnemyModel sniper = AtCover(6, 3);
        Assert.True(sniper.GetComponentInChildren<BodyPoint>().transform.Find("ef_direnyujing_hong(Clone)").gameObject.activeSelf);
        Engine.Step(1);
        Engine.Run((float)Ai.Var(sniper, "m_aiTime") - Time.time - 0.05f);
        Assert.Equal(5, (int)Ai.Var(sniper, "m_currentBulletCount"));
        Engine.Run(0.15f);
        Assert.Equal(4, (int)Ai.Var(sniper, "m_currentBulletCount"));
        Vector3 head = GameObject.Find("Police").GetComponentInChildren<HitPoint>().transform.position;
        Transform muzzle = sniper.MuzzleFlashOwer.transform;
        Assert.InRange(Vector3.Angle(muzzle.forward, head - muzzle.position), 0f, 0.1f);
    }

    // The machine gunner walks to its cover at a quarter of its speed, takes its stance and fires from there.
    [Fact]
    public void TheMachineGunnerWalksToItsCoverAndFiresFromItsStance()
    {
        EnemyModel gunner = AtCover(16, 5);
        Assert.Equal(gunner.Enemy_speed / 4f, gunner.NavMeshAgent.speed);
        Assert.True(gunner.Animator.GetCurrentAnimatorStateInfo(0).IsName("stand_jiqiang"));
        Engine.Run(3.1f);
        Assert.True((int)Ai.Var(gunner, "m_currentBulletCount") < 100);
    }

    // The grenadier, at its cover, throws a grenade at the player after its aim time; it lands at the player and
    // its blast takes the enemy grenade's damage off the player's health.
    [Fact]
    public void TheGrenadierThrowsAGrenadeThatHurtsThePlayer()
    {
        int throws = 0;
        vp_GlobalEvent.Register(EventName.GRENDALERT, () => throws++);
        EnemyModel grenadier = AtCover(11, 4);
        PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        int hp = player.Hero_CurHP;
        Engine.Run(3.1f);
        Assert.Equal(1, throws);
        Engine.Run(3.5f);
        Assert.InRange(hp - (int)player.Hero_CurHP, 40, 60);
        Assert.Equal(30, (int)Ai.Var(grenadier, "m_currentBulletCount"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The rocketeer, at its cover with a rocket loaded, warns of its rocket, fires it at the player after its aim time
    // and loads the next one after its gap.
    [Fact]
    public void TheRocketeerWarnsThenFiresARocketThatHurtsThePlayer()
    {
        int warnings = 0;
        vp_GlobalEvent.Register(EventName.RPGALERT, () => warnings++);
        EnemyModel rocketeer = AtCover(21, 6);
        PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        int hp = player.Hero_CurHP;
        Assert.Equal(1, warnings);
        Engine.Run(4f);
        Assert.InRange(hp - (int)player.Hero_CurHP, 60, 80);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The medic, between its bursts, heals the hurt enemies around it (itself too) with its kit.
    [Fact]
    public void TheMedicHealsTheHurtBetweenItsBursts()
    {
        EnemyModel medic = AtCover(2, 2);
        ModeTests.Blast(medic, 60);
        float hurt = medic.Enemy_CurrentHp;
        Engine.Run(15f);
        Assert.True(medic.Enemy_CurrentHp > hurt);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The first endless round puts up the scene's three friendly cannons with item 801; each waits a time drawn
    // between the item's low and upper aim times, then turns to the nearest live enemy in its arc and fires at it.
    [Fact]
    public void FriendlyCannonsWaitTheirAimTimeThenTurnToTheNearestEnemyAndFire()
    {
        Ai.Endless(0);
        Cannon[] cannons = GameObject.Find("cannons").GetComponentsInChildren<Cannon>(true);
        Engine.Step(2);
        Assert.All(cannons, c => Assert.True(c.gameObject.activeSelf));
        float[] waits = cannons.Select(c => (float)c.GetComponent<BehaviorTree>().GetVariable("m_aiTime").GetValue() - Time.time).ToArray();
        Assert.All(waits, w => Assert.InRange(w, 0.9f, 2f));
        Assert.Equal(3, waits.Distinct().Count());

        PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools["MyGame"];
        bool fired = false;
        for (int f = 0; f < 270; f++)
        {
            Engine.Step(1);
            fired |= pool.GetComponentsInChildren<HitScanBullet>(true).Any(b => b.name.StartsWith("PlayerGunBullet") && pool.IsSpawned(b.transform));
        }
        Assert.True(fired);
        EnemyModel[] enemies = BattleScene.Enemies();
        for (int i = 0; i < 3; i += 2)
        {
            Transform turret = cannons[i].transform.Find("m010_cannon/up");
            Vector3 enemy = enemies[i / 2].transform.position;
            Assert.Same(enemies[i / 2].transform, cannons[i].m_scanTarget);
            Assert.InRange(Vector3.Angle(turret.rotation * Vector3.down, enemy - turret.position), 0f, 1f);
        }
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The level-15 boss below half its health pauses the battle on an M4A1 tip; the tip's button resumes it and hands
    // the player the gun.
    [Fact]
    public void BossBelowHalfHealthOffersTheM4A1ThatTheTipsButtonHandsOver()
    {
        BattleScene.Start(15);
        Engine.Run(3f);
        foreach (EnemyModel e in BattleScene.Enemies())
        {
            ModeTests.Blast(e, 500);
        }
        Engine.Run(2f);
        EnemyModel king = BattleScene.Enemies().Single(e => e.enemy_type == 13);
        ModeTests.Blast(king, 1600);
        Engine.Step(1);
        Assert.Equal(0f, Time.timeScale);
        GameObject tip = GameObject.Find("TipButton");
        Assert.Equal("BOSS is too strong, experience M4A1!", tip.transform.Find("systemBoard/boardText").GetComponent<Text>().text);

        tip.GetComponent<Button>().onClick.Invoke();
        Engine.Step(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("TipButton"));
        Assert.Equal(1101040, (int)vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).P_weapondata[0].m_weaponID);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Level 36's zombies walk up to the cover the player is at and stop their attack distance (3) before it; there
    // each strikes him with a hand, a blow each 1.5 s that takes its attack off his health and flashes on his screen.
    // When he runs on to the next cover, they follow and strike him there.
    [Fact]
    public void ZombiesWalkUpToThePlayersCoverAndStrikeHimThereAndFollowHim()
    {
        BattleScene.Start(36);
        var blows = Ai.Hits(DamageInfo.DamageType.EnemyHand);
        for (int i = 0; i < 600 && blows.Count == 0; i++)
        {
            Engine.Step(1);
        }
        EnemyModel zombie = blows[0].From;
        Transform player = GameObject.Find("Player").transform;
        Assert.Equal(18, zombie.enemy_type);
        Assert.Equal(3f, zombie.transform.position.z - player.position.z, 1);
        Assert.Equal(zombie.enemy_atk, blows[0].Damage, 0);
        Assert.Equal(1000 - blows.Sum(b => (int)Math.Ceiling(b.Damage)), (int)vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).Hero_CurHP);
        Assert.True(GameObject.Find("ZombieAttack").GetComponent<Image>().enabled);
        Engine.Run(1.6f);
        Assert.Equal(1.5f, blows.Where(b => b.From == zombie).Skip(1).First().Time - blows[0].Time, 1);

        GameObject.Find("rightDirection").GetComponent<RightDirectionButtonPress>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        Engine.Run(3.5f);
        Assert.Equal(BattleScene.Covers[1].x, player.position.x, 1);
        int before = blows.Count;
        for (int i = 0; i < 600 && blows.Count == before; i++)
        {
            Engine.Step(1);
        }
        Assert.InRange(blows.Last().From.transform.position.x - player.position.x, -1.5f, 1.5f);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Level 38's throwing zombie stops its attack distance (8) before the player's cover and spits its venom at him;
    // it lands on him and burns him for its skill's burn (3) each half second.
    [Fact]
    public void AThrowingZombiesVenomLandsOnThePlayerAndBurnsHim()
    {
        BattleScene.Start(38);
        var burns = Ai.Hits(DamageInfo.DamageType.ZombieExplosion);
        for (int i = 0; i < 600 && burns.Count == 0; i++)
        {
            Engine.Step(1);
        }
        EnemyModel thrower = BattleScene.Enemies().Single(e => e.enemy_type == 23);
        Assert.Equal(8f, thrower.transform.position.z - GameObject.Find("Player").transform.position.z, 1);
        Engine.Run(1.2f);
        Assert.Equal(new[] { 3f, 3f, 3f }, burns.Skip(1).Select(b => b.Damage));
        Assert.All(burns.Skip(2).Select((b, i) => b.Time - burns[i + 1].Time), gap => Assert.InRange(gap, 0.5f, 0.6f));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Level 37's bomb zombie walks up to the player's cover and blows itself up there: the blast (skill 2001) takes 100
    // off the player and burns him 10 each second for 3 s, and the zombie counts as dead. One shot down on its way
    // blows up where it stands, too far to hurt him.
    [Fact]
    public void ABombZombieBlowsUpAtThePlayersCoverOrWhereItIsShotDown()
    {
        BattleScene.Start(37);
        var blasts = Ai.Hits(DamageInfo.DamageType.ZombieExplosion);
        List<EnemyModel> dead = new List<EnemyModel>();
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, dead.Add);
        for (int i = 0; i < 600 && blasts.Count == 0; i++)
        {
            Engine.Step(1);
        }
        Assert.Equal(20, dead.Single().enemy_type);
        Assert.Equal(100f, blasts[0].Damage);
        Assert.DoesNotContain(dead[0], BattleScene.Enemies());
        Engine.Run(3f);
        Assert.Equal(new[] { 10f, 10f, 10f }, blasts.Skip(1).Select(b => b.Damage));

        EnemyModel second = BattleScene.Enemies().Single(e => e.enemy_type == 20);
        Assert.True(second.transform.position.z > 15f);
        ModeTests.Blast(second, 500);
        Engine.Step(2);
        Assert.Same(second, dead.Last());
        Engine.Run(1f);
        Assert.Equal(4, blasts.Count);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // Level 39's zombie boss, once its zombies are dead, shows its health bar, walks up to the player's cover, and when
    // its storm (skill 2201) is ready shows its warning, as long as its range, after its delay, keeps it for its warning
    // time, then rages for its duration and is put away.
    [Fact]
    public void ZombieBossStormWarnsAfterItsDelayThenRagesForItsDuration()
    {
        BattleScene.Start(39);
        StormSkill storm = null;
        for (int i = 0; i < 1200 && storm == null; i++)
        {
            Engine.Step(1);
            foreach (EnemyModel zombie in BattleScene.Enemies().Where(e => e.enemy_type != 22))
            {
                ModeTests.Blast(zombie, 5000);
            }
            storm = UnityEngine.Object.FindObjectOfType<StormSkill>();
        }
        EnemyModel boss = BattleScene.Enemies().Single();
        Assert.Equal("Zombie boss", GameObject.Find("BossUI").transform.Find("BossBlood/BossName").GetComponent<Text>().text);
        Assert.True(Vector3.Distance(boss.transform.position, GameObject.Find("Player").transform.position) < 4f);
        Engine.Run(0.45f);
        Assert.Null(GameObject.Find("ef_King_Axe_Warn(Clone)"));
        Engine.Run(0.1f);
        Assert.Equal(8f, GameObject.Find("ef_King_Axe_Warn(Clone)").transform.localScale.x);
        Engine.Run(1f);
        Assert.Null(GameObject.Find("ef_King_Axe_Warn(Clone)"));
        Transform rage = boss.HitPoint.transform.GetChild(0);
        Assert.True(rage.gameObject.activeSelf);
        Engine.Run(1.9f);
        Assert.True(storm.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(storm.gameObject.activeSelf);
        Assert.False(rage.gameObject.activeSelf);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The medic drone of level 28's second wave flies to the point before its cover and there its kit heals the hurt
    // enemies around it.
    [Fact]
    public void MedicDroneFliesToItsCoverAndHealsTheHurt()
    {
        BattleScene.Start(28);
        Engine.Run(3f);
        ModeTests.Blast(BattleScene.Enemies().Single(e => e.ID == "enemy2"), 5000);
        EnemyModel hurt = BattleScene.Enemies().Single(e => e.ID == "enemy1");
        ModeTests.Blast(hurt, 60);
        Engine.Run(2f);
        EnemyModel drone = BattleScene.Enemies().Single(e => e.enemy_type == 16);
        Vector3 point = EnemyBornManager.Instance.Blindage.Find("blindage_3").position + new Vector3(0f, 0f, 1.5f);
        for (int i = 0; i < 300 && Vector3.Distance(point, drone.transform.position) > 0.5f; i++)
        {
            Engine.Step(1);
        }
        Assert.Equal(40f, hurt.Enemy_CurrentHp);
        for (int i = 0; i < 180 && hurt.Enemy_CurrentHp == 40f; i++)
        {
            Engine.Step(1);
        }
        Assert.True(hurt.Enemy_CurrentHp > 40f);
    }

    // Enemies sent to one cover (level 2's first rifleman and the second wave's) take points behind it that no other
    // enemy has taken: a taken point stands in the trees' global m_allNextTarget until its enemy dies.
    [Fact]
    public void EnemiesSentToOneCoverTakeDifferentPointsBehindIt()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        ModeTests.Blast(BattleScene.Enemies().Single(e => e.ID == "enemy2"), 5000);
        Engine.Run(2f);
        EnemyModel[] two = BattleScene.Enemies().Where(e => e.attack_pos[0] == "1").ToArray();
        Assert.Equal(new[] { "enemy1", "enemy4" }, two.Select(e => e.ID));
        Assert.NotEqual(two[0].NextTarget, two[1].NextTarget);
        Assert.All(two, e => Assert.Equal(BattleScene.Covers[0].z + 16.5f, e.NextTarget.z, 3));
        List<Vector3> taken = ((SharedVec3List)GlobalVariables.Instance.GetVariable("m_allNextTarget")).Value;
        Assert.All(two, e => Assert.Contains(e.NextTarget, taken));
        ModeTests.Blast(two[0], 5000);
        Assert.DoesNotContain(two[0].NextTarget, taken);
        Assert.Contains(two[1].NextTarget, taken);
    }
}
