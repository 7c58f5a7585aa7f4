using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 配件强化界面 (weaponCanvas/weaponUpgradePanel) for the gun shown by WeaponCanvasUI: the seven
/// parts with their levels, the chosen part's bonus now and next, and its upgrades through
/// WeaponDataManager: gold + materials with the success roll, diamonds, the paid one-key max
/// (BuyManager e_OnceMaxLevel) and a level for a watched video (UIData viewstate 2).
/// </summary>
public class WeaponPartUI : MonoBehaviour
{
    private static readonly string[] s_partNames = { "枪管", "弹匣", "枪身", "枪托", "瞄准镜", "扳机", "握把" };

    private Button[] m_partButtons;
    private Text[] m_partLevelTexts;
    private Image[] m_partIcons;
    private Text m_nameText;
    private Text m_levelText;
    private Text m_curText;
    private Text m_nextText;
    private Text m_goldText;
    private Text m_diamondText;
    private Text m_successText;
    private Text m_resultText;
    private EquipMaterItem m_materItem;
    private List<EquipMaterItem> m_materItems = new List<EquipMaterItem>();
    private Button m_upgradeButton;
    private Button m_quickButton;
    private Button m_maxButton;
    private Button m_videoButton;
    private GameObject m_maxLevelGo;

    void Awake()
    {
        Transform trans = transform;
        int count = WeaponDataManager.WEAPONPARTALLNUM;
        m_partButtons = new Button[count];
        m_partLevelTexts = new Text[count];
        m_partIcons = new Image[count];
        for (int i = 0; i < count; i++)
        {
            Transform part = trans.Find("partList/part_" + (i + 1));
            m_partButtons[i] = part.GetComponent<Button>();
            m_partLevelTexts[i] = part.Find("levelText").GetComponent<Text>();
            m_partIcons[i] = part.Find("icon").GetComponent<Image>();
        }
        m_nameText = trans.Find("info/nameText").GetComponent<Text>();
        m_levelText = trans.Find("info/levelText").GetComponent<Text>();
        m_curText = trans.Find("info/curText").GetComponent<Text>();
        m_nextText = trans.Find("info/nextText").GetComponent<Text>();
        m_goldText = trans.Find("cost/goldText").GetComponent<Text>();
        m_diamondText = trans.Find("cost/diamondText").GetComponent<Text>();
        m_successText = trans.Find("cost/successText").GetComponent<Text>();
        m_materItem = trans.Find("cost/materGrid/materItem").GetComponent<EquipMaterItem>();
        m_materItem.gameObject.SetActive(false);
        m_upgradeButton = trans.Find("upgradeButton").GetComponent<Button>();
        m_quickButton = trans.Find("quickButton").GetComponent<Button>();
        m_maxButton = trans.Find("maxButton").GetComponent<Button>();
        m_videoButton = trans.Find("videoButton").GetComponent<Button>();
        m_maxLevelGo = trans.Find("maxLevel").gameObject;
        m_resultText = trans.Find("resultText").GetComponent<Text>();
    }

