/*
 * Sets up the "MyGame" spawn pool from the PREFEB_CONFIG table and pre-builds enemy models into a
 * reuse list. Instantiate spawns pooled objects under the pool's transform, and Remove despawns
 * them and moves them away. GetAndSetEnemy hands out a cached model that matches on type and
 * model, or builds a new one. The pool must exist before enemies are built, because CreateEnemy
 * spawns from it.
 */
using System.Collections.Generic;
using UnityEngine;
using NS_AI;
using PathologicalGames;

public class ResoucesLoading : MonoBehaviour
{
    public static ResoucesLoading Instance
    {
        get
        {
            // AddComponent runs Awake at once on the active new object, so the first access to
            // Instance also loads the whole pool and enemy cache.
            if (!instance)
            {
                if (GameObject.Find("ResoucesLoading") == null)
                {
                    GameObject go = new GameObject();
                    go.name = ("ResoucesLoading");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<ResoucesLoading>();
                }
            }
            return instance;
        }
    }
    protected static ResoucesLoading instance = null;

    //对象池名称
    public static string ENEMY_BULLET = "EnemyGunBullet";
    public static string PLAYER_BULLET = "PlayerGunBullet";
    public static string ENEMYFIREBOMB = "FireBomb";
    public static string ENEMYFIREGROUND = "FireGround";
    public static string PLAYERGRENADE = "PlayerGrenade";
    public static string ENEMYGRENADE = "EnemyGrenade";
    public static string SHRAPNEL_ENEMY = "Shrapnel_enemy";
    public static string RPG_PRO = "RP_projectile";
    public static string RPG_PRO_ENEMY = "RP_projectile_enemy";
    public static string AXE_KINGSHIELD_BOSS = "KingShieldAxe";
    public static string GRENADE_WARNING_RED = "ef_shoulei_yujing";
    public static string GRENADE_WARNING_GREEN = "ef_shoulei_yujing_lvse";
    public static string GRENADELINE = "line";
    public static string WARNLINE = "WarnLine";
    public static string EF_DIMIAN = "ef_dimian_bao";
    public static string EF_SHADAI = "ef_dimian_bao_shadai";
    public static string EF_DIREN = "ef_shouji_diren_hongse";
    public static string EF_UAVHURT = "ef_wurenji_shouji";
    public static string ROCKET_FIREEF = "ef_huojiantong_qiangkou01";
    public static string EF_DIREN_GONGJI = "ef_diren_gongji";
    public static string EF_GUNFIRE = "ef_gunfire";
    public static string ENEMY_BLOOD = "EnemyBlood";
    public static string ENEMY_SCANE_PLATE = "EnemyScanPlane";
    public static string ENEMY_SCORE = "EnemyScore";
    public static string SCORE_DES = "ScoreDes";
    public static string ENEMYZOMBIEBOMB = "ZombieBomb";
    public static string RPG_BOMB = "ef_huojiantong_baozha";
    public static string OIL_BOMB = "ef_Youqitong_baozha";
    public static string AVATAR_BOMBEFFECT = "ef_quanpingbaozha";
    public static string AVATAR_BOMB = "AvatarBomb";
    public static string SPRAYVENOM = "SprayVenom";


    private void Awake()
    {
        // instance is set first because loadObject and CreateEnemy go through instance and
        // Instance during this same Awake.
        instance = this;
        loadObject();
        LoadEnemysCache();
    }

    void loadObject()
    {
        AnimatorCommon.Instance.Init();
        AIBehaviorTreeCache.Instance.Init();
        instance.LoadPrefabCache();
    }


    private void LoadPrefabCache()
    {
        // Every other method finds this pool by the name "MyGame".
        SpawnPool pool = PoolManager.Pools.Create("MyGame", gameObject);

        CSVReader csv = new CSVReader("PREFEB_CONFIG");
        int len = csv.num();
        for (int i = 0; i < len; i++)
        {
            string name = csv.get(i, "name");
            string path = csv.get(i, "path");
            // path + name is the Resources path, but the cache key and the spawn key are the name
            // alone.
            PrefabCache.Instance.CreateOne(path + name, name);

            int count = csv.getInt(i, "count");
            PrefabPool p = new PrefabPool(PrefabCache.Instance.Get(name));
            // The pool pre-creates count instances of this prefab.
            p.preloadAmount = count;
            pool.CreatePrefabPool(p);
        }
    }

    public void Remove(Transform t)
    {
        if (t == null)
        {
            return;
        }
        SpawnPool pool = PoolManager.Pools["MyGame"];
        if (pool != null)
        {
            // Objects not spawned by this pool are ignored.
            if (pool.IsSpawned(t))
            {
                InitDespawnedObject(t);
                EnemyModel em = t.GetComponent<EnemyModel>();
                if (em)
                {
                    em.gameObject.name = "enemy" + em.enemy_type;
                }
                pool.Despawn(t, pool.transform);
            }
        }
    }

