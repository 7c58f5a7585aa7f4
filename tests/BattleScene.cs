using System.Linq;
using System.Reflection;
using NS_AI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// A battle scene (PlayScene_<n>) as its scene file would hold it: the objects the battle scripts look
// up by name, with the inspector values those scripts rely on. The prefabs they instantiate are
// placeholders under Resources/ (see README); Build also gives the loaded prefab assets what a prefab
// file holds beyond its scripts (layers, sizes, inspector fields).
//
//   Player (PlayerRootController, NavMeshAgent)          at the origin, facing +z
//     CameraRoot (CameraRootController) / Main Camera (Camera, FPSCameraController, Shoot,
//       CrossHairSight) / MuzzleFlashOwer                 the shot's origin and direction
//     Police (RoleController, ActionManager, PlayerData, ...; role 11) with its hands, gun, hit
//       and body points, laser and muzzle-fire owners, LastBullet (BulletEffect)
//   barrier / cover_1..3 (SceneCover, tags 1..3)          covers at x -6, 0, 6, z 5, facing the player
//   bornPoint / spawnPoint_1..4                           at x -6, -2, 2, 6, z 25, facing the player
//   crate_1 (SimpleDamage, oil barrel 301, Explosion)    at x 4, z 25, between spawns 3 and 4
//   blindage / blindage_1..3 (z 20), blindage_1 an enemy cover (BlindageHP) of two pieces break_1, break_2
//   BattleGroundCenter / CenterPoint_1, Cam_1 (a scripted camera's mark)
//   ResoucesLoading (kept across scenes: its pools, the enemy trees)
//   BuyCallBackManager (the Java pay side's message receiver)
//   EnemyBornManager                                      builds battleui/sceneUI in its Awake
public static class BattleScene
{
    public static readonly Vector3[] Covers = { new Vector3(-6, 0, 5), new Vector3(0, 0, 5), new Vector3(6, 0, 5) };
    public static readonly Vector3[] Spawns = { new Vector3(-6, 0, 25), new Vector3(-2, 0, 25), new Vector3(2, 0, 25), new Vector3(6, 0, 25) };
    public static readonly Vector3 Crate = new Vector3(4, 0.5f, 25);

    public static RoleController Role
    {
        get { return GameObject.Find("Police").GetComponent<RoleController>(); }
    }

    // The loaded enemies, in spawn order.
    public static EnemyModel[] Enemies()
    {
        return UnityEngine.Object.FindObjectsOfType<EnemyModel>().Where(e => e.Loaded).OrderBy(e => e.ID).ToArray();
    }

    public static Transform CameraRoot
    {
        get { return GameObject.Find("CameraRoot").transform; }
    }

    // Starts the game as a new player does, then plays the level.
    public static RoleController Start(int level)
    {
        Boot();
        return Load(level);
    }

    // The title scene: TitleMain.initGameData (a new player) and UIData, the phone's bridge kept
    // across scenes.
    public static void Boot()
    {
        new GameObject("uief_zhujiemiantexiao");
        GameObject title = new GameObject("TitleScene");
        Transform panel = Child(Child(title.transform, "TitleCanvas"), "MainPanel");
        Child(panel, "startGame").gameObject.AddComponent<Image>();
        Child(panel, "versionsText").gameObject.AddComponent<Text>();
        title.AddComponent<GameStart>();
        title.AddComponent<TitleMain>();
        new GameObject("UIData").AddComponent<UIData>();
        Engine.Step(2);
    }

    // Picks the level as the level screen does, loads its scene, builds its objects and runs the
    // first frames (Start: NEWLEVEL, the run to the first cover begins).
    public static RoleController Load(int level)
    {
        SaveManager.Instance.loadLevelStatus();
        GlobalData.SetModeType(EN_MODETYPE.E_Adventure);
        GlobalData.levelNum = level;
        Application.LoadLevel(GlobalData.m_nextScene);
        Engine.Step(1);
        Build();
        Engine.Step(2);
        return Role;
    }

