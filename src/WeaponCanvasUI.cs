/*
 * Drives the weapon detail screen: it shows the selected weapon's model, name, stars, combat
 * power, price and the buttons that fit its state. Awake caches every child widget by hierarchy
 * path, so those paths must match the prefab. OnEnable resets the panels, draws once through
 * SetUiData, then subscribes to events and button clicks that OnDisable removes again. SetUiData
 * is the single redraw routine. Refresh, player-data-change and back events all lead to it, while
 * the buttons and toggles hand their actions to WeaponDataManager and BuyManager.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CfgData;

public class WeaponCanvasUI : MonoBehaviour
{

    private Text m_typeName;
    private Text m_weaponName;

    private Transform[] m_startArray;

    private Text m_weaponLevel;

    private Text m_introduceWeapon;
    private Text m_power;

    private Toggle m_curToggle;
    private Toggle m_maxToggle;

    //武器相关
    private GameObject m_gun;
    private GameObject m_gunModel;

    //根据状态显示的界面
    private Button m_dressWeapon;
    private Image m_dressedWeapon;

    private Button m_upgradeWeapon;
    private GameObject m_redTipGo;

    private Image m_maxlevelWeapon;

    private Button m_buyWeapon;
    private Image m_nohaveWeapon;

    private GameObject m_weaponUpgradeGo;
    private GameObject m_weaponInfoGo;

    private Image m_lockImage;
    private AudioSource m_audio;

    private GameObject m_itemGetGo;

    //根据状态显示的特殊解锁方式展示
    private GameObject m_payGo;
    private GameObject m_signGo;
    private GameObject m_wujinGo;
    private GameObject m_xinbinGo;
    private BuyManager.KindsInfo m_info;
    private Text m_needDiamondText;

    private int m_weaponID;
    // Use this for initialization
    void Awake()
    {
        // Every click handler below passes this source to AudioMusicManager, and OnEnable and
        // OnDisable clear its clip.
        m_audio = GetComponent<AudioSource>();

        //获取ui
        m_typeName = transform.Find("weaponInfoPanel/name/typeNameText").GetComponent<Text>();
        m_weaponName = transform.Find("weaponInfoPanel/name/weaponNameText").GetComponent<Text>();
        // GetComponentsInChildren includes the "start" object itself at index 0, followed by its
        // child stars in hierarchy order.
        m_startArray = transform.Find("weaponInfoPanel/start").GetComponentsInChildren<Transform>();
        m_weaponLevel = transform.Find("weaponInfoPanel/level/weaponlevelText").GetComponent<Text>();
        m_introduceWeapon = transform.Find("weaponInfoPanel/introduce/weaponText").GetComponent<Text>();
        m_power = transform.Find("weaponInfoPanel/info/fireText").GetComponent<Text>();
        // Searched in the whole scene rather than under this canvas; the preview model is parented
        // to this object.
        m_gunModel = GameObject.Find("gun");

        //比较飞蝶
        m_curToggle = transform.Find("weaponInfoPanel/vs/curToggle").GetComponent<Toggle>();
        m_maxToggle = transform.Find("weaponInfoPanel/vs/maxToggle").GetComponent<Toggle>();

        //装备按钮
        m_dressWeapon = transform.Find("weaponInfoPanel/dress/dressButton").GetComponent<Button>();
        m_dressedWeapon = transform.Find("weaponInfoPanel/dress/dressedImage").GetComponent<Image>();

        //可升级按钮
        m_upgradeWeapon = transform.Find("weaponInfoPanel/upgrade/upgradeButton").GetComponent<Button>();
        m_redTipGo = transform.Find("weaponInfoPanel/upgrade/upgradeButton/redTip").gameObject;

        m_maxlevelWeapon = transform.Find("weaponInfoPanel/upgrade/maxlevelImage").GetComponent<Image>();

        //购买按钮
        m_buyWeapon = transform.Find("weaponInfoPanel/nohave/buyButton").GetComponent<Button>();
        m_nohaveWeapon = transform.Find("weaponInfoPanel/nohave/nohaveImage").GetComponent<Image>();

        m_weaponUpgradeGo = transform.Find("weaponUpgradePanel").gameObject;
        m_weaponInfoGo = transform.Find("weaponInfoPanel").gameObject;

        m_itemGetGo = transform.Find("ItemGetUi").gameObject;
        // Hidden until ShowItemSourceOfGet opens it.
        m_itemGetGo.SetActive(false);

        m_payGo = transform.Find("weaponInfoPanel/special/pay").gameObject;
        m_signGo = transform.Find("weaponInfoPanel/special/sign").gameObject;
        m_wujinGo = transform.Find("weaponInfoPanel/special/wujin").gameObject;
        m_xinbinGo = transform.Find("weaponInfoPanel/special/xinbin").gameObject;

        m_needDiamondText = transform.Find("weaponInfoPanel/nohave/buyButton/diamond/numText").GetComponent<Text>();
    }

    private void OnEnable()
    {

        // Start each visit on the info panel with the preview visible and no leftover popup or
        // upgrade panel.
        m_audio.clip = null;
        m_gunModel.SetActive(true);

        m_itemGetGo.SetActive(false);
        m_weaponUpgradeGo.SetActive(false);
        m_weaponInfoGo.SetActive(true);

        // Runs before the toggle listeners are attached, so setting isOn here does not fire
        // CompareLeve or CompareMax on the first draw.
        SetUiData();

        // Every registration here has a matching removal in OnDisable, so re-enabling the screen
        // does not stack handlers.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromWeapon);

        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, SetUiData);

        vp_GlobalEvent<int>.Register(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, OnDataChange);

        m_curToggle.onValueChanged.AddListener(CompareLeve);
        m_maxToggle.onValueChanged.AddListener(CompareMax);

        m_dressWeapon.onClick.AddListener(DressWeapon);
        m_upgradeWeapon.onClick.AddListener(UpgradeWeapon);
        m_buyWeapon.onClick.AddListener(BuyWeapon);

        // Sends the guide step one second after opening, which gives the screen a moment to finish
        // appearing.
        TimerUtil.In(1f, () =>
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 38);
        });

        // Returning with this flag set opens the upgrade panel directly instead of the info panel,
        // and completes the same guide step that UpgradeWeapon completes.
        if(GlobalData.m_exitToWeapon)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 36);
            m_weaponUpgradeGo.SetActive(true);
            m_weaponInfoGo.SetActive(false);
        }
    }

    private void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, SetUiData);
        vp_GlobalEvent<int>.Unregister(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromWeapon);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, OnDataChange);
        m_curToggle.onValueChanged.RemoveAllListeners();
        m_maxToggle.onValueChanged.RemoveAllListeners();

        m_dressWeapon.onClick.RemoveAllListeners();
        m_upgradeWeapon.onClick.RemoveAllListeners();
        m_buyWeapon.onClick.RemoveAllListeners();

        m_audio.clip = null;
        // Runs after all handlers are removed, so reloading weapon data here cannot trigger a
        // redraw of this hidden screen.
        PlayerDataManager.GetInstance().initWeapenData();
    }

    private void OnDataChange()
    {
        SetUiData();
    }

    /// <summary>
    /// Hides the 3D gun while the item popup is open so it does not draw over the popup. The close
    /// button brings it back.
    /// </summary>
    private void ShowItemSourceOfGet(int id)
    {
        m_itemGetGo.SetActive(true);
        m_gunModel.SetActive(false);
        ItemGet itemGet = m_itemGetGo.GetComponent<ItemGet>();
        itemGet.setData(id);

        Button closeBtn = itemGet.transform.Find("Panel/Button").GetComponent<Button>();
        // The handler clears the close button's listeners when clicked, so the next call can add a
        // fresh one.
        closeBtn.onClick.AddListener(() =>
        {
            m_gunModel.SetActive(true);
            closeBtn.onClick.RemoveAllListeners();
        });
    }

    /// <summary>
    /// The back event first leaves the upgrade panel for the info panel and redraws it. Only a back
    /// event from the info panel leaves the weapon screen.
    /// </summary>
    private void backFromWeapon()
    {
        if (m_weaponUpgradeGo.activeSelf)
        {
            m_weaponUpgradeGo.SetActive(false);
            m_weaponInfoGo.SetActive(true);
            SetUiData();
        }
        else
        {
            MainFunc.back();
        }
    }

    /// <summary>
    /// Hides every state widget and star first. The branches below then switch on only the ones
    /// that apply, so nothing from the previous weapon stays visible.
    /// </summary>
    private void SetUiData()
    {
        m_dressWeapon.gameObject.SetActive(false);
        m_dressedWeapon.gameObject.SetActive(false);
        m_upgradeWeapon.gameObject.SetActive(false);
        m_maxlevelWeapon.gameObject.SetActive(false);
        m_buyWeapon.gameObject.SetActive(false);
        m_nohaveWeapon.gameObject.SetActive(false);

        m_signGo.SetActive(false);
        m_payGo.SetActive(false);
        m_wujinGo.SetActive(false);
        m_xinbinGo.SetActive(false);

        for (int i = 0; i < m_startArray.Length; i++)
        {
            m_startArray[i].gameObject.SetActive(false);
        }

        //读取配置表数据
        m_weaponID = 1000 + (WeaponDataManager.instance.m_currentWeaponType + 1) * 100 + WeaponDataManager.instance.m_currentUiWeapon + 1;
        int shopId = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "wpn_shop_ID");
        m_info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)shopId);

        // VIP players see the price multiplied by the discount factor. For example, a price of 100
        // with a factor of 0.8 displays "80". A non-integer result shows its decimals.
        float fNum = (float)m_info.goodPrice;
        if (VipManage.GetInstance().GetIsBuyVip())//是vip
        {
            fNum = fNum * VipManage.GetInstance().GetDiamondDiscount();
        }
        
        m_needDiamondText.text = fNum.ToString();

        ShowRedState();

        string m_weaponModel = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_model");

        // Destroys the previous preview so only one model hangs under the gun root. The new one is
        // loaded from Resources/items by the config's model name.
        Destroy(m_gun);
        m_gun = Instantiate(Resources.Load("items/" + m_weaponModel)) as GameObject;
        m_gun.transform.SetParent(m_gunModel.transform);
        m_gun.transform.localPosition = Vector3.zero;
        m_gun.transform.localEulerAngles = Vector3.zero;

        m_gun.transform.localScale = new Vector3(1f, 1f, 1f);

        // Only the root object's layer changes here; child renderers keep their own layers.
        m_gun.gameObject.layer = Layers.Enemy;

        m_typeName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_name");
        m_weaponName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "type_name");

        int power = 0;
        int level = 1;
        int star = 0;

        star = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "highest_star");
        // Index 0 is the "start" container itself, so this loop re-enables the container and then
        // the first star child stars.
        for (int i = 0; i <= star; i++)
        {
            m_startArray[i].gameObject.SetActive(true);
        }

        m_introduceWeapon.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_introduce");

        // Appends the level as three digits. With level 1, weapon 1102 gives 1102001. That ID is
        // the one used below to ask whether this weapon is equipped.
        int partID = m_weaponID * 1000 + level;
        // Power is the weapon's base combat value plus one bonus per part. In max mode each part's
        // bonus is looked up at its maximum level, otherwise at its current part ID.
        power = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "wpn_combat");


        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)//最高
        {
            for (int i = 0; i < WeaponDataManager.WEAPONPARTALLNUM; i++)
            {
                int partLevel = WeaponDataManager.instance.GetPartMaxLevel(i + 1);
                power = power + wpn_parts.Instance().getIntById(partLevel.ToString(), "wpn_combat_add");
            }
            // Assigning isOn raises onValueChanged when the value actually changes. On redraws
            // after OnEnable this can call CompareLeve or CompareMax, which reassert the mode
            // already in use.
            m_curToggle.isOn = false;
            m_maxToggle.isOn = true;
        }
        else//等级
        {
            for (int i = 0; i < WeaponDataManager.WEAPONPARTALLNUM; i++)
            {
                int partLevel = WeaponDataManager.instance.GetPartTrueID(i + 1);
                power = power + wpn_parts.Instance().getIntById(partLevel.ToString(), "wpn_combat_add");
            }
            m_curToggle.isOn = true;
            m_maxToggle.isOn = false;
        }

        m_power.text = power.ToString();

        int lastID = PlayerDataManager.GetInstance().GetFirstWeaponIDs();
        if (WeaponDataManager.instance.m_currentWeaponType == 1)
        {
            lastID = PlayerDataManager.GetInstance().GetSecondWeaponIDs();
        }
        else if (WeaponDataManager.instance.m_currentWeaponType == 2)
        {
            lastID = PlayerDataManager.GetInstance().GetThirdWeaponIDs();
        }
        // Integer division drops the last three digits, so 1102001 becomes 1102.
        lastID /= 1000;
        int compareMode = WeaponDataManager.instance.m_compareModel;

        // level is set to 1 above, so this test compares that value against WEAPONMAXLEVEL.
        if (level == WeaponDataManager.WEAPONMAXLEVEL)
        {
            m_weaponLevel.text = string.Format("Lv.Max",0);
            m_maxlevelWeapon.gameObject.SetActive(true);
            m_upgradeWeapon.gameObject.SetActive(false);
        }
        else
        {
            m_maxlevelWeapon.gameObject.SetActive(false);
            m_upgradeWeapon.gameObject.SetActive(true);
        }

        //根据武器是否装备显示不同
        if (WeaponDataManager.instance.weaponIsLocked())//武器未解锁
        {
            m_nohaveWeapon.gameObject.SetActive(true);
            m_buyWeapon.gameObject.SetActive(true);
            m_upgradeWeapon.gameObject.SetActive(false);

            if(m_weaponID == 1301)//神明有探索解锁
            {
                m_signGo.SetActive(true);
                m_payGo.SetActive(false);
                m_wujinGo.SetActive(false);
                m_xinbinGo.SetActive(false);
                m_buyWeapon.gameObject.SetActive(false);
            }

            if(m_weaponID == 1102)//飞刀是充值解锁
            {
                m_signGo.SetActive(false);
                m_wujinGo.SetActive(false);
                m_xinbinGo.SetActive(false);
                m_payGo.SetActive(true);
                m_buyWeapon.gameObject.SetActive(false);
            }

            if(m_weaponID == 1106 || m_weaponID == 1306)//五金块解锁
            {
                m_signGo.SetActive(false);
                m_wujinGo.SetActive(true);
                m_xinbinGo.SetActive(false);
                m_payGo.SetActive(false);
                m_buyWeapon.gameObject.SetActive(false);
            }
            if(m_weaponID == 1105)//新饼解锁
            {
                m_signGo.SetActive(false);
                m_wujinGo.SetActive(false);
                m_xinbinGo.SetActive(true);
                m_payGo.SetActive(false);
                m_buyWeapon.gameObject.SetActive(false);
            }
        }
        else 
        {
            // An owned weapon shows either the equipped badge or the equip button, depending on
            // whether its level-based ID is currently equipped.
            if (PlayerDataManager.GetInstance().IsEquipedWeapon(partID))//如果装备了，显示已装备，如果没装备，显示装备按钮
            {
                m_dressWeapon.gameObject.SetActive(false);
                m_dressedWeapon.gameObject.SetActive(true);

            }
            else
            {
                m_dressWeapon.gameObject.SetActive(true);
                m_dressedWeapon.gameObject.SetActive(false);
            }

            
        }

    }

    private void CompareLeve(bool isOn)
    {
        // Only the "on" event acts. The "off" event from the other toggle is ignored, so the mode
        // switches and the sound plays once per change.
        if (isOn)
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPARELEVEL);
            AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        }

    }
    private void CompareMax(bool isOn)
    {
        if (isOn)
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPAREMAX);
            AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        }

    }

    private void BuyWeapon()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
		// Buys the goods entry that the latest SetUiData resolved from the weapon's shop ID.
		BuyManager.GetInstance ().GoodBuy (m_info.kindId);
    }

    private void DressWeapon()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        WeaponDataManager.instance.weponEquip();
    }

    private void UpgradeWeapon()
    {
        // Opening the upgrade panel completes the same guide step that OnEnable completes when it
        // opens that panel directly.
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 36);
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        m_weaponUpgradeGo.SetActive(true);
        m_weaponInfoGo.SetActive(false);
    }


    //判断武器状态
    private void ShowRedState()
    {
        // The red tip on the upgrade button follows WeaponDataManager's IsWeaponUp check for the
        // weapon being shown.
        if (WeaponDataManager.instance.IsWeaponUp(m_weaponID))
        {
            m_redTipGo.SetActive(true);
        }
        else
        {
            m_redTipGo.SetActive(false);
        }

    }


    private void LookWeapon()
    {
        // Moves the weapon's obtain state from 1 to 2 and saves it. Any other state is left alone
        // and no save happens.
        if (WeaponDataManager.instance.m_curUiWeapon.m_obtainState == 1)
        {
            WeaponDataManager.instance.m_curUiWeapon.m_obtainState = 2;
            WeaponDataManager.instance.saveWeaponData();
        }
    }
}