    public void RemoveAllDespawn()
    {
        SpawnPool pool = PoolManager.Pools["MyGame"];
        if (pool != null)
        {
            pool.DespawnAll2();
        }
        // The pool has its models back and hands them out again, so the cache must not as well.
        m_modelCache.Clear();
    }

    private void InitDespawnedObject(Transform prefab)
    {
        // Despawned objects are parked at (-500, -500, -500).
        prefab.position = -500 * Vector3.one;
    }

    /// <summary>
    /// Holds idle, pre-built enemy models. GetAndSetEnemy takes the one it returns out of the list,
    /// and AddModelCache puts models back.
    /// </summary>
    private List<EnemyModel> m_modelCache = new List<EnemyModel>();
    public GameObject Instantiate(string key)
    {
        SpawnPool pool = PoolManager.Pools["MyGame"];
        GameObject go = pool.Spawn(key, Vector3.zero, Quaternion.identity).gameObject;
        // worldPositionStays is true, so the object keeps its spawn position after moving under
        // the pool.
        go.transform.SetParent(pool.transform, true);
        return go;
    }

    public void RestParent(Transform t)
    {
        SpawnPool pool = PoolManager.Pools["MyGame"];
        t.SetParent(pool.transform);
    }

    public GameObject Instantiate(string key, Vector3 pos, Quaternion rotation)
    {
        SpawnPool pool = PoolManager.Pools["MyGame"];
        GameObject go = pool.Spawn(key, pos, rotation).gameObject;
        go.transform.SetParent(pool.transform, true);
        return go;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// 缓存所有enemys_ID
    /// </summary>
    private void LoadEnemysCache()
    {
        // Each enemy_endless row adds enemy_nub models. For example, a row with enemy_nub 3 puts
        // three models in the cache.
        int len_ = enemy_endless.Instance().num();
        for (int i = 0; i < len_; i++)
        {
            string endenmy_ID = enemy_endless.Instance().get(i, "enemy_ID");
            int nums = enemy_endless.Instance().getIntById(endenmy_ID, "enemy_nub");
            //预先产生一堆EnemyModel。
            for (int j = 0; j < nums; j++)
            {
                EnemyModel em = CreateEnemy(endenmy_ID);
                AddModelCache(em);
            }
        }
    }

    public EnemyModel CreateEnemy(string enemy_ID)
    {
        string id = enemy.Instance().getById(enemy_ID, "enemy_model");
        if (id.Equals("-1"))
        {
            LogSystem.Logger.LogError("can not find enemy enmey_ID=" + enemy_ID);
        }

        // The spawn key is "enemy" plus the model id. For example, model "7" needs a PREFEB_CONFIG
        // row named "enemy7".
        Transform parentTrans = Instance.Instantiate("enemy" + id).transform;     //根据怪物模型对应的敌人数据进行实例化相应的模型对象
        parentTrans.position = Vector3.one * -255;

        EnemyModel target = parentTrans.GetComponent<EnemyModel>();
        target.CreateEnemy(enemy_ID);

        // The controller is assigned while the animator stays disabled and its object inactive.
        target.Animator.runtimeAnimatorController = AnimatorCommon.Instance.GetAnimator(target.enemy_type);//添加动画管理控制器
        target.Animator.enabled = false;
        target.Animator.gameObject.SetActive(false);

        return target;
    }

    public EnemyModel GetAndSetEnemy(string enemy_ID)
    {

        int enemy_type = enemy.Instance().getIntById(enemy_ID, "enemy_type");
        string id = enemy.Instance().getById(enemy_ID, "enemy_model");
        if (enemy_type == -1)
        {
            LogSystem.Logger.LogError("can not find enemy enmey_ID=" + enemy_ID);
        }

        EnemyModel targetModel = null;
        bool isFind = false;
        // The first model matching both enemy_type and enemy_model is reused and reactivated, and
        // SetData rebinds it to the requested id.
        for (int i = 0; i < m_modelCache.Count; i++)
        {
            targetModel = m_modelCache[i];
            if (targetModel.enemy_type == enemy_type && targetModel.enemy_model == id)
            {
                if (!targetModel.gameObject.activeSelf)
                {
                    targetModel.gameObject.SetActive(true);
                }

                targetModel.SetData(enemy_ID);
                isFind = true;
                break;
            }
        }

        if (isFind)
        {
            // The list is changed after the loop ends. Removing the model means it can't be handed
            // out twice while the caller holds it.
            m_modelCache.Remove(targetModel);
        }
        else
        {
            // A cache miss builds a fresh model, and it is not added to the list.
            targetModel = CreateEnemy(enemy_ID);
        }

        return targetModel;
    }

    public void AddModelCache(EnemyModel e)
    {
        // The Contains check stops one model from being listed twice, which would let
        // GetAndSetEnemy hand it to two callers.
        if (!m_modelCache.Contains(e))
        {
            m_modelCache.Add(e);
        }


    }
}
