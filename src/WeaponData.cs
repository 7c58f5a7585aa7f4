using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A weapon's numbers from the wpnConfig table, keyed by weapon id: the guns of enemies, cannons and
/// mercenaries. The player's guns are HeroWeaponData, which adds part levels and hero bonuses.
/// </summary>
public class WeaponData
{
    /// <summary>
    /// Largest spread, in degrees either way, of a weapon with accuracy 0; accuracy 1 shoots straight.
    /// </summary>
    public const float MAX_SPREAD_ANGLE = 10f;

    public ObscuredInt wpn_ID;
    /// <summary>
    /// GameDefine.EN_WPN_TYPE: 1 rifle, 2 sniper, 3 machine gun, 5 knife.
    /// </summary>
    public ObscuredInt wpn_type;
    public ObscuredInt Weapon_magazine_size;    //弹夹容量
    public ObscuredFloat Weapon_fire_rate;      //每秒射击次数
    public ObscuredFloat Weapon_fire_power;     //威力
    public ObscuredFloat Weapon_crit;           //暴击几率 0..1
    public ObscuredFloat Crit_damage;           //暴击伤害倍数
    public ObscuredFloat headshot_damage;       //爆头伤害倍数
    public ObscuredFloat Weapon_accuracy;       //精准 0..1
    public ObscuredFloat Weapon_all_combat;     //战力
    public string FireEffect;                   //枪口特效 effect/<name>
    public string wpn_model;                    //模型 items/<name>
    public string sound_fire;
    public string sound_reload;

    /// <summary>
    /// Reads the wpnConfig row of this id. With no such row the numbers are -1 and the texts "-1",
    /// which the callers take as "no weapon model" and "default muzzle effect".
    /// </summary>
    public virtual void LoadDataById(string id)
    {
        wpnConfig table = wpnConfig.Instance();
        int weaponId;
        wpn_ID = int.TryParse(id, out weaponId) ? weaponId : table.getIntById(id, "wpn_ID");
        wpn_type = table.getIntById(id, "wpn_type");
        wpn_model = table.getById(id, "wpn_model");
        FireEffect = table.getById(id, "fire_effect");
        sound_fire = table.getById(id, "sound_fire");
        sound_reload = table.getById(id, "sound_reload");
        Weapon_fire_power = table.getFloatById(id, "fire_power");
        Weapon_crit = table.getFloatById(id, "crit");
        Weapon_fire_rate = table.getFloatById(id, "fire_rate");
        Weapon_magazine_size = Mathf.RoundToInt(table.getFloatById(id, "magazine_size"));
        Weapon_accuracy = table.getFloatById(id, "accuracy");
        Crit_damage = table.getFloatById(id, "crit_damage");
        headshot_damage = table.getFloatById(id, "headshot_damage");
        Weapon_all_combat = table.getIntById(id, "wpn_combat");
    }

    /// <summary>
    /// Puts a laser sight under the slot (the LaserOwer), or reuses the one already there: a sniper's
    /// sight stays on (LaserScope type 2), other guns flash it on some shots (type 1).
    /// </summary>
    public void CreateLaser(GameObject owner, Transform slot)
    {
        if (slot == null)
        {
            return;
        }
        LaserScope scope = slot.GetComponentInChildren<LaserScope>(true);
        if (scope == null)
        {
            GameObject laser = new GameObject((owner != null ? owner.name : slot.name) + "_laser");
            laser.transform.SetParent(slot, false);
            LineRenderer line = laser.AddComponent<LineRenderer>();
            line.useWorldSpace = false;
            line.SetPosition(0, Vector3.zero);
            line.SetPosition(1, Vector3.forward);
            scope = laser.AddComponent<LaserScope>();
        }
        scope.m_laserType = (int)wpn_type == (int)GameDefine.EN_WPN_TYPE.E_SNIPE ? 2 : 1;
    }

    /// <summary>
    /// The shot direction with the weapon's spread: up to (1 - accuracy) * MAX_SPREAD_ANGLE degrees
    /// off in pitch and yaw, e.g. accuracy 0.8 gives at most 2 degrees.
    /// </summary>
    public static Quaternion GetRandomRotation(WeaponData data, Quaternion rotation)
    {
        if (data == null)
        {
            return rotation;
        }
        float spread = (1f - Mathf.Clamp01(data.Weapon_accuracy)) * MAX_SPREAD_ANGLE;
        return rotation * Quaternion.Euler(Random.Range(-spread, spread), Random.Range(-spread, spread), 0f);
    }

    /// <summary>
    /// True when the table has a row of this id.
    /// </summary>
    protected static bool HasRow(CSVReader table, string id)
    {
        return table.Datadic.ContainsKey(id);
    }

    /// <summary>
    /// A bonus column of a row: a missing row, column or empty cell adds nothing (the plain readers
    /// would give -1).
    /// </summary>
    protected static float Bonus(CSVReader table, string id, string column)
    {
        Dictionary<string, string> row;
        string text;
        if (!table.Datadic.TryGetValue(id, out row) || !row.TryGetValue(column, out text) || text == "")
        {
            return 0f;
        }
        return table.getFloatById(id, column);
    }
}