    void OnEnable()
    {
        for (int i = 0; i < m_partButtons.Length; i++)
        {
            int partID = i + 1;
            m_partButtons[i].onClick.AddListener(() => ChoosePart(partID));
        }
        m_upgradeButton.onClick.AddListener(OnUpgrade);
        m_quickButton.onClick.AddListener(OnQuickUpgrade);
        m_maxButton.onClick.AddListener(OnBuyMaxLevel);
        m_videoButton.onClick.AddListener(OnWatchVideo);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshUI);
        m_resultText.text = "";
        RefreshUI();
    }

    void OnDisable()
    {
        for (int i = 0; i < m_partButtons.Length; i++)
            m_partButtons[i].onClick.RemoveAllListeners();
        m_upgradeButton.onClick.RemoveAllListeners();
        m_quickButton.onClick.RemoveAllListeners();
        m_maxButton.onClick.RemoveAllListeners();
        m_videoButton.onClick.RemoveAllListeners();
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshUI);
    }

    /// <summary>
    /// The video (UIData viewstate 2) was watched: one free level for the chosen part.
    /// </summary>
    public void viewUpgrafesuccess()
    {
        int partID = CurPart();
        if (WeaponDataManager.instance.IsWeaponPartMax(partID))
            return;
        WeaponDataManager.instance.QuickviewUpgrade(partID);
        OnLevelUp();
    }

    private static int CurPart()
    {
        return (int)WeaponDataManager.instance.CurPartIndex;
    }

    void ChoosePart(int partID)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        WeaponDataManager.instance.ChoosePart((WeaponDataManager.EN_WEAPONPART)partID);
        m_resultText.text = "";
        RefreshUI();
    }

    /// <summary>
    /// Gold and materials are checked here, because WeaponPartUpgrade charges gold as its check
    /// and takes the materials without one.
    /// </summary>
    void OnUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        WeaponDataManager manager = WeaponDataManager.instance;
        int partID = CurPart();
        if (manager.IsWeaponPartMax(partID))
            return;
        if (!PlayerDataManager.GetInstance().MoneyEnough(manager.m_curPartData.m_needGold))
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
            return;
        }
        if (!manager.CheckMater())
        {
            for (int i = 0; i < (int)manager.m_curPartData.m_reqestCount; i++)
            {
                WeaponDataManager.ST_WEAPONREQUESTINFO mater = manager.m_curPartData.m_requestMaters[i];
                if (ItemManager.instance.getItemNumById(mater.m_id) < mater.m_count)
                {
                    vp_GlobalEvent<int>.Send(EventName.ITEMSOURCEOFGETOPEN, mater.m_id);
                    return;
                }
            }
        }
        if (manager.WeaponPartUpgrade(partID))
        {
            OnLevelUp();
        }
        else
        {
            m_resultText.text = "强化失败";
            RefreshUI();
        }
    }

    void OnQuickUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        WeaponDataManager manager = WeaponDataManager.instance;
        int partID = CurPart();
        if (manager.IsWeaponPartMax(partID) || !manager.IsShowQuickUpgrade())
            return;
        if (manager.QuickPartUpgrade(partID))
            OnLevelUp();
        else
            PopUiManager.GetInstance().ShowDiamondGift((float)(int)manager.m_curPartData.m_needDiamond);
    }

    void OnBuyMaxLevel()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (WeaponDataManager.instance.IsWeaponPartMax(CurPart()))
            return;
        BuyManager.OnceUpgrade = 1;
        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_OnceMaxLevel);
    }

    void OnWatchVideo()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (WeaponDataManager.instance.IsWeaponPartMax(CurPart()))
            return;
        UIData._Instance.viewstate = 2;
        UIData._Instance.ShowAdXX();
    }

    private void OnLevelUp()
    {
        AudioMusicManager.PlayEffectByID(GameDefine.MUSIC_EQUIPLEVELUP);
        m_resultText.text = "强化成功";
        RefreshUI();
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// Reads the chosen part again (ChosePartByWeapon) before showing it.
    /// </summary>
    private void RefreshUI()
    {
        WeaponDataManager manager = WeaponDataManager.instance;
        int weaponID = manager.getWeaponId();
        int partID = CurPart();
        manager.ChosePartByWeapon(partID);
        for (int i = 0; i < m_partButtons.Length; i++)
        {
            m_partLevelTexts[i].text = "Lv." + manager.GetPartConfigID(weaponID, i + 1) % 100;
            m_partIcons[i].sprite = manager.GetPartIcon(i + 1);
        }
        for (int i = 0; i < m_materItems.Count; i++)
            m_materItems[i].gameObject.SetActive(false);

        bool isMax = manager.IsWeaponPartMax(partID);
        int level = manager.GetPartTrueID(partID) % 100;
        WeaponDataManager.EN_WEAPONPART part = (WeaponDataManager.EN_WEAPONPART)partID;
        m_upgradeButton.gameObject.SetActive(!isMax);
        m_quickButton.gameObject.SetActive(!isMax && manager.IsShowQuickUpgrade());
        m_maxButton.gameObject.SetActive(!isMax);
        m_videoButton.gameObject.SetActive(!isMax);
        m_maxLevelGo.SetActive(isMax);
        m_nameText.text = partID >= 1 && partID <= s_partNames.Length ? s_partNames[partID - 1] : "";
        m_levelText.text = isMax ? "Lv.Max" : "Lv." + level;
        m_curText.text = manager.GetPartCurAttachAttr(weaponID, 0, part).ToString();
        m_nextText.text = isMax ? "" : manager.GetPartAttachByLevel(weaponID, part, level + 1).ToString();
        m_goldText.text = isMax ? "" : manager.m_curPartData.m_needGold.ToString();
        m_diamondText.text = isMax ? "" : manager.m_curPartData.m_needDiamond.ToString();
        m_successText.text = isMax ? "" : string.Format("{0}%", Mathf.RoundToInt(Mathf.Clamp01(manager.m_curPartData.m_success) * 100));
        if (isMax)
            return;
        for (int i = 0; i < (int)manager.m_curPartData.m_reqestCount; i++)
        {
            if (i >= m_materItems.Count)
            {
                GameObject go = Instantiate(m_materItem.gameObject);
                go.transform.SetParent(m_materItem.transform.parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                m_materItems.Add(go.GetComponent<EquipMaterItem>());
            }
            // Init switches the row on and binds its button once; it was switched off above.
            m_materItems[i].InitUIByPartDAta(manager.m_curPartData.m_requestMaters[i]);
        }
    }
}
