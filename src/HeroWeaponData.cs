using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's gun: the wpnConfig row of the gun, plus its level row in wpn_up (key gun * 1000 +
/// level, levels above 1), plus the seven parts the player has upgraded (wpn_parts rows from
/// WeaponDataManager's saved part ids), plus the hero's bonuses through PlayerAdd. Each part raises the
/// stat the weapon screen shows for it (WeaponDataManager.GetPartCurAttachAttr) and the fire power
/// and combat of every part add up, as on the weapon screen.
/// </summary>
public class HeroWeaponData : WeaponData
{
    public SpecialBulletItem BulletItem = new SpecialBulletItem();
    /// <summary>
    /// Set while a special clip is loaded; its bullets add BulletItem's damage.
    /// </summary>
    public bool m_IsLoadSpecialBullet;

    public ObscuredFloat Weapon_reload_speed;   //换弹时间
    public ObscuredFloat Weapon_recoil;         //后座力
    public ObscuredFloat aim_fov;               //开镜视野
    public ObscuredFloat aim_angle;
    public ObscuredFloat back_speed;            //后座恢复速度
    public ObscuredFloat decrease_speed;        //准星收缩速度
    public ObscuredFloat down_value;
    public ObscuredFloat increase_spped;        //准星扩散速度
    public ObscuredFloat max_value;
    public ObscuredFloat para_2;                //准星扩散系数
    public ObscuredFloat shake_value;
    public ObscuredFloat up_value;
    public ObscuredFloat spark_rate;            //每几发显示一次弹道
    public ObscuredInt spark_type;              //枪口特效类型
    public ObscuredInt is_ballistic;            //0 不显示弹道

    /// <summary>
    /// Takes a gun id ("1101") or a package id of gun * 1000 + level ("1101001", as the equipped
    /// slots hold them).
    /// </summary>
    public override void LoadDataById(string id)
    {
        wpnConfig table = wpnConfig.Instance();
        string gunKey = id;
        int level = 1;
        int packageId;
        if (!HasRow(table, id) && int.TryParse(id, out packageId) && HasRow(table, (packageId / 1000).ToString()))
        {
            gunKey = (packageId / 1000).ToString();
            level = packageId % 1000;
        }
        base.LoadDataById(gunKey);

        Weapon_reload_speed = table.getFloatById(gunKey, "reload_speed");
        Weapon_recoil = table.getFloatById(gunKey, "recoil");
        aim_fov = table.getFloatById(gunKey, "aim_fov");
        aim_angle = table.getFloatById(gunKey, "aim_angle");
        back_speed = table.getFloatById(gunKey, "back_speed");
        decrease_speed = table.getFloatById(gunKey, "decrease_speed");
        down_value = table.getFloatById(gunKey, "down_value");
        increase_spped = table.getFloatById(gunKey, "increase_spped");
        max_value = table.getFloatById(gunKey, "max_value");
        para_2 = table.getFloatById(gunKey, "para_2");
        shake_value = table.getFloatById(gunKey, "shake_value");
        up_value = table.getFloatById(gunKey, "up_value");
        spark_rate = table.getFloatById(gunKey, "spark_rate");
        spark_type = table.getIntById(gunKey, "spark_type");
        is_ballistic = table.getIntById(gunKey, "is_ballistic");

        BulletItem = new SpecialBulletItem();
        BulletItem.LoadDataById(table.getById(gunKey, "bullet_item"));

        int gunId;
        if (HasRow(table, gunKey) && int.TryParse(gunKey, out gunId))
        {
            AddLevel(gunId, level);
            AddParts(gunId);
        }
    }

    /// <summary>
    /// The hero's crit adds to the gun's crit chance and the hero's reload bonus to its reload time.
    /// Called once after each LoadDataById.
    /// </summary>
    public void PlayerAdd(HeroData hero)
    {
        if (hero == null)
        {
            return;
        }
        Weapon_crit += hero.hero_total_crit;
        Weapon_reload_speed = Mathf.Max(0f, Weapon_reload_speed + hero.hero_total_reload_speed);
    }

    /// <summary>
    /// Level 1 is the wpnConfig row itself; higher levels add their wpn_up row.
    /// </summary>
    private void AddLevel(int gunId, int level)
    {
        if (level <= 1)
        {
            return;
        }
        wpn_up table = wpn_up.Instance();
        string key = (gunId * 1000 + level).ToString();
        if (!HasRow(table, key))
        {
            return;
        }
        Weapon_fire_power += Bonus(table, key, "fire_power_add");
        Weapon_crit += Bonus(table, key, "crit_add");
        Weapon_fire_rate += Bonus(table, key, "fire_rate_add");
        Weapon_magazine_size += Mathf.RoundToInt(Bonus(table, key, "magazine_size_add"));
        Weapon_reload_speed += Bonus(table, key, "reload_speed_add");
        Weapon_accuracy += Bonus(table, key, "accuracy_add");
        Weapon_recoil += Bonus(table, key, "recoil_add");
        Weapon_all_combat += Bonus(table, key, "wpn_combat_add");
    }

    private void AddParts(int gunId)
    {
        WeaponDataManager manager = WeaponDataManager.instance;
        if (manager.m_parts == null)
        {
            return;
        }
        wpn_parts table = wpn_parts.Instance();
        for (int part = 1; part <= WeaponDataManager.WEAPONPARTALLNUM; part++)
        {
            string key = manager.GetPartID(gunId, part - 1).ToString();
            if (!HasRow(table, key))
            {
                continue;
            }
            Weapon_fire_power += Bonus(table, key, "fire_power_add");
            Weapon_all_combat += Bonus(table, key, "wpn_combat_add");
            switch ((WeaponDataManager.EN_WEAPONPART)part)
            {
                case WeaponDataManager.EN_WEAPONPART.Magazine:
                    Weapon_magazine_size += Mathf.RoundToInt(Bonus(table, key, "magazine_size_add"));
                    break;
                case WeaponDataManager.EN_WEAPONPART.GunBody:
                    Weapon_crit += Bonus(table, key, "crit_add");
                    break;
                case WeaponDataManager.EN_WEAPONPART.GunStock:
                    Weapon_recoil += Bonus(table, key, "recoil_add");
                    break;
                case WeaponDataManager.EN_WEAPONPART.GunSight:
                    Weapon_accuracy += Bonus(table, key, "accuracy_add");
                    break;
                case WeaponDataManager.EN_WEAPONPART.GunTrigger:
                    Weapon_fire_rate += Bonus(table, key, "fire_rate_add");
                    break;
                case WeaponDataManager.EN_WEAPONPART.Grip:
                    Weapon_reload_speed += Bonus(table, key, "reload_speed_add");
                    break;
            }
        }
    }
}
