/*
 * Fills a role info board with the player's combat total, attribute values and play statistics
 * each time it is enabled, then shows the attribute page. Awake caches each Text and panel by
 * hierarchy path. Because Awake runs before OnEnable, those references are ready for the first
 * UpdateUI. ShowCurInfo switches between the attribute panel and the statistics panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class PlayerDetail : MonoBehaviour {

    //用以区分是角色属性界面还是游戏数据界面
    private int curInfoId = 0;
    private Transform m_properPanel;
    private Transform m_statisPanel;
    private Text m_fightInfoText;
    private Text m_hpGreenInfo;
    private Text m_defenseGreenInfo;
    private Text m_speedGreenInfo;
    private Text m_criGreenInfo;
    private Text m_weapenGreenInfo;
    private Text m_itemPowerGreenInfo;
    private Text m_itemCdGreenInfo;
    private Text m_killGreenInfo;
    private Text m_headShootGreenInfo;
    private Text m_levelStarGreenInfo;
    private Text m_passLevelGreenInfo;
    private Text m_maxLevelGreenInfo;
    private Text m_levelFailGreenInfo;
    private Text m_maxKillGreenInfo;

    void Awake()
    {
        // The paths are relative to this object, and a renamed or moved child makes Find return
        // null, so the GetComponent call on it fails.
        m_properPanel = transform.Find("roleInfoBoard/PanelPropertyInfo");
        m_statisPanel = transform.Find("roleInfoBoard/PanelStatisInfo");
        m_fightInfoText = transform.Find("roleInfoBoard/fightInfoText").GetComponent<Text>();
        m_hpGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextHp/hpInfoPanel/greenInfo").GetComponent<Text>();
        m_defenseGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextDef/defenseInfoPanel/greenInfo").GetComponent<Text>();
        m_speedGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextSpeed/moveInfoPanel/greenInfo").GetComponent<Text>();
        m_criGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextCri/criInfoPanel/greenInfo").GetComponent<Text>();
        m_weapenGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextWapenHurt/weapenhurtPanel/greenInfo").GetComponent<Text>();
        m_itemPowerGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextItemPower/itemPowerPanel/greenInfo").GetComponent<Text>();
        m_itemCdGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextItemCd/itemCdPanel/greenInfo").GetComponent<Text>();
        m_killGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextKill/killInfoPanel/greenInfo").GetComponent<Text>();
        m_headShootGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextHeadShoot/headShootInfoPanel/greenInfo").GetComponent<Text>();
        m_levelStarGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextLevelStar/levelStarInfoPanel/greenInfo").GetComponent<Text>();
        m_passLevelGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextPassLevel/passLeveltPanel/greenInfo").GetComponent<Text>();
        m_maxLevelGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextMaxLevel/maxLevelPanel/greenInfo").GetComponent<Text>();
        m_levelFailGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextLevelFail/levelFailPanel/greenInfo").GetComponent<Text>();
        m_maxKillGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextMaxKill/maxKillPanel/greenInfo").GetComponent<Text>();
    }

    /// <summary>
    /// Data is read again on every enable, so the board is current each time it opens.
    /// </summary>
    void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        PlayerDataManager m_playerDataManger = PlayerDataManager.GetInstance();
        StringBuilder m_strbld = new StringBuilder();
        float fightnum = 0.0f;
        
        // Only slots whose weapon ID is positive add their combat value, and the fixed indexes
        // need m_weaponData to hold at least three entries. The hero's equipment bonus is added
        // when hero_ID is non-zero.
        if (PlayerDataManager.GetInstance().m_weaponData[0].wpn_ID > 0)
        {
            fightnum += PlayerDataManager.GetInstance().m_weaponData[0].Weapon_all_combat;
        }
        if (PlayerDataManager.GetInstance().m_weaponData[1].wpn_ID > 0)
        {
            fightnum += PlayerDataManager.GetInstance().m_weaponData[1].Weapon_all_combat;
        }
        if (PlayerDataManager.GetInstance().m_weaponData[2].wpn_ID > 0)
        {
            fightnum += PlayerDataManager.GetInstance().m_weaponData[2].Weapon_all_combat;
        }
        if(PlayerDataManager.GetInstance().m_playerData.hero_ID != 0)
        { 
           fightnum += PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add;
        }
        m_fightInfoText.text = fightnum.ToString();
        m_hpGreenInfo.text = m_playerDataManger.m_playerData.hero_total_HP.ToString();
        m_defenseGreenInfo.text = m_playerDataManger.m_playerData.hero_total_def.ToString();
        m_speedGreenInfo.text = m_playerDataManger.m_playerData.hero_total_speed.ToString();
        // Ratios are shown as percentages, so a crit of 0.15 is multiplied by 100 and shown as
        // 15%. The builder is emptied with Remove before each reuse.
        m_strbld.AppendFormat((((float)m_playerDataManger.m_playerData.hero_total_crit) * 100).ToString());
        m_strbld.Append("%");
        m_criGreenInfo.text = m_strbld.ToString();
        m_strbld.Remove(0, m_strbld.Length);
        m_strbld.Append((((float)m_playerDataManger.m_playerData.hero_total_wpn) * 100).ToString());
        m_strbld.Append("%");
        m_weapenGreenInfo.text = m_strbld.ToString();
        m_strbld.Remove(0, m_strbld.Length);
        m_strbld.Append((((float)m_playerDataManger.m_playerData.hero_total_item_power) * 100).ToString());
        m_strbld.Append("%");
        m_itemPowerGreenInfo.text = m_strbld.ToString();
        // The cooldown is shown as a magnitude without a percent sign, so -2.5 displays as 2.5.
        float tmpCd = (float)m_playerDataManger.m_playerData.hero_total_item_cool;
        if (tmpCd < 0)
        {
            tmpCd = tmpCd * -1;
        }
        m_strbld.Remove(0, m_strbld.Length);
        m_strbld.Append(tmpCd.ToString());
        m_itemCdGreenInfo.text = m_strbld.ToString();
        m_killGreenInfo.text = m_playerDataManger.P_gameData.m_KillNum.ToString();
        m_headShootGreenInfo.text = m_playerDataManger.P_gameData.m_HeadShootNum.ToString();
        m_levelStarGreenInfo.text = SaveManager.Instance.GetAllStarCount().ToString();
        m_passLevelGreenInfo.text = SaveManager.loadSuccessNum().ToString();
        // Scans level statuses from index 39 down to 0 for the highest entry with a non-zero
        // status. level_level is that index plus 1, or 0 when none is set, so the array must hold
        // at least 40 entries.
        int level_level = 0;
        int[] iLevelStatus = SaveManager.Instance.loadLevelStatus();
        for (int i = 39; i >= 0; i--)
        {
            if (iLevelStatus[i] != 0)
            {
                level_level = i + 1;
                break;
            }
        }
        // The level table is keyed by that number as a string, and only the part of the name
        // before its first space is shown.
        string temp = level.Instance().getById(level_level.ToString(), "name");
        int pointstr = temp.IndexOf(' ');
        temp = temp.Remove(pointstr);
        m_maxLevelGreenInfo.text = temp;
        m_levelFailGreenInfo.text = SaveManager.loadFailNum().ToString();
        m_maxKillGreenInfo.text = SaveManager.loadCommboNum().ToString();
        // Ends on the attribute page, so each enable resets the view to page 0.
        ShowCurInfo(0);
    }

    /// <summary>
    /// Id 0 shows the attribute panel and id 1 the statistics panel. Any other id is stored but
    /// changes no panel.
    /// </summary>
    public void ShowCurInfo(int id)
    {
        curInfoId = id;
        switch (curInfoId)
        {
            case 0:
                m_properPanel.gameObject.SetActive(true);
                m_statisPanel.gameObject.SetActive(false);
                break;
            case 1:
                m_statisPanel.gameObject.SetActive(true);
                m_properPanel.gameObject.SetActive(false);
                break;
        }
    }
}
