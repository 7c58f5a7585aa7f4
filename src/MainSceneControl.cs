/*
 * Lazily creates and caches one instance of each assigned UI prefab and points its Canvas at the
 * main camera. Awake publishes the component through the static Instance so other code can request
 * panels, and OnDestroy clears the prefab references and Instance. Each public getter checks its
 * cached field, calls InstantiatePrefab only when the field is null, and returns the cached
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainSceneControl : MonoBehaviour {

    //camera
    public Camera MainCamera;

    //UIPrefab
    public GameObject ShopPrefab;
    public GameObject MissionPrefab;
    public GameObject RankPrefab;
    public GameObject ItemPrefab;
    public GameObject EquipPrefab;
    public GameObject WeaponPrefab;
    public GameObject RolePrefab;
    public GameObject LevelPrefab;

    /// <summary>
    /// Each cache field stays null until its getter first succeeds; with Unity's null comparison a
    /// destroyed panel also reads as null, so its getter builds a new one.
    /// </summary>
    private GameObject shopUI = null;//store shop prefab
    private GameObject missionUI = null;//store mission prefab
    private GameObject rankUI = null;//store rank prefab
    private GameObject itemUI = null;
    private GameObject equipUI = null;
    private GameObject weaponUI = null;
    private GameObject roleUI = null;
    private GameObject levelUI = null;

    //instance
    public static MainSceneControl Instance;

    /// <summary>
    /// 释放内存
    /// </summary>
    void OnDestroy()
    {
        // The references are cleared through the static Instance, which Awake set to this
        // component.
        Instance.MainCamera = null;

        Instance.ShopPrefab = null;
        Instance.MissionPrefab = null;
        Instance.RankPrefab = null;
        Instance.ItemPrefab = null;
        Instance.EquipPrefab = null;
        Instance.WeaponPrefab = null;
        Instance.RolePrefab = null;
        Instance.LevelPrefab = null;

        Instance = null;
    }

    /// <summary>
    /// set instance
    /// </summary>
    void Awake()
    {
        // Whichever MainSceneControl runs Awake last becomes the one Instance refers to.
        Instance = this;
    }

    /// <summary>
    /// 显示页面
    /// </summary>
    /// <returns></returns>
    public GameObject InstantiateShop()
    {

        if (shopUI == null)
        {
            // If ShopPrefab is unassigned this stores null, so every later call tries again and
            // returns null.
            shopUI = InstantiatePrefab(ShopPrefab);
        }

        return shopUI;

    }

    public GameObject InstantiateMission()
    {
        if (missionUI == null)
        {
            missionUI = InstantiatePrefab(MissionPrefab);
        }

        return missionUI;
    }

    public GameObject InstantiateRank()
    {
        if (rankUI == null)
        {
            rankUI = InstantiatePrefab(RankPrefab);
        }

        return rankUI;
    }

    public GameObject InstantiateItem()
    {
        if (itemUI == null)
        {
            itemUI = InstantiatePrefab(ItemPrefab);
        }

        return itemUI;
    }

    public GameObject InstantiateEquip()
    {
        if (equipUI == null)
        {
            equipUI = InstantiatePrefab(EquipPrefab);
        }

        return equipUI;
    }

    public GameObject InstantiateWeapon()
    {
        if (weaponUI == null)
        {
            weaponUI = InstantiatePrefab(WeaponPrefab);
        }

        return weaponUI;
    }

    public GameObject InstantiateRole()
    {
        if (roleUI == null)
        {
            roleUI = InstantiatePrefab(RolePrefab);
        }

        return roleUI;
    }

    /// <summary>
    /// 初始化关卡页面
    /// </summary>
    /// <returns></returns>
    public GameObject InstantiateLevel()
    {
        if (levelUI == null)
        {
            levelUI = InstantiatePrefab(LevelPrefab);
        }

        return levelUI;
    }

    /// <summary>
    /// 通过外部传入的预设生成实体
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    GameObject InstantiatePrefab(GameObject prefab)
    {
        if (prefab != null)
        {
            GameObject ui = Instantiate(prefab);
            // The prefab's root must carry a Canvas; otherwise GetComponent returns null and this
            // line throws NullReferenceException.
            ui.GetComponent<Canvas>().worldCamera = MainCamera;
            return ui;
        }
        else
        {
            // Callers get null when no prefab is assigned, and the getter leaves its cache empty.
            return null;
        }
    }
}
