/*
 * Drives the weapon detail screen for the weapon currently browsed in WeaponDataManager. It swaps
 * the shown gun model and fills in name, type, level, description and combat power. It also
 * compares combat power with the weapon equipped in the same slot and sets the level-up and equip
 * buttons, price, stars and browse arrows. Awake caches all UI objects by scene name, and
 * updateWeaponUi rebuilds everything on enable and on each WEAPONUIREFRESH global event. While
 * enabled, the MAINMENUBACK event aimed at this transform returns through MainFunc.back.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponMainUi : MonoBehaviour
{
    //all private obj
    Text m_textPrice;
    Text m_textTypeName;
    Text m_textName;
    Text m_textLevel;
    Text m_textDes;
    Text m_textPower;
    Text m_textPowerUp;
    Image m_imgPowerUp;
    Image m_imageWordEquip;
    Image m_imageLock;
    GameObject m_priceBoard;
    Image m_imageWpLevelBar;
    Button m_buttonLevelUp;
    Button m_buttonEquip;
    GameObject m_gunModel;
    /// <summary>
    /// Read by fixed index 0 through 9 below, so it needs at least ten entries, in that order.
    /// </summary>
    public Sprite[] m_sprite;
    GameObject[] m_star;
    Image m_buttonLeft;
    Image m_buttonRight;
    Image m_buttonMaxCompare;
    Image m_buttonLevelCompare;
    GameObject m_effectBarMax;
    GameObject m_effectButtonMax;
    GameObject _gun;
    void Awake()
    {
        // GameObject.Find searches the whole scene by name and returns only active objects, so
        // these names must be unique and their objects active when Awake runs.
        m_textPrice = GameObject.Find("TextPrice").GetComponent<Text>();
        m_textTypeName = GameObject.Find("TextTypeName").GetComponent<Text>();
        m_textName = GameObject.Find("TextWpName").GetComponent<Text>();
        m_textLevel = GameObject.Find("TextWpLevel").GetComponent<Text>();
        m_textDes = GameObject.Find("TextDes").GetComponent<Text>();
        m_textPower = GameObject.Find("TextPower").GetComponent<Text>();
        m_textPowerUp = GameObject.Find("TextPowerUp").GetComponent<Text>();
        m_imageWordEquip = GameObject.Find("ImageEquipWord").GetComponent<Image>();
        m_imgPowerUp = GameObject.Find("ImagePowerUp").GetComponent<Image>();
        m_imageLock = GameObject.Find("ImageLock").GetComponent<Image>();
        m_buttonLevelUp = GameObject.Find("ButtonLevelUp").GetComponent<Button>();
        m_buttonEquip = GameObject.Find("ButtonEquip").GetComponent<Button>();
        m_buttonRight = GameObject.Find("ButtonWpRight").GetComponent<Image>();
        m_buttonLeft = GameObject.Find("ButtonWpLeft").GetComponent<Image>();
        m_buttonLevelCompare = GameObject.Find("ButtonLevelComp").GetComponent<Image>();
        m_buttonMaxCompare = GameObject.Find("ButtonMaxComp").GetComponent<Image>();
        m_imageWpLevelBar = GameObject.Find("ImageWpLevelExp").GetComponent<Image>();
        m_effectBarMax = GameObject.Find("ef_barMax");
        m_effectButtonMax = GameObject.Find("ef_buttonMax");
        // Max-level effects start hidden and are turned on only by the max-level branch of
        // updateWeaponUi.
        m_effectBarMax.SetActive(false);
        m_effectButtonMax.SetActive(false);

        m_priceBoard = GameObject.Find("ImagePriceBoard");
        m_gunModel = GameObject.Find("gun");

        // Six star slots named ImageStar00 to ImageStar05, all hidden until a refresh shows the
        // weapon's star count.
        m_star = new GameObject[6];
        for(int i = 0; i < 6; i++)
        {
            m_star[i] = GameObject.Find("ImageStar0" + i);
            m_star[i].SetActive( false);
        }



        _gun = Instantiate(Resources.Load("items/wpn_model_M4A1")) as GameObject;
        Destroy(_gun);
    }
    void OnEnable()
    {

        // Each registration here is paired with an unregistration in OnDisable.
        vp_TargetEvent.Register(this.transform, EventName.MAINMENUBACK, backFromWeapon);

        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, updateWeaponUi);
        updateWeaponUi();
        // On every enable, after a delay of 1 through TimerUtil, sends GUIDE_START with 38.
        TimerUtil.In(1, () => {

            vp_GlobalEvent<int>.Send("GUIDE_START", 38);
            return;
        });
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, updateWeaponUi);
        vp_TargetEvent.Unregister(this.transform, EventName.MAINMENUBACK, backFromWeapon);
    }
    void initWeaponUi()
    {

    }

    void updateWeaponUi()
    {

        // Resets every element an earlier refresh may have hidden or switched on, since the
        // branches below change them only for particular states.
        m_imageWordEquip.enabled = false;
        m_imgPowerUp.enabled = true;
        m_textPowerUp.enabled = true;
        m_buttonLevelUp.enabled = true;
        m_buttonEquip.enabled = true;

        m_priceBoard.SetActive(true);
        m_effectBarMax.SetActive(false);
        m_effectButtonMax.SetActive(false);
        for (int i = 0; i < 6; i++)
        {
            m_star[i].SetActive(false);
        }

        // Weapon ids are built as 1000 + (type + 1) * 100 + index + 1, e.g. type 1 and list index
        // 2 give 1203.
        int weaponid = 1000 + (WeaponDataManager.instance.m_currentWeaponType + 1) * 100 + WeaponDataManager.instance.m_currentUiWeapon + 1;

        string model = wpnConfig.Instance().getById(weaponid.ToString(), "wpn_model");
        // A temporary instance of the configured model prefab supplies the mesh and material for
        // the on-screen gun and is then destroyed.
        _gun = Instantiate(Resources.Load("items/" + model)) as GameObject;
        m_gunModel.GetComponent<MeshFilter>().mesh = _gun.GetComponent<MeshFilter>().mesh;
        m_gunModel.GetComponent<Renderer>().material = _gun.GetComponent<Renderer>().material;
        Destroy(_gun);
        m_textName.text = wpnConfig.Instance().getById(weaponid.ToString(), "wpn_name");
        m_textTypeName.text = wpnConfig.Instance().getById(weaponid.ToString(), "type_name");

        int weaponLevel = 1;
        m_textLevel.text = "Lv." + weaponLevel;
        // Bar fill is level over WEAPONMAXLEVEL.
        m_imageWpLevelBar.fillAmount = (float)weaponLevel / WeaponDataManager.WEAPONMAXLEVEL;

        m_textDes.text = wpnConfig.Instance().getById(weaponid.ToString(), "wpn_introduce");
        int wpnlevelid = weaponid * 1000 + weaponLevel;
        // Combat power is the base config value plus the upgrade row bonus, with the row id as
        // weapon id times 1000 plus level, e.g. 1203001.
        int combat = wpnConfig.Instance().getIntById(weaponid.ToString(), "wpn_combat") + wpn_up.Instance().getIntById(wpnlevelid + "", "wpn_combat_add");
        // In max-compare mode the power comes from the max-level row, and the two compare buttons
        // swap sprites to show which mode is active.
        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)
        {
            int maxwpnlevelid = weaponid * 1000 + WeaponDataManager.WEAPONMAXLEVEL;

            combat = wpnConfig.Instance().getIntById(weaponid.ToString(), "wpn_combat") + wpn_up.Instance().getIntById(maxwpnlevelid + "", "wpn_combat_add");
            m_buttonLevelCompare.sprite = m_sprite[6];
            m_buttonMaxCompare.sprite = m_sprite[7];
         
        }
        else
        {
            m_buttonLevelCompare.sprite = m_sprite[5];
            m_buttonMaxCompare.sprite = m_sprite[8];
        }
        m_textPower.text =  combat.ToString();


        // Picks the equipped weapon in the slot matching the browsed type: the first slot by
        // default, the second for type 1, the third for type 2.
        int m_comparedId = PlayerDataManager.GetInstance().GetFirstWeaponIDs();
        if (WeaponDataManager.instance.m_currentWeaponType == 1)
             m_comparedId = PlayerDataManager.GetInstance().GetSecondWeaponIDs();
        else if (WeaponDataManager.instance.m_currentWeaponType == 2)
            m_comparedId = PlayerDataManager.GetInstance().GetThirdWeaponIDs();
        // Splits the equipped id into level and weapon id, e.g. 1203005 gives level 5 and weapon
        // 1203; max-compare mode takes the compared weapon at max level instead.
        int m_comparedLevel = m_comparedId % 1000;
        m_comparedId = m_comparedId /1000;
        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)
        {
             m_comparedLevel = WeaponDataManager.WEAPONMAXLEVEL;
        }

       
        int m_comparedCombat = wpnConfig.Instance().getIntById(m_comparedId.ToString(), "wpn_combat") + wpn_up.Instance().getIntById((m_comparedId * 1000 + m_comparedLevel) + "", "wpn_combat_add");
        // Shown unsigned; the arrow gives the direction, "down" when the equipped weapon is
        // stronger and "up" otherwise, including a tie.
        m_textPowerUp.text = Mathf.Abs(combat - m_comparedCombat).ToString();
        Sprite tempShaw = m_imgPowerUp.sprite;
        if (m_comparedCombat - combat > 0)
        {
            var tex = Resources.Load("down") as Texture2D;
            // Reuses the old sprite's rect so the arrow keeps its size.
            m_imgPowerUp.sprite = Sprite.Create(tex, tempShaw.textureRect, new Vector2(0.5f, 0.5f));
        }
        else
        {
            var tex = Resources.Load("up") as Texture2D;
            m_imgPowerUp.sprite = Sprite.Create(tex, tempShaw.textureRect, new Vector2(0.5f, 0.5f));
        }

        //hide arrow when equip and no second weapon
        if (PlayerDataManager.GetInstance().IsEquipedWeapon(wpnlevelid))
        {
            // No comparison is shown when the browsed weapon at this level is equipped, or when
            // slot two or three is empty (id not above 0) for those types.
            m_imgPowerUp.enabled = false;
            m_textPowerUp.enabled = false;
        }
        else
        {
            if (WeaponDataManager.instance.m_currentWeaponType == 1)
            {
                if (PlayerDataManager.GetInstance().GetSecondWeaponIDs() <= 0)
                {
                    m_imgPowerUp.enabled = false;
                    m_textPowerUp.enabled = false;
                }
            }
            else if (WeaponDataManager.instance.m_currentWeaponType == 2)
            {
                if (PlayerDataManager.GetInstance().GetThirdWeaponIDs() <= 0)
                {
                    m_imgPowerUp.enabled = false;
                    m_textPowerUp.enabled = false;
                }
            }
        }


        //button lvupEquipOk
        int price = 0;
        // A locked weapon shows the lock and sprites 2 and 3, hides the price board and leaves the
        // price at 0.
        if (WeaponDataManager.instance.weaponIsLocked())
        {
            //lock
            m_imageLock.enabled = true;
            m_imageWordEquip.enabled = false;
            m_buttonLevelUp.image.sprite = m_sprite[2];
            m_buttonEquip.image.sprite = m_sprite[3];
            m_priceBoard.SetActive(false);
        }
        else
        {

            
            // Upgrade cost from the current level row; negative values are clamped to 0.
            price = wpn_up.Instance().getIntById(wpnlevelid + "", "wpn_money");
            if (price < 0)
                price = 0;
            m_imageLock.enabled = false;
          
            // The equip button is disabled when this weapon is already equipped.
            if (PlayerDataManager.GetInstance().IsEquipedWeapon(wpnlevelid))
            {
                //equip

                m_buttonEquip.enabled = false;
                m_buttonEquip.image.sprite = m_sprite[1];
                m_imageWordEquip.enabled = false;
            }
            else
            {
                //NotEquip
                m_buttonEquip.image.sprite = m_sprite[9];
               
            }
            m_buttonLevelUp.image.sprite = m_sprite[4];

            
        }

        // At max level the price board is hidden and the max effects switch on; this runs after
        // the lock branch, so its sprite wins.
        if (weaponLevel == WeaponDataManager.WEAPONMAXLEVEL)
        {
            m_textLevel.text = "Lv.Max";
            m_priceBoard.SetActive(false);

            m_buttonLevelUp.image.sprite = m_sprite[0];

            m_effectBarMax.SetActive(true);
            m_effectButtonMax.SetActive(true);
        }

        // Resizes the button to the sprite just chosen, since the sprites can differ in size.
        m_buttonLevelUp.GetComponent<Image>().SetNativeSize();

        m_textPrice.text = price + "";
        // The price turns red when the player's gold, truncated to int, is below it.
        if ((int)PlayerDataManager.GetInstance().GoldMoney < price)
        {
            m_textPrice.color = new Color(255, 0, 0, 255);
        }
        else
        {
            m_textPrice.color = new Color(0, 0, 0, 255);
        }
        //star
        int star = wpnConfig.Instance().getIntById(weaponid.ToString(), "highest_star");
        // highest_star must not exceed 6, the size of m_star.
        for(int i =0; i < star; i++)
        {
            m_star[i].SetActive(true);
        }
        // Browse arrows fade to alpha 0.3 at the ends of the list, index 0 and WEAPONNUM - 1.
        if (WeaponDataManager.instance.m_currentUiWeapon == 0)
        {
            m_buttonLeft.color = new Color(255, 255, 255, 0.3f);
        }
        else
        {
            m_buttonLeft.color = new Color(255, 255, 255, 1f);
        }
        if (WeaponDataManager.instance.m_currentUiWeapon == (WeaponDataManager.WEAPONNUM - 1))
        {
            m_buttonRight.color = new Color(255, 255, 255, 0.3f);
        }
        else
        {
            m_buttonRight.color = new Color(255, 255, 255, 1);
        }

    }

    void addWeaponId(int id)
    {
        // Forwards the id to WeaponDataManager.weaponUnLock.
        WeaponDataManager.instance.weaponUnLock(id);
    }

    void backFromWeapon()
    {
        MainFunc.back();
    }
}
