/*
 * Shows one weapon stat row on the weapon screen. The row has a value text, a bar filled against
 * the stat's max-level value, a next-level bar, and an up or down arrow with the difference from
 * the weapon equipped in the same slot. updateUi does all the work. It runs when the component is
 * enabled and again on every WEAPONUIREFRESH global event while enabled. It reads the selected
 * weapon, level and compare mode from WeaponDataManager and the equipped ids from
 * PlayerDataManager, and m_dataId picks which of the eight stats this instance shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponDataSingle : MonoBehaviour
{
   
    Image m_barUp;
    Image m_bar;
    Text m_textBase;
    Text m_textUp;
    Image m_imgCompare;
    /// <summary>
    /// Top upgrade level: it forms the max-level row id, and once the current level reaches it the
    /// next-level bar is emptied.
    /// </summary>
    static int MAXLEVEL = 40;
    /// <summary>
    /// Config column names, indexed by m_dataId; wpn_up rows use the same name with an "_add"
    /// suffix.
    /// </summary>
    public static string[] m_useField = { "fire_power", "penetrate", "crit", "fire_rate" , "magazine_size" , "reload_speed" , "accuracy" , "recoil"};
    public int m_dataId;
    /// <summary>
    /// Maps m_dataId to the EN_WEAPONPART value passed to the part-attribute queries, e.g. m_dataId
    /// 3 ("fire_rate") uses part 6; index 0 is never read because that row uses the weapon attack
    /// queries.
    /// </summary>
    int[] m_fieldArray = { 0, 1, 3, 6, 2 , 7 , 5 , 4};
    // Use this for initialization
    void Awake()
    {
        m_bar = transform.Find("barPower").GetComponent<Image>();
        m_barUp = transform.Find("barPowerUp").GetComponent<Image>();
        m_textBase = transform.Find("Text").GetComponent<Text>();
        m_textUp = transform.Find("TextSpeedUp").GetComponent<Text>();
        m_imgCompare = transform.Find("ImageUpOrDown").GetComponent<Image>();
        m_imgCompare.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        updateUi();
        // Registered after the first refresh; OnDisable and OnDestroy both unregister, so a hidden
        // row stops reacting to refreshes.
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, updateUi);
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, updateUi);
    }

    void updateUi()
    {
        // Re-enabled on every refresh because the end of this method may have hidden them for an
        // equipped weapon or an empty slot.
        m_imgCompare.enabled = true;
        m_textUp.enabled = true;
        int weaponid = WeaponDataManager.instance.getWeaponId();
        // Upgrade rows are keyed as weapon id times 1000 plus level, e.g. weapon 1203 at level 5
        // gives 1203005.
        int wpnlevelid = weaponid * 1000 + WeaponDataManager.instance.getCurrentWeaponLevel();
        int MAXWPNLEVELID = weaponid * 1000 + MAXLEVEL;
        float basedata = wpnConfig.Instance().getFloatById(weaponid + "", m_useField[m_dataId]);
        float m_baseAttack = basedata + wpn_up.Instance().getFloatById(wpnlevelid + "", m_useField[m_dataId] + "_add");
        float m_upAttack = basedata + wpn_up.Instance().getFloatById(((wpnlevelid + 1)) + "", m_useField[m_dataId] + "_add");
        float m_MaxWpAttack = basedata + wpn_up.Instance().getFloatById(MAXWPNLEVELID + "",   m_useField[m_dataId] + "_add");
        // The table values above are replaced here by WeaponDataManager queries; m_upAttack keeps
        // its table value and only feeds the next-level bar.
        if (m_dataId == 0)
        {
            m_baseAttack = basedata + WeaponDataManager.instance.GetWeaponCurAttack(weaponid, WeaponDataManager.instance.m_currentDataIndex);
            m_MaxWpAttack = basedata + WeaponDataManager.instance.GetWeaponMaxAttack(weaponid);
        }
        else
        {
            m_baseAttack = basedata + WeaponDataManager.instance.GetPartCurAttachAttr(weaponid, WeaponDataManager.instance.m_currentDataIndex, (WeaponDataManager.EN_WEAPONPART)m_fieldArray[m_dataId]);
            m_MaxWpAttack = basedata + WeaponDataManager.instance.GetPartMaxAttachAttr(weaponid, (WeaponDataManager.EN_WEAPONPART)m_fieldArray[m_dataId]);
        }

        // Values with a fractional part show two decimals, e.g. 12.345 shows "12.35", while a
        // whole number shows as "12".
        if (m_baseAttack.ToString().Contains("."))
        {
            m_textBase.text = m_baseAttack.ToString("F2");
        }
        else
        {
            m_textBase.text = m_baseAttack.ToString();
        }
      
        //比较数据计算
        int m_levelWeaponType = -1;
        int comapareid = PlayerDataManager.GetInstance().GetFirstWeaponIDs();
        // Equipped ids carry the level in their last three digits, so /1000 drops it and %10 keeps
        // the weapon's last digit; e.g. 1203005 gives 3, minus 1 is index 2, and slots two and
        // three add WEAPONNUM once or twice.
        m_levelWeaponType = comapareid / 1000 % 10 - 1;
        if (WeaponDataManager.instance.m_currentWeaponType == 1)
        {
            comapareid = PlayerDataManager.GetInstance().GetSecondWeaponIDs();
            m_levelWeaponType = comapareid / 1000 % 10 - 1;
            m_levelWeaponType += WeaponDataManager.WEAPONNUM;
        }
        else if (WeaponDataManager.instance.m_currentWeaponType == 2)
        {
            comapareid = PlayerDataManager.GetInstance().GetThirdWeaponIDs();
            m_levelWeaponType = comapareid / 1000 % 10 - 1;
            m_levelWeaponType += WeaponDataManager.WEAPONNUM * 2; ;
        }

        // Splits the equipped id into level and weapon id, e.g. 1203005 into 5 and 1203.
        int comparelevelid = comapareid % 1000;
        comapareid = comapareid / 1000;
        // Fill ratio against the max-level value, e.g. 30 of 60 fills half the bar.
        m_bar.fillAmount = m_baseAttack / m_MaxWpAttack;
        m_barUp.fillAmount = m_upAttack / m_MaxWpAttack;
        if (WeaponDataManager.instance.getCurrentWeaponLevel() == MAXLEVEL )
        {
            m_barUp.fillAmount = 0;
        }

        basedata = wpnConfig.Instance().getFloatById(comapareid + "", m_useField[m_dataId]);
        float m_compareMax = basedata + wpn_up.Instance().getFloatById((comapareid * 1000 + comparelevelid) + "", m_useField[m_dataId] + "_add");
        // In max-compare mode both sides use their maximum: the shown value and bar become the max
        // value, and the compared weapon is also taken at its max.
        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)
        {
            //new big atk
            if (m_baseAttack.ToString().Contains("."))
            {
                m_textBase.text = m_MaxWpAttack.ToString("F2");
            }
            else
            {
                m_textBase.text = m_MaxWpAttack.ToString();
            }
            m_baseAttack = m_MaxWpAttack;
            m_bar.fillAmount = 1;
            if (m_dataId == 0)
            {
                m_compareMax = basedata + WeaponDataManager.instance.GetWeaponMaxAttack(comapareid);
            }
            else
            {
                m_compareMax = basedata + WeaponDataManager.instance.GetPartMaxAttachAttr(comapareid,(WeaponDataManager.EN_WEAPONPART)m_fieldArray[m_dataId]);
            }
        }
        else
        {

            if (m_dataId == 0)
            {
                m_compareMax = basedata + WeaponDataManager.instance.GetWeaponCurAttack(comapareid,m_levelWeaponType);
            }
            else
            {
                m_compareMax = basedata + WeaponDataManager.instance.GetPartCurAttachAttr(comapareid, m_levelWeaponType, (WeaponDataManager.EN_WEAPONPART)m_fieldArray[m_dataId]);
            }
        }

        // The difference is shown unsigned, and the arrow carries the direction.
        float CompareAtk = Mathf.Abs(m_baseAttack - m_compareMax);
        if (CompareAtk.ToString().Contains("."))
        {
            m_textUp.text = CompareAtk.ToString("F2");
        }
        else
        {
            m_textUp.text = CompareAtk.ToString();
        }
        // The "down" arrow appears when the equipped weapon scores higher and "up" otherwise,
        // including a tie; new sprites reuse the current sprite's rect so the arrow keeps its
        // size.
        Sprite org = m_imgCompare.sprite;
        //sprite sp UpOrDown
        if (m_compareMax - m_baseAttack > 0)
        {
            var tex = Resources.Load("down") as Texture2D;
            m_imgCompare.sprite = Sprite.Create(tex, org.textureRect, new Vector2(0.5f, 0.5f));
        }
        else
        {
            var tex = Resources.Load("up") as Texture2D;
            m_imgCompare.sprite = Sprite.Create(tex, org.textureRect, new Vector2(0.5f, 0.5f));
        }
        //不显示升级情况
        if (PlayerDataManager.GetInstance().IsEquipedWeapon(wpnlevelid))
        {
            // No comparison is shown when the selected weapon at this level is the equipped one,
            // or when the second or third slot holds nothing (id not above 0).
            m_imgCompare.enabled = false;
            m_textUp.enabled = false;
        }
        else
        {
            if (WeaponDataManager.instance.m_currentWeaponType == 1)
            {
                if (PlayerDataManager.GetInstance().GetSecondWeaponIDs() <= 0)
                {
                    m_imgCompare.enabled = false;
                    m_textUp.enabled = false;
                }
            }
            else if (WeaponDataManager.instance.m_currentWeaponType == 2)
            {
                if (PlayerDataManager.GetInstance().GetThirdWeaponIDs() <= 0)
                {
                    m_imgCompare.enabled = false;
                    m_textUp.enabled = false;
                }
            }
            
        }
        //show as %
        if (m_dataId == 1 || m_dataId == 2)
        {
            // Penetrate and crit are stored as fractions, e.g. 0.25 displays as "25.0%"; this runs
            // last, so it overrides the earlier text for these rows.
            m_baseAttack *= 100;
            CompareAtk *= 100;
            m_textBase.text = m_baseAttack.ToString("F1") + "%";
            m_textUp.text = CompareAtk.ToString("F1") + "%";
        }

    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, updateUi);
    }
}
