/*
 * Holds a mercenary's ids, current stats, and hero, weapon and item data objects, which the two
 * Init overloads create and load.
 */
using UnityEngine;

/// <summary>
/// 角色相关信息获取加载
/// </summary>
public class MercenaryData : MonoBehaviour
{
    public int m_MercenaryID;
    public int m_MercenaryWeaponID;

    public float Mercenary_CurLevel;//当前等级
    public float Mercenary_CurHP;//当前血量
    public float Mercenary_CurEXP;//当前经验
    public float Mercenary_Damage;

    public HeroData m_MercenaryData;   //BaseHeroData

    public WeaponData m_WeaponData;//武器数据

    public ItemUseData m_itemData;
    void Awake()
    {
        m_MercenaryID = 0;
    }
    void OnDestroy()
    {

    }

    void Start()
    {

    }

    /// <summary>
    /// Creates the three data objects and loads a fixed item id.
    /// </summary>
    void Init()
    {
        m_MercenaryData = new HeroData();
        m_WeaponData = new WeaponData();
        m_itemData = new ItemUseData();
        m_itemData.LoadDataById("401");
    }
    /// <summary>
    /// Needs the objects created by the parameterless Init; ids are passed as strings, and only the
    /// first item id is used, so an empty array throws.
    /// </summary>
    void Init(int _ID, int _level, int _weaponID, int[] _itemsID)
    {
        m_MercenaryData.LoadHeroData(_ID);
        m_WeaponData.LoadDataById(_weaponID + "");
        m_itemData.LoadDataById(_itemsID[0] + "");
    }
}