    // The scene's objects for GlobalData.levelNum; their Awake runs here, Start on the next frame.
    public static void Build()
    {
        Prefabs();
        _ = ResoucesLoading.Instance;

        GameObject barrier = new GameObject("barrier");
        for (int i = 0; i < Covers.Length; i++)
        {
            Transform cover = Place(barrier.transform, "cover_" + (i + 1), Covers[i], 180f);
            cover.localScale = new Vector3(2, 1, 2);
            cover.gameObject.AddComponent<SceneCover>().m_tag = i + 1;
        }
        GameObject bornPoint = new GameObject("bornPoint");
        for (int i = 0; i < Spawns.Length; i++)
        {
            Place(bornPoint.transform, "spawnPoint_" + (i + 1), Spawns[i], 180f);
        }
        GameObject blindage = new GameObject("blindage");
        for (int i = 0; i < Covers.Length; i++)
        {
            Place(blindage.transform, "blindage_" + (i + 1), Covers[i] + new Vector3(0, 0, 15), 180f);
        }
        Transform wall = blindage.transform.Find("blindage_1");
        wall.gameObject.AddComponent<AudioSource>();
        wall.gameObject.AddComponent<BlindageHP>();
        Place(wall, "ef_yanti_posui", wall.position, 0f).gameObject.AddComponent<ParticleSystem>();
        for (int i = 1; i <= 2; i++)
        {
            Transform piece = Place(wall, "break_" + i, wall.position + new Vector3(i == 1 ? -0.5f : 0.5f, 0.5f, 0), 0f);
            piece.gameObject.AddComponent<BoxCollider>();
            piece.gameObject.AddComponent<BlindageDamage>();
        }
        Place(new GameObject("BattleGroundCenter").transform, "CenterPoint_1", new Vector3(0, 0, 15), 0f);
        GameObject crate = Inactive("crate_1", null);
        crate.transform.position = Crate;
        crate.layer = Layers.Crate;
        crate.AddComponent<MeshRenderer>();
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<SimpleDamage>().m_itemId = "301";
        crate.AddComponent<Explosion>();
        crate.SetActive(true);
        Place(null, "Cam_1", new Vector3(0, 3, 10), 0f);

        GameObject player = Inactive("Player", null);
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<PlayerRootController>();
        GameObject cameraRoot = Inactive("CameraRoot", player.transform);
        cameraRoot.transform.localPosition = new Vector3(0, 1.6f, 0);
        // The turn limits (pitch, yaw) either side of the start: every spawn and cover in sight.
        CameraRootController turn = cameraRoot.AddComponent<CameraRootController>();
        turn.m_limitAnglesUp = turn.m_limitAnglesDown = new Vector3(30, 60, 0);
        GameObject camera = Inactive("Main Camera", cameraRoot.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<FPSCameraController>();
        Shoot shoot = camera.AddComponent<Shoot>();
        shoot.ProjectilePrefab = (GameObject)Resources.Load("bullet/PlayerGunBullet");
        shoot.MuzzleFlashPrefab = (GameObject)Resources.Load("effect/ef_gunfire");
        camera.AddComponent<CrossHairSight>();
        Inactive("MuzzleFlashOwer", camera.transform).AddComponent<MuzzleFlashOwer>();

        GameObject police = Inactive("Police", player.transform);
        police.layer = Layers.Police;
        police.AddComponent<Animator>();
        police.AddComponent<AudioSource>();
        police.AddComponent<PlayerData>();
        police.AddComponent<CoversManager>().m_RoleID = 11;
        police.AddComponent<CannonsManager>().m_RoleID = 11;
        police.AddComponent<RoleController>().m_RoleID = 11;
        police.AddComponent<ActionManager>().m_RoleID = 11;
        police.AddComponent<DamageHandler>();
        police.AddComponent<DebufDamage>();
        Inactive("RightHand", police.transform).AddComponent<RightHand>();
        Inactive("LeftHand", police.transform).AddComponent<LeftHand>();
        GameObject gun = Inactive("PlayerGun", police.transform);
        gun.AddComponent<MeshFilter>();
        gun.AddComponent<MeshRenderer>();
        gun.AddComponent<PlayerGun>();
        Inactive("ZJ001", police.transform).AddComponent<SkinnedMeshRenderer>();
        // The head point is the face, where enemies aim, with the head's box behind it; the body's box
        // stands from the feet to the shoulders.
        BoxCollider head = Inactive("head", police.transform).AddComponent<HitPoint>().gameObject.AddComponent<BoxCollider>();
        head.transform.localPosition = new Vector3(0, 1.7f, 0);
        head.center = new Vector3(0, 0, -0.6f);
        BoxCollider body = Inactive("body", police.transform).AddComponent<BodyPoint>().gameObject.AddComponent<BoxCollider>();
        body.transform.localPosition = new Vector3(0, 1.1f, 0);
        body.center = new Vector3(0, -0.3f, 0);
        body.size = new Vector3(1, 1.6f, 1);
        head.gameObject.layer = body.gameObject.layer = Layers.Police;
        Inactive("LaserOwer", police.transform).AddComponent<LaserOwer>();
        GameObject fire = Inactive("MuzzleFireOwer", police.transform);
        fire.transform.localPosition = new Vector3(0.2f, 1.4f, 0.5f);
        fire.AddComponent<MuzzleFireOwer>();
        GameObject lastBullet = Inactive("LastBullet", fire.transform);
        lastBullet.AddComponent<AudioSource>();
        Inactive("bullet", lastBullet.transform);
        Inactive("BulletCameraRoot", lastBullet.transform);
        player.SetActive(true);
        lastBullet.AddComponent<BulletEffect>();

        new GameObject("BuyCallBackManager").AddComponent<BuyCallBackManager>();
        new GameObject("EnemyBornManager").AddComponent<EnemyBornManager>();
    }

    // Turns the camera root as a drag on the screen would, so the sight is on the point.
    public static void AimAt(Vector3 point)
    {
        CameraRoot.rotation = Quaternion.LookRotation(point - CameraRoot.position);
    }

    // What the prefab files hold beyond their scripts.
    private static void Prefabs()
    {
        for (int i = 1; i <= 7; i++)
        {
            Transform enemy = Resources.Load<Transform>("actor/enemy/enemy" + i);
            Collider head = enemy.Find("model/head").GetComponent<Collider>();
            head.transform.localPosition = new Vector3(0, 1.7f, 0);
            ((BoxCollider)head).size = new Vector3(0.3f, 0.3f, 0.3f);
            Collider body = enemy.Find("model/body").GetComponent<Collider>();
            body.transform.localPosition = new Vector3(0, 1.1f, 0);
            ((BoxCollider)body).size = new Vector3(0.6f, 0.9f, 0.4f);
            // The zombies' model (7) holds no gun and takes no kit.
            if (i != 7)
            {
                enemy.Find("model/RightHand").localPosition = new Vector3(0.3f, 1.3f, 0.3f);
                enemy.GetComponent<CureEnemy>().m_curePrefeb = (GameObject)Resources.Load("effect/ef_cure");
            }
            // The civilian's model (2) is hit on the People layer, which enemy shots reach.
            head.gameObject.layer = body.gameObject.layer = i == 2 ? Layers.People : Layers.Enemy;
        }
        Transform ui = ((GameObject)Resources.Load("battleui/sceneUI")).transform;
        Transform drops = ui.Find("Canvas/joyStickControl/DropBg");
        drops.Find("diamond").GetComponent<DropItemHandle>().type = DropItemDataManger.EN_DropItemType.e_diamond;
        drops.Find("equip").GetComponent<DropItemHandle>().type = DropItemDataManger.EN_DropItemType.e_equip;
        ui.Find("Canvas/pausePanel").gameObject.SetActive(false);
        // The pause panel's marks of a met goal and of an open one.
        foreach (string mark in new[] { "m_sucessImage", "m_failImage" })
        {
            typeof(PauseMissionManager).GetField(mark, BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(ui.Find("Canvas/pausePanel/mission").GetComponent<PauseMissionManager>(), Resources.Load<Sprite>("battleUI/" + mark));
        }
        Transform board = ui.Find("Canvas/resultSucess/resultSucessImage");
        board.gameObject.SetActive(false);
        board.Find("exitButtonFirst").GetComponent<Button>().interactable = false;
        board.Find("nextLevel").GetComponent<Button>().interactable = false;
        ui.Find("Canvas/resultSucess/resultSucessImage2").gameObject.SetActive(false);
        // Every battle image has its sprite (ChangeWeapon copies the weapon slots' ones).
        foreach (Image image in ui.GetComponentsInChildren<Image>(true))
        {
            image.sprite = Resources.Load<Sprite>("battleUI/" + image.name);
        }
    }

    private static Transform Place(Transform parent, string name, Vector3 position, float yaw)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.position = position;
        t.rotation = Quaternion.Euler(0, yaw, 0);
        return t;
    }

    private static Transform Child(Transform parent, string name)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent, false);
        return t;
    }

    private static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }
}
