/*
 * Fills one weapon card on the main menu for the loadout slot chosen by m_weaponIndexId: 1 is the
 * second slot, 2 the third, and any other value the first. It refreshes each time the object is
 * enabled. Loadout IDs from PlayerDataManager hold weapon id times 1000 plus level. The card shows
 * name, icon, level, combat power including parts, and the star count from the weapon config. An
 * empty second or third slot gets a cover and a "no weapon" text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainWeaponData : MonoBehaviour
{
    private Text m_textTypeName;
    private Text m_textName;
    private Text m_textPower;
    private Image m_imgWeaponIcon;
    public int m_weaponIndexId;                  //武器visitId
    private Text m_textLevel;
    private GameObject m_panelCover;
    private Text m_textNoWeapon2;
    /// <summary>
    /// Six star images are found in Awake, and UpdateUi enables the first highest_star of them, so
    /// that config value must not exceed six.
    /// </summary>
    private Image[] m_star;

    void Awake()
    {
        m_textTypeName = transform.Find("goodName").GetComponent<Text>();
        m_textName = transform.Find("gunName").GetComponent<Text>();
        m_textPower = transform.Find("TextWpower2").GetComponent<Text>();
        m_imgWeaponIcon = transform.Find("goodIcon").GetComponent<Image>();
        m_textLevel = transform.Find("lvText").GetComponent<Text>();
        m_panelCover = transform.Find("PanelCover").gameObject;
        m_textNoWeapon2 = transform.Find("TextNoWeapon2").GetComponent<Text>();
        m_textTypeName.text = "";
        m_star = new Image[6];
        for (int index = 0; index < m_star.Length; index ++ )
        {
            m_star[index] = transform.Find("ImageStar/ImageStar" + index).GetComponent<Image>();
        }
        // The level text starts disabled here, though UpdateUi still writes into it.
        m_textLevel.enabled = false;
    }

    void OnEnable()
    {
        UpdateUi();
    }

    void UpdateUi()
    {
        for(int i = 0; i < m_star.Length; i ++)
        {
            m_star[i].enabled = false;
        }
        m_panelCover.SetActive(false);
        // For example, 1103005 gives id 1103 and level 5; the first slot is the default before the
        // switch.
        int id = PlayerDataManager.GetInstance().GetFirstWeaponIDs() / 1000;
        int level = PlayerDataManager.GetInstance().GetFirstWeaponIDs() % 1000;
        switch (m_weaponIndexId)
        {
            case 1:
                id = PlayerDataManager.GetInstance().GetSecondWeaponIDs() / 1000;
                level = PlayerDataManager.GetInstance().GetSecondWeaponIDs() % 1000;
                // An id of 0 or below means the slot is empty, so the cover and the word-table
                // text 64 are shown.
                if(id <= 0)
                {
                    m_textNoWeapon2.text = language.Instance().get(64, "word");
                    m_panelCover.SetActive(true);
                }
                else
                {
                    m_textNoWeapon2.text = "";
                }
                break;
            case 2:
                id = PlayerDataManager.GetInstance().GetThirdWeaponIDs() / 1000;
                level = PlayerDataManager.GetInstance().GetThirdWeaponIDs() % 1000;
                if (id <= 0)
                {
                    m_textNoWeapon2.text = language.Instance().get(64, "word");
                    m_panelCover.SetActive(true);
                }
                else
                {
                    m_textNoWeapon2.text = "";
                }
                break;
        }
        if (id > 0)
        {
            m_textName.text = wpnConfig.Instance().getById(id.ToString(), "wpn_name");
            m_imgWeaponIcon.enabled = true;
            Texture2D tmpTexture = Resources.Load(wpnConfig.Instance().getById(id.ToString(), "wpn_config")) as Texture2D;
            // The sprite is cut from a fixed 470 × 170 rect at the texture's bottom-left, so icon
            // textures need at least that size.
            m_imgWeaponIcon.sprite = Sprite.Create(tmpTexture, new Rect(0, 0, 470, 170), new Vector2(0.5f, 0.5f));
            m_imgWeaponIcon.SetNativeSize();
            m_textLevel.text = "Lv." + level.ToString();
            int combat = wpnConfig.Instance().getIntById(id.ToString(), "wpn_combat");

            // Combat power is the base wpn_combat plus wpn_combat_add for each part config, parts
            // 1 through WEAPONPARTALLNUM.
            for (int index = 0; index < WeaponDataManager.WEAPONPARTALLNUM; index++)
            {
                int equipPartId = WeaponDataManager.instance.GetPartConfigID( id,index + 1);
                combat += wpn_parts.Instance().getIntById(equipPartId.ToString(), "wpn_combat_add");
            }
            m_textPower.text = combat.ToString();

            int num = wpnConfig.Instance().getIntById(id.ToString(), "highest_star");
            for (int i = 0; i < num; i ++ )
            {
                m_star[i].enabled = true;
            }
        }
        else
        {
            // For an empty slot, texts are cleared and the icon hidden; the stars were already
            // turned off at the top.
            m_textTypeName.text = "";
            m_textName.text = "";
            m_textPower.text = "";
            m_imgWeaponIcon.enabled = false;
            m_textLevel.text = "";
        }
    }

    void OnDestroy()
    {

    }
}
