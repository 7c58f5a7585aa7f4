/*
 * Drives a bomb skill button tied to item 901. Start reads the stock from ItemManager, loads the
 * item's text, bundle size, price and type from item_use into m_buyItem, caches the player data,
 * and shows or hides the button by level lock. Global events keep the label in step:
 * PLAYSKILLUPDATE rereads the stock, BUYITEMS adds one bundle, UPDATESKILL redraws, and "SkillAct"
 * spends one. Spending records a -1 item change with AddObjectManager and starts FireDelay, which
 * drops six bombs in a grid in front of the player, 0.267 s apart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlaySkills : MonoBehaviour {

    private GameObject[] m_AvatarBomb;
    private Button m_SkillButton;
    /// <summary>
    /// Local copy of the item 901 stock shown on the label; buy and spend change it locally, while
    /// Start, updateUIData and PlaySkillClick reload it from ItemManager.
    /// </summary>
    private int m_curNum = 0;
    private Text m_TextNum;
    private PlayerData m_playerdata;
    private BuyItemTips.ItemData m_buyItem;  //这个用于基地购买炸弹
    /// <summary>
    /// Item id used for the spend record in SkillRelease; the other reads here use the literal 901.
    /// </summary>
    private int m_ItemnID = 901;

    void Awake () {
		
        vp_GlobalEvent.Register(EventName.PLAYSKILLUPDATE, updateUIData);
        vp_GlobalEvent.Register(EventName.SHOW_BIG_SKILL, showButton);

        vp_GlobalEvent.Register(EventName.BUYITEMS, BuyItemsSucess);
        vp_GlobalEvent.Register(EventName.UPDATESKILL, UpdateUI);
        vp_GlobalEvent.Register("SkillAct", SkillRelease);
        m_SkillButton = transform.GetComponent<Button>();
        // One slot per bomb FireDelay spawns; each release overwrites the previous references.
        m_AvatarBomb = new GameObject[6];
        // Needs a child named BombNumText with a Text component; Transform.Find returns null
        // otherwise and the GetComponent call throws.
        m_TextNum = transform.Find("BombNumText").GetComponent<Text>();
	}

 

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYSKILLUPDATE, updateUIData);

        vp_GlobalEvent.Unregister(EventName.SHOW_BIG_SKILL, showButton);

        vp_GlobalEvent.Unregister(EventName.BUYITEMS, BuyItemsSucess);
        vp_GlobalEvent.Unregister("SkillAct", SkillRelease);
        vp_GlobalEvent.Unregister(EventName.UPDATESKILL, UpdateUI);
    }

    public void updateUIData()
    {
        m_curNum = ItemManager.instance.getItemNumById(901);
        UpdateUI();
    }

    void Start () {
        m_curNum = ItemManager.instance.getItemNumById(901);
        m_buyItem.m_Des = item_use.Instance().getById(901.ToString(), "item_describe");
        m_buyItem.m_Num = item_use.Instance().getIntById(901.ToString(), "item_nub");
        m_buyItem.m_Name = item_use.Instance().getById(901.ToString(), "item_name");
        m_buyItem.m_Price = item_use.Instance().getIntById(901.ToString(), "item_price");
        m_buyItem.m_Type = item_use.Instance().getIntById(901.ToString(), "item_type");

        // FireDelay reads the player's position, facing and item power from this cached reference.
        m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        // A locked button stays hidden until SHOW_BIG_SKILL calls showButton.
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_BigSkill))
        {
            SetButtonVisiable(false);
        }
        else
        {
            SetButtonVisiable(true);
        }

        UpdateUI();
    }

    private void UpdateUI()
    {
        m_TextNum.text = m_curNum.ToString();
    }

    void PlaySkillClick()
    {
        m_curNum = ItemManager.instance.getItemNumById(901);
        // Checks fresh stock before acting. With stock it only broadcasts RELEASSKILL and leaves
        // the count unchanged; with none it opens the buy board.
        if (m_curNum > 0)
        {
            vp_GlobalEvent.Send(EventName.RELEASSKILL);
            TimerUtil.In(0.5f, SkillRecover);
        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyAvatarBombBoard, true);
        }
    }
    void SkillRecover()
    {
 
    }

    private void SkillRelease()
    {
        // The local count drops at once, and AddObjectManager receives an objectNum of -1 for
        // m_ItemnID.
        m_curNum--;
        GameDefine.ObjectInfo objectInfo = new GameDefine.ObjectInfo();
        objectInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
        objectInfo.objectNum = -1;
        objectInfo.objectId = m_ItemnID;

        AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);
    
        // Started by name, so renaming FireDelay breaks this call without a compile error.
        StartCoroutine("FireDelay");
        UpdateUI();
    }

    private void BuyItemsSucess()
    {
        // Adds the bundle size item_nub that Start read for item 901.
        m_curNum += m_buyItem.m_Num;
        UpdateUI();
    }

    IEnumerator FireDelay()
    {

        ItemUseData m_itemData = new ItemUseData();
        m_itemData.Item_type = 9;
        m_itemData.Item_range = item_use.Instance().getIntById(901.ToString(), "item_range");
        m_itemData.Item_damage_lower = item_use.Instance().getIntById(901.ToString(), "item_damage_lower");
        m_itemData.Item_damage_upper = item_use.Instance().getIntById(901.ToString(), "item_damage_upper");
        // The hero's total item power is added onto AddFactor.
        m_itemData.AddFactor += (float)m_playerdata.HeroData1.hero_total_item_power;

        // Grid origin: 6 units ahead of the player and 4 to the left.
        Vector3 m_basepos = m_playerdata.transform.position + m_playerdata.transform.forward * 6.0f;
        m_basepos -= m_playerdata.transform.right * 4.0f;

        Vector3 gundir = Vector3.zero;
        for(int i = 0; i < 6; i++)
        {
            m_AvatarBomb[i] = ResoucesLoading.Instance.Instantiate(ResoucesLoading.AVATAR_BOMB);
            // i / 2 gives columns 0,0,1,1,2,2 (4 units apart to the right) and i % 2 gives rows
            // 0,1 (4 units back). For i = 3: 6 − 4 = 2 ahead and −4 + 4 = 0 sideways, so the point
            // is 2 units straight ahead.
            gundir = (m_basepos + m_playerdata.transform.right * (i / 2) * 4.0f - m_playerdata.transform.forward * (i % 2) * 4.0f);
            // Each bomb spawns 10 units above its ground point, and CREATE_AVATARBOMB passes that
            // point with the damage type and item data.
            m_AvatarBomb[i].transform.position = gundir + Vector3.up * 10;
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Send(m_AvatarBomb[i], EventName.CREATE_AVATARBOMB, DamageInfo.DamageType.PlayerExplosion, m_itemData, gundir, vp_TargetEventOptions.DontRequireReceiver);

            // Five 0.267 s gaps put the sixth bomb about 1.34 s after the first.
            yield return new WaitForSeconds(0.267f * 1);
        }
    }
    public void SetButtonEnable(bool _value)
    {
        m_SkillButton.interactable = _value;
    }
    public void SetButtonVisiable(bool _value)
    {
        m_SkillButton.gameObject.SetActive(_value);
    }
    public void showButton()
    {
        SetButtonVisiable(true);
    }
 
}
