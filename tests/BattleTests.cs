/*
 * Runs the battle through the objects that BattleScene builds, as one test per feature, from the
 * level start and the waves to damage, items, death, revival, victory, the timer, the cameras and
 * pause. Each test does the same things in the same order: it loads a level with
 * BattleScene.Start, or with Boot, Give and Load when items must already be owned before the
 * battle. It then lets the player reach the first cover with Engine.Run(3f), drives buttons,
 * action events or animation messages through the helpers below, and checks the animator, the UI
 * texts and the saved data. The constructor and Dispose reset the shared static state between
 * tests. Most tests end with NoExceptions, so any exception the log records fails them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Ev = GameDefine.ActionEvent;

// The battle jobs, driven as the battle scene's buttons, animation events and engine drive them
// (tests/BattleScene.cs builds the scene's objects).
// The tutorial is over: the player stands at its last step, with every battle control open.
public class BattleTests : GameTest, IDisposable
{
    public BattleTests()
    {
        // Moves the guide to the step number that guide.Instance().num() returns, so the battle
        // opens with no tutorial prompts in the way of the buttons.
        GuideManager.Instance().SetCurrentID(guide.Instance().num());
        // Clears the per-battle counters so that the crate, head-shot and kill checks start at
        // zero in every test.
        GameStatistics.ResetData();
        // Nulls the cached singletons of the pause, pop-up and camera managers. A fresh scene then
        // creates new ones, and a reference to a destroyed object from an earlier test is never
        // reused.
        SetStatic(typeof(PauseGameManager), "m_Instance", null);
        SetStatic(typeof(PopUiManager), "m_popUiManager", null);
        SetStatic(typeof(CameraManager), "m_instance", null);
    }

    // Leaving a battle sets the flags the menu reads on its start; they don't outlive the test.
    public void Dispose()
    {
        // The four flags are cleared here so that the next test's menu or battle code does not
        // read a leftover exit request.
        GlobalData.m_exitToWeapon = GlobalData.m_exitToShop = GlobalData.m_exitToEquip = false;
        GlobalData.m_isExitFormBattle = false;
    }

    private static void NoExceptions()
    {
        // Any log line that starts with "Exception" fails the test.
        // AScriptErrorInTheBattleIsReportedToBugly does not call this because its error is
        // expected.
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    private static Animator RoleAnimator
    {
        // Looks the role up again on every read, so the getter keeps working after
        // BattleScene.Load rebuilds the scene.
        get { return BattleScene.Role.GetComponent<Animator>(); }
    }

    private static T Ui<T>(string path) where T : Component
    {
        // The path is relative to Canvas/joyStickControl under the sceneUI object. GameObject.Find
        // needs sceneUI to be active, but Transform.Find also reaches inactive children, so
        // lookups still work after victory hides the joystick panel.
        return GameObject.Find("sceneUI").transform.Find("Canvas/joyStickControl/" + path).GetComponent<T>();
    }

    private static void Act(Ev e)
    {
        // The role id 11 matches the m_RoleID that BattleScene gives the Police components. An
        // event sent with any other id would not reach this role.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, e, 11);
        // One frame lets the action's handlers apply the new animator state before the caller
        // reads it.
        Engine.Step(1);
    }

    private static void UpAct(Ev e)
    {
        // Upper-body actions such as reload travel on a separate event, so their results show in
        // the animator's UpState rather than State.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, e, 11);
        Engine.Step(1);
    }

    private static void Tap<T>(string path) where T : Component, IPointerDownHandler, IPointerUpHandler
    {
        T button = Ui<T>(path);
        // The pointer is held for two frames and released for two more, so a tap counts as one
        // short press and the fire or run it starts has a frame to show.
        button.OnPointerDown(new PointerEventData(null));
        Engine.Step(2);
        button.OnPointerUp(new PointerEventData(null));
        Engine.Step(2);
    }

    // Kills the level's enemies wave by wave as the player's explosions would.
    private static void ClearLevel()
    {
        // Three seconds cover the run to the first cover and the first wave's spawn delay. The
        // loop then reads the loaded enemies again after each two-second pause, which picks up
        // each later wave until none remain.
        Engine.Run(3f);
        for (EnemyModel[] live = BattleScene.Enemies(); live.Length > 0; live = BattleScene.Enemies())
        {
            foreach (EnemyModel e in live)
            {
                // 5000 is far above the 100 health the tests see on an enemy, so each blast kills
                // at once.
                ModeTests.Blast(e, 5000);
            }
            Engine.Run(2f);
        }
    }

    // An enemy grenade's blast on the player's body, as Explosion sends it.
    private static void BlastPlayer(float damage)
    {
        // The first loaded enemy is given as the blast's source. This needs at least one enemy on
        // the field, otherwise the index throws.
        EnemyModel enemy = BattleScene.Enemies()[0];
        DamageInfo d = new DamageInfo(enemy, DamageInfo.DamageType.EnemyExplosion, enemy.transform, damage);
        // The hit collider is the player's body box, so this damage goes through the body rather
        // than the head.
        d.Hit = new Hit { hit = BattleScene.Role.GetComponentInChildren<BodyPoint>().GetComponent<Collider>() };
        vp_TargetEvent<DamageInfo>.Send(BattleScene.Role.gameObject, EventName.DAMAGE, d);
    }

    private static ReBornManager Die()
    {
        // 5000 is far beyond the player's 1000 health. The tests expect death to leave State 10
        // and the health text at "0/0".
        BlastPlayer(5000);
        Engine.Step(2);
        Assert.Equal(10, RoleAnimator.GetInteger("State"));
        Assert.Equal("0/0", Ui<Text>("hpProgress/hpProgressText").text);
        // Stands in for the death animation's end event. After it, the tests expect time to stop
        // and the revival board (ReBornManager) to appear.
        BattleScene.Role.SendMessage("AniEventDieEnd");
        Engine.Step(1);
        Assert.Equal(0f, Time.timeScale);
        return UnityEngine.Object.FindObjectOfType<ReBornManager>();
    }

    // Items as the pre-battle shop or a drop adds them.
    private static void Give(int item, int count)
    {
        // Starts from a zeroed ObjectInfo and sets only the type, id and count that
        // AddObjectByObjectInfo reads for an item.
        GameDefine.ObjectInfo info = default(GameDefine.ObjectInfo);
        info.objectType = GameDefine.EN_ObjectType.ObjectItem;
        info.objectId = item;
        info.objectNum = count;
        AddObjectManager.Instance.AddObjectByObjectInfo(info);
    }

    // An enemy's bullet reaching a collider, as BattleUtil.AttackOnePoint sends it to the collider's
    // damage root.
    private static void Shot(EnemyModel enemy, Component part)
    {
        // The damage is passed as 0. The tests that use this helper expect an amount that follows
        // from the enemy's weapon, for example 9 to 17 on the body.
        DamageInfo d = new DamageInfo(enemy, DamageInfo.DamageType.EnemyBullet, enemy.transform, 0f);
        d.Hit = new Hit { hit = part.GetComponent<Collider>() };
        // ColliderCache resolves the object that listens for damage, for example the player's root
        // for its head or body points, or the cover piece itself for a blindage piece.
        vp_TargetEvent<DamageInfo>.Send(ColliderCache.Instance.GetRootDamages(part.gameObject), EventName.DAMAGE, d);
    }

    [Fact]
    public void LevelStartSpendsEnergyAndLoadsTheBattleWhereThePlayerRunsToTheFirstCover()
    {
        // Engine.LevelLoaded fires when Application.LoadLevel finishes, so each scene is built by
        // name: the loading screen first, then the battle scene it leads to.
        Action<string> scenes = level =>
        {
            if (level == "loading") BuildLoadingScene();
            if (level == "PlayScene_1") BattleScene.Build();
        };
        Engine.LevelLoaded += scenes;
        try
        {
            // Builds the title scene and UIData by hand instead of calling BattleScene.Boot. The
            // level is then started through StartBattle, the way the level screen starts it.
            BuildTitleScene();
            new GameObject("UIData").AddComponent<UIData>();
            Engine.Step(2);
            GlobalData.levelNum = 1;
            GameObject start = new GameObject("battleStart");
            Child<Text>(Child<RectTransform>(start.transform, "Energy").transform, "Text");
            start.AddComponent<StartBattle>().StartLoading();
            // The start costs 6 energy. The label shows "-6" and the store falls to 24, so a new
            // player begins with 24 + 6 = 30.
            Assert.Equal("-6", start.GetComponentInChildren<Text>().text);
            Assert.Equal(24, EnergyMgr.Instance.getCurrentEnergy());
            // Two seconds let the loading scene pass to PlayScene_1. Three more bring the player
            // to cover 1 at x -6, where two enemies of the first wave are loaded.
            Engine.Run(2f);
            Assert.Equal("PlayScene_1", Application.loadedLevelName);
            Engine.Run(3f);
            Assert.Equal(BattleScene.Covers[0].x, GameObject.Find("Player").transform.position.x, 1);
            Assert.Equal(2, BattleScene.Enemies().Length);
            NoExceptions();
        }
        finally
        {
            // Unhooks the handler so that later tests' level loads do not build these scenes
            // again.
            Engine.LevelLoaded -= scenes;
        }
    }

    [Fact]
    public void WavesSpawnAtTheirPointsAfterTheirDelayAndTheLastKillWins()
    {
        BattleScene.Start(1);
        // Right after the start no enemy is loaded yet. The loop then waits up to 90 frames for
        // the first two to load.
        Assert.Empty(BattleScene.Enemies());
        EnemyModel[] first = BattleScene.Enemies();
        for (int i = 0; i < 90 && first.Length < 2; i++)
        {
            Engine.Step(1);
            first = BattleScene.Enemies();
        }
        // Enemies() orders by ID, so enemy1 and enemy2 are expected on spawn points 1 and 2, at x
        // -6 and -2.
        Assert.Equal(new[] { BattleScene.Spawns[0], BattleScene.Spawns[1] }, first.Select(e => e.transform.position));

        ModeTests.Blast(first[0], 500);
        Engine.Step(1);
        // One kill leaves one enemy, so the next wave has not started while any of the first wave
        // remains.
        Assert.Single(BattleScene.Enemies());
        ModeTests.Blast(first[1], 500);
        Engine.Run(0.3f);
        // FindObjectsOfType is used instead of Enemies() because enemy3 already stands at spawn
        // point 3 0.3 s after the last kill, before it counts as loaded, which happens by 0.6 s.
        EnemyModel next = UnityEngine.Object.FindObjectsOfType<EnemyModel>().Single(e => e.ID == "enemy3");
        Assert.Equal(BattleScene.Spawns[2], next.transform.position);
        Assert.False(next.Loaded);
        Engine.Run(0.3f);
        Assert.True(next.Loaded);

        bool won = false;
        // The flag records the success event, which the test expects in the same frame as the last
        // kill.
        vp_GlobalEvent.Register(EventName.GAMESUCESS, () => won = true);
        ModeTests.Blast(next, 500);
        Engine.Step(1);
        Assert.True(won);
        NoExceptions();
    }

    // The title scene enabled Bugly's exception handler; a wave that can't spawn (the scene
    // lacks its spawn points) is reported.
    [Fact]
    public void AScriptErrorInTheBattleIsReportedToBugly()
    {
        BattleScene.Start(1);
        // Destroying bornPoint removes every spawn point, so the next wave's spawn fails. The test
        // checks only that the report line reaches the log.
        UnityEngine.Object.Destroy(GameObject.Find("bornPoint"));
        Engine.Run(3f);
        Assert.Contains("[Bugly] report: System.NullReferenceException: Object reference not set to an instance of an object.", Engine.Log);
    }

    [Fact]
    public void ACivilianRowSpawnsItsCivilianBesideTheEnemy()
    {
        // Level 10's wave is expected to bring enemy1, enemy2 and the civilian people1. The
        // civilian has enemy_type 8 and stands on spawn point 4, at x 6.
        BattleScene.Start(10);
        EnemyModel[] spawned = BattleScene.Enemies();
        for (int i = 0; i < 90 && spawned.Length < 3; i++)
        {
            Engine.Step(1);
            spawned = BattleScene.Enemies();
        }
        Assert.Equal(new[] { "enemy1", "enemy2", "people1" }, spawned.Select(e => e.ID));
        Assert.Equal(8, spawned[2].enemy_type);
        Assert.Equal(BattleScene.Spawns[3], spawned[2].transform.position);
    }

    [Fact]
    public void DirectionButtonsRunThePlayerFromCoverToCoverUpToTheLast()
    {
        BattleScene.Start(1);
        Transform camera = Camera.main.transform;
        // The camera's start offset is kept so the end of the test can check that running left
        // brings it back.
        float cameraStart = camera.localPosition.x;
        Engine.Run(3f);
        Transform player = GameObject.Find("Player").transform;
        RightDirectionButtonPress right = Ui<RightDirectionButtonPress>("rightDirection");
        // Two right runs, from cover 1 to 2 and from cover 2 to 3. After 0.5 s each run is in
        // E_Run, and after 3 s more the player is at the next cover's x with State 31.
        for (int i = 1; i < 3; i++)
        {
            right.OnPointerDown(new PointerEventData(null));
            Engine.Run(0.5f);
            Assert.Equal((int)GameDefine.RoleActionType.E_Run, RoleAnimator.GetInteger("State"));
            Engine.Run(3f);
            Assert.Equal(BattleScene.Covers[i].x, player.position.x, 1);
            Assert.Equal(31, RoleAnimator.GetInteger("State"));
        }
        // At the last cover the right button is disabled. A press that still reaches it leaves the
        // player at cover 3.
        Assert.False(right.GetComponent<Button>().enabled);
        right.OnPointerDown(new PointerEventData(null));
        Engine.Run(3f);
        Assert.Equal(BattleScene.Covers[2].x, player.position.x, 1);
        // Running back left, the third-person camera, shifted right for the right runs, comes back
        // to its start beside the player and stays there.
        Ui<LeftDirectionButtonPress>("leftDirection").OnPointerDown(new PointerEventData(null));
        Engine.Run(3f);
        Assert.Equal(BattleScene.Covers[1].x, player.position.x, 1);
        Assert.Equal(cameraStart, camera.localPosition.x, 1);
        NoExceptions();
    }

    [Fact]
    public void ActionRulesMoveTheRoleBetweenCrouchFireReloadAndDeath()
    {
        BattleScene.Start(1);
        Engine.Run(3f);
        Animator animator = RoleAnimator;
        // At cover the role stands in State 32 after the run. Idle gives 0, Fire gives 2, and
        // Crouch brings 32 back.
        Assert.Equal(32, animator.GetInteger("State"));
        Act(Ev.Event_Idle);
        Assert.Equal(0, animator.GetInteger("State"));
        Act(Ev.Event_Fire);
        Assert.Equal(2, animator.GetInteger("State"));
        Act(Ev.Event_Crouch);
        Assert.Equal(32, animator.GetInteger("State"));

        UpAct(Ev.Event_Reload);
        Assert.Equal(41, animator.GetInteger("UpState"));
        // After 2.5 s the reload is over and UpState has moved from 41 to -10.
        Engine.Run(2.5f);
        Assert.Equal(-10, animator.GetInteger("UpState"));

        Act(Ev.Event_Dead);
        Assert.Equal(10, animator.GetInteger("State"));
        Assert.Equal(-11, animator.GetInteger("UpState"));
        // After death, a reload or a fire leaves both State and UpState where Event_Dead put them.
        // A dead role ignores further actions.
        UpAct(Ev.Event_Reload);
        Act(Ev.Event_Fire);
        Assert.Equal(10, animator.GetInteger("State"));
        Assert.Equal(-11, animator.GetInteger("UpState"));
        NoExceptions();
    }

    [Fact]
    public void FireButtonSpendsTheMagazineThenReloadsItAfterTheReloadTime()
    {
        // Boots first so that the weapon change writes the player data that Load then reads.
        BattleScene.Boot();
        // The AK47, at level 1, in the rifle slot.
        PlayerDataManager.GetInstance().ChangeWeaponInPackage(0, 1102001);
        BattleScene.Load(2);
        Engine.Run(3f);
        AddBulletButtonPress clip = Ui<AddBulletButtonPress>("addBulletButton");
        Text shown = Ui<Text>("wp_change/reloadbulletNum");
        Assert.Equal("30/30", shown.text);
        Tap<FireButtonPress>("fireButton");
        // The short tap at this point is expected to leave the magazine at 30 and State at 0. Only
        // the held press below spends rounds.
        Assert.Equal(30, (int)clip.getCurrentBullet());
        Assert.Equal(0, RoleAnimator.GetInteger("State"));
        // Held, the AK47 fires a round at once, then at its table's rate, 10 rounds a second.
        Ui<FireButtonPress>("fireButton").OnPointerDown(new PointerEventData(null));
        Engine.Run(1f);
        Ui<FireButtonPress>("fireButton").OnPointerUp(new PointerEventData(null));
        // One second held: one round at once, then 10 a second, is 1 + 10 = 11 rounds, so 30 - 11
        // = 19 remain.
        Assert.Equal(19, (int)clip.getCurrentBullet());
        for (int i = 1; i <= 19; i++)
        {
            Tap<FireButtonPress>("fireButton");
        }
        Assert.Equal(0, (int)clip.getCurrentBullet());
        // The empty magazine starts the reload on its own, and UpState shows 41.
        Assert.True(clip.getAddBulletStatus());
        Assert.Equal(41, RoleAnimator.GetInteger("UpState"));
        Engine.Run(1.5f);
        // 1.5 s into the reload, a tap still finds 0 rounds. After 0.6 s more, 2.1 s in all, the
        // magazine is full again. The reload time therefore lies between 1.5 s and 2.1 s.
        Tap<FireButtonPress>("fireButton");
        Assert.Equal(0, (int)clip.getCurrentBullet());
        Engine.Run(0.6f);
        Assert.Equal(30, (int)clip.getCurrentBullet());
        Assert.Equal("30/30", shown.text);
        NoExceptions();
    }

    [Fact]
    public void AShotAtAnEnemysBodyHitsItForTheGunsPowerLessItsArmour()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        EnemyModel target = BattleScene.Enemies()[1];
        BattleScene.AimAt(target.GetComponentInChildren<BodyPoint>().transform.position);
        Tap<FireButtonPress>("fireButton");
        Tap<FireButtonPress>("fireButton");
        // The gun's power 30 less the body armour 5, x1.5 on a critical hit, + 0..2.
        float damage = 100 - target.Enemy_CurrentHp;
        // The range traced from the rule above: at least 30 - 5 = 25, at most (30 - 5) x 1.5 + 2 =
        // 39.5. The floating number over the enemy shows the damage cut to an integer.
        Assert.InRange(damage, 25, 39.5f);
        Assert.Equal(((int)damage).ToString(), GameObject.Find("EnemyBlood001").transform.Find("Blood").GetComponent<Text>().text);
        // The other enemy stays at 100, so the shot hits only the one in the sight.
        Assert.Equal(100, BattleScene.Enemies()[0].Enemy_CurrentHp);
        Transform fire = BattleScene.Role.GetComponentInChildren<MuzzleFireOwer>().transform;
        // The muzzle-fire owner is expected to hold one PlayerLaser, counting inactive ones.
        Assert.Single(fire.GetComponentsInChildren<PlayerLaser>(true));
        Assert.NotEqual(0.002f, BattleScene.Role.GetComponentInChildren<LaserScope>().minWidth);
        NoExceptions();
    }

    [Fact]
    public void EnemyBulletsHurtByPowerLessArmourTwiceOnTheHeadAndBlastsIgnoreArmour()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        PlayerData player = BattleScene.Role.GetPlayerData();
        EnemyModel enemy = BattleScene.Enemies()[0];
        GameObject arrow = null;
        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYHITPLAYER, e => arrow = e);
        // The enemy rifle's power 10 less the armour, 1 x 0.05 on the body and 2 x 0.05 on the head,
        // twice on the head, x1.5 on a critical hit, + 0..2.
        Shot(enemy, player.BodyPoint);
        // Body: 10 - 1 x 0.05 = 9.95, so 9 after rounding down. With a critical hit, 9.95 x 1.5 +
        // 2 = 16.9, under 17.
        Assert.InRange(1000 - player.Hero_CurHP, 9, 17);
        // The hit also sends ENEMYHITPLAYER with the shooter's object, which the test captures as
        // the arrow.
        Assert.Same(enemy.gameObject, arrow);
        int before = player.Hero_CurHP;
        Shot(enemy, player.HitPoint);
        // Head: (10 - 2 x 0.05) x 2 = 19.8, at least 19. With a critical hit, 19.8 x 1.5 + 2 =
        // 31.7, under 32.
        Assert.InRange(before - player.Hero_CurHP, 19, 32);
        before = player.Hero_CurHP;
        BlastPlayer(100);
        // The blast takes exactly its 100 with no armour, and the health bar text shows the new
        // value over 1000.
        Assert.Equal(before - 100, (int)player.Hero_CurHP);
        Assert.Equal(player.Hero_CurHP + "/1000", Ui<Text>("hpProgress/hpProgressText").text);
        NoExceptions();
    }

    [Fact]
    public void PlayerShotsBreakAnEnemyCoverAfterItsLevelHealthAndEnemyShotsDoNot()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        Transform piece = GameObject.Find("blindage_1").transform.Find("break_1");
        BlindageDamage cover = piece.GetComponent<BlindageDamage>();
        // Each cover piece starts at 300 health at this level. An enemy's shot leaves it
        // untouched.
        Assert.Equal(300, cover.CurrentHp);
        Shot(BattleScene.Enemies()[0], cover);
        Assert.Equal(300, cover.CurrentHp);
        BattleScene.AimAt(piece.position);
        // Up to 16 shots. The loop stops as soon as the piece breaks, and breaking one piece is
        // expected to take down its sibling break_2 too.
        for (int i = 0; i < 16 && piece.gameObject.activeSelf; i++)
        {
            Tap<FireButtonPress>("fireButton");
        }
        Assert.False(piece.gameObject.activeSelf);
        Assert.False(piece.parent.Find("break_2").gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AGrenadeThrownAtTheSightBlowsUpTheEnemiesAroundWhereItLands()
    {
        BattleScene.Boot();
        // The grenades are given between Boot and Load so that the battle's item bar shows them.
        Give(GameDefine.IntGRENADE_ID, 2);
        BattleScene.Load(2);
        Engine.Run(3f);
        EnemyModel[] wave = BattleScene.Enemies();
        BattleScene.AimAt(wave[1].GetComponentInChildren<BodyPoint>().transform.position);
        // A short run lets the camera settle on the new aim before the throw.
        Engine.Run(0.2f);
        Ui<ThrowGrenades>("itemManager/item_2").OnPointerClick(new PointerEventData(null));
        Engine.Step(2);
        Assert.Equal(6, RoleAnimator.GetInteger("State"));
        Transform hand = BattleScene.Role.GetComponentInChildren<LeftHand>().transform;
        // While State is 6 the grenade is held at the left hand's z. Firing moves the role to 7
        // and spends one of the two grenades.
        Assert.Equal(hand.position.z, UnityEngine.Object.FindObjectOfType<Grenades>().transform.position.z, 1);
        Tap<FireButtonPress>("fireButton");
        Assert.Equal(7, RoleAnimator.GetInteger("State"));
        Assert.Equal("1", Ui<Text>("itemManager/item_2/Text").text);
        Assert.Equal(1, ItemManager.instance.getItemNumById(GameDefine.IntGRENADE_ID));
        // These sends stand in for the throw animation's events, in order: release, the throw
        // tree, then the end. After them the role is back at State 32.
        BattleScene.Role.SendMessage("AniGrenadeFire");
        RoleAnimator.Play("FireGrenadeTree");
        BattleScene.Role.SendMessage("AniGrenadeFireEnd");
        Engine.Step(2);
        Assert.Equal(32, RoleAnimator.GetInteger("State"));
        // Right after the throw both enemies are still at 100. Within 1.5 s the landing blast has
        // hurt both and removed them from the field.
        Assert.Equal(2, wave.Count(e => e.Enemy_CurrentHp == 100));
        Engine.Run(1.5f);
        Assert.Equal(0, wave.Count(e => e.Enemy_CurrentHp == 100));
        Assert.Empty(wave.Where(e => e.Loaded));

        // A reload still works after the throw, so the upper-body layer is free again.
        UpAct(Ev.Event_Reload);
        Assert.Equal(41, RoleAnimator.GetInteger("UpState"));
        NoExceptions();
    }

    [Fact]
    public void TheRpgFiresOnlyAfterItsAimAnimationAndItsRocketBlowsUpTheTarget()
    {
        BattleScene.Boot();
        Give(GameDefine.IntRPG_ID, 1);
        BattleScene.Load(2);
        Engine.Run(3f);
        EnemyModel target = BattleScene.Enemies()[1];
        BattleScene.AimAt(target.GetComponentInChildren<BodyPoint>().transform.position);
        Engine.Run(0.2f);
        Ui<ThrowGrenades>("itemManager/item_1").OnPointerClick(new PointerEventData(null));
        Engine.Step(2);
        Assert.Equal(100, RoleAnimator.GetInteger("State"));
        // While the aim animation runs (State 100) a fire tap does nothing. Once AniEventRPGAimEnd
        // arrives, the next tap fires (State 101) and spends the only rocket.
        Tap<FireButtonPress>("fireButton");
        Assert.Equal(100, RoleAnimator.GetInteger("State"));
        BattleScene.Role.SendMessage("AniEventRPGAimEnd");
        Tap<FireButtonPress>("fireButton");
        Assert.Equal(101, RoleAnimator.GetInteger("State"));
        Assert.Equal(0, ItemManager.instance.getItemNumById(GameDefine.IntRPG_ID));
        Engine.Run(1f);
        Assert.Equal(0, target.Enemy_CurrentHp);
        NoExceptions();
    }

    [Fact]
    public void TheBigSkillButtonDropsSixBombsAheadOfThePlayerAndSpendsOneAndAtNoneOpensTheBuyBoard()
    {
        BattleScene.Boot();
        Give(GameDefine.IntAVATARBOMB_ID, 2);
        BattleScene.Load(2);
        Engine.Run(3f);
        Transform skill = Ui<Transform>("BigSkill");
        Assert.Equal("2", skill.Find("BombNumText").GetComponent<Text>().text);
        skill.SendMessage("PlaySkillClick");
        Engine.Step(2);
        Assert.Equal(102, RoleAnimator.GetInteger("State"));
        Assert.Equal("1", skill.Find("BombNumText").GetComponent<Text>().text);
        Assert.Equal(1, ItemManager.instance.getItemNumById(GameDefine.IntAVATARBOMB_ID));
        Engine.Run(2f);
        Vector3 player = BattleScene.Role.transform.position;
        // Blast effects lying below y -100 are skipped, so only those on the field count: six,
        // each 2 to 6 units ahead of the player.
        Transform[] blasts = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("ef_quanpingbaozha") && t.position.y > -100).ToArray();
        Assert.Equal(6, blasts.Length);
        Assert.All(blasts, b => Assert.InRange(b.position.z - player.z, 2f, 6f));

        // The call's animation ends; an enemy standing where a bomb falls is hurt by its blast.
        BattleScene.Role.SendMessage("AniAvatarCallEnd");
        EnemyModel enemy = BattleScene.Enemies()[0];
        enemy.transform.position = blasts[0].position;
        skill.SendMessage("PlaySkillClick");
        Engine.Run(2f);
        Assert.Equal(0, enemy.Enemy_CurrentHp);
        Assert.Equal("0", skill.Find("BombNumText").GetComponent<Text>().text);

        // At 0 the button pauses on the buy board: 1 bomb for 500 diamonds, which a new player's 50 can't pay,
        // so the buy is refused with the diamond pack.
        skill.SendMessage("PlaySkillClick");
        Engine.Step(2);
        // With none left, the button stops time and opens the buy board.
        Assert.Equal(0f, Time.timeScale);
        BuyItemTips board = UnityEngine.Object.FindObjectOfType<BuyItemTips>();
        Assert.Equal("Six bombs fall on the battlefield", GameObject.Find("buyDescribeText").GetComponent<Text>().text);
        Assert.Equal("1 500", GameObject.Find("NumText").GetComponent<Text>().text + " " + GameObject.Find("priceText").GetComponent<Text>().text);
        board.OnClick();
        Engine.Step(1);
        // After the click the board is destroyed (Unity's == null holds) and the diamond pack
        // (PresentModel) opens instead. Bombs stay at 0 and diamonds at 50.
        Assert.True(board == null);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PresentModel>());
        Assert.Equal(0, ItemManager.instance.getItemNumById(GameDefine.IntAVATARBOMB_ID));
        Assert.Equal(50, (int)PlayerDataManager.GetInstance().Diamonds);
        NoExceptions();
    }

    [Fact]
    public void AShotOilBarrelBlowsUpTheEnemiesAroundItAndCountsForTheCrateGoal()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        // Killing one enemy of the first wave lets the next wave spawn beside the crate. For
        // example spawn 3 at (2,0,25) is sqrt(2² + 0.5²) ≈ 2.06 from the crate at (4,0.5,25),
        // inside the radius of 3, and so is spawn 4 at x 6.
        ModeTests.Blast(BattleScene.Enemies()[0], 5000);
        EnemyModel[] near = { };
        for (int i = 0; i < 90 && near.Length < 2; i++)
        {
            Engine.Step(1);
            near = BattleScene.Enemies().Where(e => Vector3.Distance(e.transform.position, BattleScene.Crate) < 3).ToArray();
        }
        Assert.Equal(2, near.Length);
        BattleScene.AimAt(BattleScene.Crate);
        for (int i = 0; i < 4; i++)
        {
            Tap<FireButtonPress>("fireButton");
        }
        // Four shots are expected to blow the barrel up. That counts one crate, disables its
        // collider and kills both enemies near it.
        Assert.Equal(1, GameStatistics.GetCrateCount());
        Assert.False(GameObject.Find("crate_1").GetComponent<Collider>().enabled);
        Assert.All(near, e => Assert.Equal(0, e.Enemy_CurrentHp));
        NoExceptions();
    }

    [Fact]
    public void AKilledEnemyFallsDropsItsLootIsCountedAndLeavesTheField()
    {
        BattleScene.Start(1);
        Engine.Run(3f);
        EnemyModel enemy = BattleScene.Enemies()[0];
        Rigidbody body = enemy.GetComponentInChildren<BodyPoint>().GetComponent<Rigidbody>();
        // The body point's rigidbody is kinematic while the enemy lives and is set loose with a
        // velocity by the killing blast.
        Assert.True(body.isKinematic);
        ModeTests.Blast(enemy, 5000);
        Assert.False(body.isKinematic);
        Assert.NotEqual(Vector3.zero, body.velocity);
        Assert.Equal("1", Ui<Text>("DropBg/diamond/dropDiamondNum").text);
        Assert.Equal(1, PlayerPrefs.GetInt("GameData_m_KillNum"));
        Engine.Run(4.1f);
        // 4.1 s after the kill the enemy is parked at (-255,-255,-255) with its model switched
        // off, out of the field.
        Assert.Equal(Vector3.one * -255, enemy.transform.position);
        Assert.False(enemy.Animator.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AMedKitHealsAShareOfMaxHealthThenCoolsDown()
    {
        // A phone set to a language with decimal commas reads the tables' decimal points alike.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        BattleScene.Boot();
        Give(GameDefine.IntCURE_ID, 2);
        BattleScene.Load(2);
        Engine.Run(3f);
        PlayerData player = BattleScene.Role.GetPlayerData();
        AddHpButton kit = Ui<AddHpButton>("itemManager/item_3");
        Transform warning = kit.transform.Find("ef_yiliaobaotishi_item_3");
        BlastPlayer(800);
        // 1000 - 800 = 200. Low health shows the kit's warning effect.
        Assert.Equal(200, (int)player.Hero_CurHP);
        Assert.True(warning.gameObject.activeSelf);
        kit.OnPointerClick(new PointerEventData(null));
        int healed = player.Hero_CurHP;
        // A kit heals 300 to 500 of the 1000 maximum, so the player ends between 500 and 700, and
        // the warning goes out.
        Assert.InRange(healed, 200 + 300, 200 + 500);
        Assert.False(warning.gameObject.activeSelf);
        Assert.Equal("1", kit.transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal(1, ItemManager.instance.getItemNumById(GameDefine.IntCURE_ID));
        kit.OnPointerClick(new PointerEventData(null));
        // A second click at once is refused by the cooldown. After 3.1 s the last kit heals again,
        // capped at the 1000 maximum.
        Assert.Equal(healed, (int)player.Hero_CurHP);
        Engine.Run(3.1f);
        kit.OnPointerClick(new PointerEventData(null));
        Assert.InRange((int)player.Hero_CurHP, Math.Min(1000, healed + 300), 1000);
        Assert.Equal(0, ItemManager.instance.getItemNumById(GameDefine.IntCURE_ID));
        NoExceptions();
    }

    [Fact]
    public void APaidRevivalBringsTheDeadPlayerBackAtFullHealthAndBrieflyUnhurt()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        ReBornManager reborn = Die();
        // The button asks the phone for a paid revival. Until the purchase answer arrives, the
        // board stays.
        reborn.ClickButton(33);
        Engine.Step(2);
        Assert.False(reborn == null);
        // Simulates the phone's purchase answer. Three frames later the board is gone, two kits
        // are granted, time runs again and health is full.
        UIData._Instance.buysuccess("fhb");
        Engine.Step(3);
        Assert.True(reborn == null);
        Assert.Equal("2", Ui<Text>("itemManager/item_3/Text").text);
        Assert.Equal(2, ItemManager.instance.getItemNumById(GameDefine.IntCURE_ID));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1000/1000", Ui<Text>("hpProgress/hpProgressText").text);
        Assert.Equal(32, RoleAnimator.GetInteger("State"));
        BlastPlayer(100);
        // Right after the revival the player is unhurt by a 100 blast. After 3 s the same blast
        // takes 1000 to 900.
        Assert.Equal("1000/1000", Ui<Text>("hpProgress/hpProgressText").text);
        Engine.Run(3f);
        BlastPlayer(100);
        Assert.Equal("900/1000", Ui<Text>("hpProgress/hpProgressText").text);
        NoExceptions();
    }

    [Fact]
    public void WithoutARevivalTheCountdownCountsAFailAndLeavesForTheMenu()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        ReBornManager reborn = Die();
        // A revival the phone answers unpaid: the button opens again and the countdown goes on.
        reborn.ClickButton(33);
        Engine.Step(2);
        // With no answer, the test expects the revival button to be enabled again.
        Assert.True(reborn.transform.Find("PanelBg/ImageBg/ButtonFirstReborn").GetComponent<Button>().enabled);
        Engine.Run(8.5f);
        // 8.5 s into the countdown the clock reads one second left. One more second runs it out,
        // counts one fail and loads the loading scene on the way to MenuScene, with time restored.
        Assert.Equal("0 0 : 0 1 Auto Off", reborn.transform.Find("PanelBg/ImageBg/rebornClock/clockTime").GetComponent<Text>().text);
        Engine.Run(1f);
        Assert.Equal("1", PlayerPrefs.GetString("gameFailNum"));
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MenuScene", GlobalData.m_nextScene);
        NoExceptions();
    }

    [Fact]
    public void VictoryShowsTheBoardWithItsStarsThenGrantsTheRewardsAndOpensTheNextLevel()
    {
        BattleScene.Start(1);
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        // ClearLevel kills every wave. The win leaves the role in State 1000 and hides the
        // joystick panel.
        ClearLevel();
        Assert.Equal(1000, RoleAnimator.GetInteger("State"));
        Assert.False(GameObject.Find("sceneUI").transform.Find("Canvas/joyStickControl").gameObject.activeSelf);
        // Stands in for the win animation's end event, which shows the result board.
        BattleScene.Role.SendMessage("AniEventSucessEnd");
        Engine.Step(2);
        Transform board = GameObject.Find("resultSucess").transform.Find("resultSucessImage");
        Assert.True(board.gameObject.activeSelf);
        Assert.Equal("120", board.Find("passImg/goldImg/coin_value").GetComponent<Text>().text);
        Assert.Equal("3", board.Find("passImg/diamondImg/diamond_value").GetComponent<Text>().text);
        // Level 1 is saved with 3 stars, its status goes to 2, and level 2's goes to 1. The
        // next-level button waits 5 s before it can be used.
        Assert.Equal(3, SaveManager.Instance.loadLevelStarForLevel(1));
        Assert.Equal(2, (int)SaveManager.Instance.loadLevelStatusForLevel(1));
        Assert.Equal(1, (int)SaveManager.Instance.loadLevelStatusForLevel(2));
        Assert.False(board.Find("nextLevel").GetComponent<Button>().interactable);
        Engine.Run(5f);
        Assert.True(board.Find("nextLevel").GetComponent<Button>().interactable);
        Assert.Equal(gold + 120, (int)PlayerDataManager.GetInstance().GoldMoney);
        // The rewards are granted after the wait: 120 gold, and 3 diamonds on a new player's 50,
        // plus 60 experience.
        Assert.Equal(50 + 3, (int)PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(60, (int)SaveManager.Instance.LoadPlayerData().m_curExp);

        // The next level, played after this one, gets its own first wave, on models the pool hands
        // out again, whose riflemen's rounds hurt the player.
        BattleScene.Load(2);
        Engine.Run(3f);
        Assert.Equal(new[] { "enemy1", "enemy2" }, BattleScene.Enemies().Select(e => e.ID));
        PlayerData player = BattleScene.Role.GetPlayerData();
        for (int i = 0; i < 300 && player.Hero_CurHP == 1000; i++)
        {
            Engine.Step(1);
        }
        Assert.InRange((int)player.Hero_CurHP, 1, 999);
        NoExceptions();
    }

    [Fact]
    public void WhenTheTimeRunsOutTheFailBoardPausesTheGameAndLeadsBackToTheMenu()
    {
        BattleScene.Start(6);
        Text clock = Ui<Text>("timeText");
        // Level 6 starts at 3 minutes. After 179.5 s the clock shows 0:01, since it rounds the
        // half second up, and at 180.5 s it shows 0:00 with the game stopped and over.
        Assert.Equal("3 : 00", clock.text);
        Engine.Run(179.5f);
        Assert.Equal("0 : 01", clock.text);
        Engine.Run(1f);
        Assert.Equal("0 : 00", clock.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(PlayerDataManager.GetInstance().m_IsGameOver);
        FailBoardManager board = GameObject.Find("sceneUI").GetComponentInChildren<FailBoardManager>();
        Assert.Equal("1", PlayerPrefs.GetString("gameFailNum"));
        Button weapons = board.transform.Find("gotoWeaponButton").GetComponent<Button>();
        Assert.True(weapons.interactable);
        // The weapons button sets the exit flag, restores time, and one frame later loads the
        // loading scene toward MenuScene.
        weapons.onClick.Invoke();
        Assert.True(GlobalData.m_exitToWeapon);
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(1);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal("MenuScene", GlobalData.m_nextScene);
        NoExceptions();
    }

    [Fact]
    public void TheShotThatKillsTheLastEnemyFollowsItsBulletInSlowMotionBeforeTheWin()
    {
        BattleScene.Start(1);
        Engine.Run(3f);
        foreach (EnemyModel e in BattleScene.Enemies())
        {
            ModeTests.Blast(e, 5000);
        }
        // The first wave is killed and three seconds pass, so a single enemy of the last wave
        // remains.
        Engine.Run(3f);
        EnemyModel last = BattleScene.Enemies().Single();
        BattleScene.AimAt(last.GetComponentInChildren<BodyPoint>().transform.position);
        // Fires up to 8 times and stops once time slows, which marks the killing shot.
        for (int i = 0; i < 8 && Time.timeScale == 1f; i++)
        {
            Tap<FireButtonPress>("fireButton");
        }
        Camera camera = Camera.main;
        // During the bullet follow, time runs at 0.01, the main camera narrows to 15 degrees and
        // rides under BulletCameraRoot.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.Equal(15f, camera.fieldOfView);
        Assert.Equal("BulletCameraRoot", camera.transform.parent.name);
        Assert.Equal(0, last.Enemy_CurrentHp);
        Assert.True(last.Loaded);
        // Six seconds of run later, the kill has finished. Time, the camera's parent and its
        // position are back, and the role is in the win state 1000.
        Engine.Run(6f);
        Assert.False(last.Loaded);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("CameraRoot", camera.transform.parent.name);
        Assert.Equal(Vector3.zero, camera.transform.localPosition);
        Assert.Equal(1000, RoleAnimator.GetInteger("State"));
        NoExceptions();
    }

    [Fact]
    public void KillsWithinFifteenSecondsChainIntoACombo()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        Text combo = Ui<Text>("commbo/comboText");
        Image shown = Ui<Transform>("commbo").parent.GetComponentInChildren<HitHeadEffect>().transform.Find("hitHeadImg").GetComponent<Image>();
        EnemyModel[] wave = BattleScene.Enemies();
        ModeTests.Blast(wave[0], 5000);
        // The first kill starts the combo at 1 with the first head-shot sprite. A kill 10 s later,
        // within 15, raises it to 2 and saves 2.
        Assert.Equal("1", combo.text);
        Assert.Equal("hitHead_1", shown.sprite.name);
        Engine.Run(10f);
        ModeTests.Blast(wave[1], 5000);
        Assert.Equal("2", combo.text);
        Assert.Equal("2", PlayerPrefs.GetString("gameCommboNum"));
        Assert.Equal(2, GameStatistics.GetHitHeadCount((int)MissionType.HeadShootEnemy));
        // After 15.1 s without a kill the combo text fades to alpha 0. The next kill starts again
        // at 1.
        Engine.Run(15.1f);
        Assert.Equal(0f, combo.color.a);
        ModeTests.Blast(BattleScene.Enemies()[0], 5000);
        Assert.Equal("1", combo.text);
        NoExceptions();
    }

    [Fact]
    public void CamerasKickOnAShotAndSettleBackAndAScriptedCameraFliesToItsMark()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        Transform camera = Camera.main.transform;
        Quaternion aim = camera.localRotation;
        Tap<FireButtonPress>("fireButton");
        Tap<FireButtonPress>("fireButton");
        // Two shots kick the camera off its aim. Within one second it settles exactly back.
        Assert.NotEqual(aim, camera.localRotation);
        Engine.Run(1f);
        Assert.Equal(aim, camera.localRotation);
        // A drag turns the camera root (aiming, by the gun's aim angle 5 a screen width, x2 at the
        // default sensitivity), up to the scene's turn limit.
        CameraRootController root = BattleScene.CameraRoot.GetComponent<CameraRootController>();
        root.UpDateCameraRoot(new Vector2(2f, 0));
        // Traced with the rule above: 2 screen widths x 5 x 2 = 20 degrees. Another 10 widths
        // would add 100, but the yaw is held at the 60 limit set in BattleScene.
        Assert.Equal(20f, BattleScene.CameraRoot.localEulerAngles.y, 2);
        root.UpDateCameraRoot(new Vector2(10f, 0));
        Assert.Equal(60f, BattleScene.CameraRoot.localEulerAngles.y, 2);

        // Camera 1 flies to the Cam_1 mark within 1.5 s at 30 degrees, still running. By 2.1 s it
        // is disabled and reports its action over.
        CameraManager.GetInstance().CreateCamera(1);
        CameraManager.GetInstance().playCameraAction();
        Camera scripted = CameraManager.GetInstance().m_curCamera;
        Assert.True(scripted.enabled);
        Engine.Run(1.5f);
        Assert.InRange(Vector3.Distance(GameObject.Find("Cam_1").transform.position, scripted.transform.position), 0f, 0.1f);
        Assert.Equal(30f, scripted.fieldOfView);
        Assert.False(CameraManager.GetInstance().GetActionIsOver());
        Engine.Run(0.6f);
        Assert.False(scripted.enabled);
        Assert.True(CameraManager.GetInstance().GetActionIsOver());
        NoExceptions();
    }

    [Fact]
    public void PauseStopsTimeAndShowsTheGoalsAndRetrySpendsEnergyToPlayTheLevelAgain()
    {
        BattleScene.Start(2);
        Engine.Run(3f);
        // Three kills, head shots as a blast counts them, meet the level's second goal.
        foreach (EnemyModel e in BattleScene.Enemies())
        {
            ModeTests.Blast(e, 5000);
        }
        Engine.Run(3f);
        // The third kill comes from the second wave, which spawns during the three-second run.
        ModeTests.Blast(BattleScene.Enemies()[0], 5000);
        ActiveStateToggler pause = GameObject.Find("sceneUI").transform.Find("Canvas/pausePanel").GetComponent<ActiveStateToggler>();
        pause.ToggleActive();
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("1-2 Harbour", pause.transform.Find("title").GetComponent<Text>().text);
        Assert.Equal(MissionInfo.GetMissionInfo(2, 1), pause.transform.Find("mission/award_1/awardText").GetComponent<Text>().text);
        // The goal marks follow the goals in order: only the second is met, so the images show
        // fail, success, fail.
        Assert.Equal(new[] { "m_failImage", "m_sucessImage", "m_failImage" }, pause.GetComponentsInChildren<Image>().Where(i => i.name.StartsWith("award_")).Select(i => i.sprite.name));
        Assert.Equal("-6", pause.transform.Find("restart/Energy/Text").GetComponent<Text>().text);
        pause.ToggleActive();
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Pauses again before the restart. The restart is expected to spend the 6 energy shown and
        // bring time back to 1.
        pause.ToggleActive();
        int energy = EnergyMgr.Instance.getCurrentEnergy();
        pause.transform.Find("restart").GetComponent<RsetScene>().ReSetScene();
        Assert.Equal(energy - 6, EnergyMgr.Instance.getCurrentEnergy());
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(1);
        Assert.Equal("loading", Application.loadedLevelName);
        // Level 2 is expected to play in the PlayScene_1 scene again, with levelNum kept at 2.
        Assert.Equal("PlayScene_1", GlobalData.m_nextScene);
        Assert.Equal(2, (int)GlobalData.levelNum);
        NoExceptions();
    }
}
