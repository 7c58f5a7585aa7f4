using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Battle item button for a throwable: item_1 takes the RPG (item 402), item_2 a grenade (item
/// 401). A click takes it in hand (RPG_AIM / GRENADE_AIM); the fire button then fires it at the
/// sight point, which uses one item and starts the cooldown. Without items the shop offer pops up.
/// </summary>
public class ThrowGrenades : MonoBehaviour, IPointerClickHandler
{
    public CrossHairSight m_crossHairSight;

    /// <summary>
    /// Cooldown after a throw, shortened by the hero's item cooldown bonus.
    /// </summary>
    public float m_coolTime = 3.0f;

    bool m_isRPG;
    int m_itemId;
    string m_aimEvent;
    string m_takeEvent;
    string m_throwEvent;
    string m_giveUpEvent;

    bool m_isCatch;
    bool m_isCoolingTime;
    bool m_isShowButton = true;
    float m_curCoolTime;
    ObscuredFloat m_updateTime;
    ObscuredInt m_itemNum;
    Image m_coolingProgress;

    void Awake()
    {
        m_isRPG = gameObject.name.Equals("item_1");
        m_itemId = m_isRPG ? GameDefine.IntRPG_ID : GameDefine.IntGRENADE_ID;
        m_aimEvent = m_isRPG ? EventName.RPG_AIM : EventName.GRENADE_AIM;
        m_takeEvent = m_isRPG ? EventName.UITAKERPG : EventName.UITAKEGRENADE;
        m_throwEvent = m_isRPG ? EventName.UITHROWRPG : EventName.UITHROWGRENADE;
        m_giveUpEvent = m_isRPG ? EventName.RPG_GIVEUP : EventName.GRENADE_GIVEUP;

        Transform progress = transform.Find(gameObject.name.Replace("_", "") + "_progress");
        if (progress != null)
        {
            m_coolingProgress = progress.GetComponent<Image>();
            m_coolingProgress.fillAmount = 0;
        }

        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Register(m_takeEvent, TakeItem);
        vp_GlobalEvent.Register(m_throwEvent, ThrowItem);
        vp_GlobalEvent.Register(m_giveUpEvent, GiveUpItem);
        vp_GlobalEvent.Register(EventName.RESURGENCE, GiveUpItem);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Unregister(m_takeEvent, TakeItem);
        vp_GlobalEvent.Unregister(m_throwEvent, ThrowItem);
        vp_GlobalEvent.Unregister(m_giveUpEvent, GiveUpItem);
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, GiveUpItem);
    }

    void Start()
    {
        // Battle buff 609 gives 999 of every item, as for the heal button.
        if (PlayerDataManager.GetInstance().m_battlebuffID == 609)
            m_itemNum = 999;
        else
            m_itemNum = ItemManager.instance.getItemNumById(m_itemId);
        refreshItemNum();
        FindCrossHairSight();
    }

    /// <summary>
    /// The sight answers GETUISLIP with its own transform.
    /// </summary>
    void FindCrossHairSight()
    {
        if (m_crossHairSight != null)
            return;
        Transform sight = vp_GlobalEventReturn<Transform>.Send(EventName.GETUISLIP);
        if (sight != null)
            m_crossHairSight = sight.GetComponent<CrossHairSight>();
    }

    public bool GetIsCatchGrenades()
    {
        return m_isCatch;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!gameObject.activeInHierarchy || !m_isShowButton || m_isCoolingTime || m_isCatch)
            return;
        if (PlayerDataManager.GetInstance().m_IsGameOver)
            return;
        if (m_itemNum <= 0)
        {
            PopUiManager.GetInstance().ShowPopUI(m_isRPG ? PopUiManager.EN_PopType.e_RocketProAntItem : PopUiManager.EN_PopType.e_AntitankProAndItem, true);
            return;
        }
        FindCrossHairSight();
        vp_GlobalEvent.Send(m_aimEvent);
    }

    /// <summary>
    /// The role has the item in hand (RoleController.GrenadeAim / RPGAim).
    /// </summary>
    void TakeItem()
    {
        m_isCatch = true;
    }

    /// <summary>
    /// The role throws or fires it: one item is used and the cooldown starts.
    /// </summary>
    void ThrowItem()
    {
        m_isCatch = false;
        if (ItemManager.instance.getItemNumById(m_itemId) > 0)
        {
            GameDefine.ObjectInfo objInfo = default(GameDefine.ObjectInfo);
            objInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            objInfo.objectNum = -1;
            objInfo.objectId = m_itemId;
            AddObjectManager.Instance.AddObjectByObjectInfo(objInfo);
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_useItem, 1);
        }
        m_itemNum = (ObscuredInt)(m_itemNum - 1);
        refreshItemNum();
        if (m_isRPG)
            GameStatistics.addRPGCount(1);
        else
            GameStatistics.addGreanadeCount(1);

        HeroData hero = PlayerDataManager.GetInstance().m_playerData;
        m_curCoolTime = m_coolTime;
        if (hero != null)
            m_curCoolTime = Mathf.Max(0f, m_coolTime - Mathf.Abs(hero.hero_total_item_cool));
        if (m_curCoolTime > 0)
        {
            m_isCoolingTime = true;
            m_updateTime = 0;
            if (m_coolingProgress != null)
                m_coolingProgress.fillAmount = 1;
        }
    }

    void GiveUpItem()
    {
        m_isCatch = false;
    }

    void Update()
    {
        if (!m_isCoolingTime)
            return;
        m_updateTime += Time.deltaTime;
        if (m_coolingProgress != null)
            m_coolingProgress.fillAmount = Mathf.Lerp(1, 0, m_updateTime / m_curCoolTime);
        if (m_updateTime >= m_curCoolTime)
            m_isCoolingTime = false;
    }

    void refreshItemNum()
    {
        Transform text = transform.Find("Text");
        if (text != null)
            text.GetComponent<Text>().text = m_itemNum.ToString();
    }

    /// <summary>
    /// The owned count replaces the buff's 999 on a player data change, as for the heal button.
    /// </summary>
    void updateItemNum()
    {
        m_itemNum = ItemManager.instance.getItemNumById(m_itemId);
        refreshItemNum();
    }

    /// <summary>
    /// A hidden button is drawn transparent and ignores clicks.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color showColor = buttonStatus ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0);
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>(true))
            graphic.color = showColor;
    }
}
