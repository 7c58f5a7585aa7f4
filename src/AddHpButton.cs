/*
 * Runs the heal-item button. It shows the count of item 403 and, when clicked, asks for a heal
 * through SKILLADDHP. On the UIADDHP event it spends one item and runs a 3-second cooldown bar.
 * With no items left, a click instead opens one of two purchase pop-ups at random.
 * PLAYERDATACHANGE reloads the count from the inventory, and UIHPEFEECT toggles a highlight
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;


public class AddHpButton : MonoBehaviour, IPointerClickHandler
{
    bool m_isCoolingTime;
    bool m_isShowButton = true;
    ObscuredFloat m_updateTime;
    Image m_coolingProgress;
    ObscuredInt m_itemNum;

    Transform m_HpEffect;

    void Awake()
    {
    
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Register(EventName.UIADDHP, UIAddHp);
        vp_GlobalEvent<bool>.Register(EventName.UIHPEFEECT, ShowHPEffect);

        m_HpEffect = transform.Find("ef_yiliaobaotishi_item_3");
        m_coolingProgress = transform.Find("item3_progress").GetComponent<Image>();

        m_HpEffect.gameObject.SetActive(false);
        // The object named item_4 starts inactive and is switched on only through ShowHPEffect;
        // Unity defers its Start until then.
        if (gameObject.name.Equals("item_4"))
        {
            gameObject.SetActive(false);
        }

    }
    void OnDestroy()
    {
    
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Unregister(EventName.UIADDHP, UIAddHp);
        vp_GlobalEvent<bool>.Unregister(EventName.UIHPEFEECT, ShowHPEffect);
    }

    // Use this for initialization
    void Start()
    {
        m_isCoolingTime = false;
        m_updateTime = 0;
        // Battle buff 609 gives a displayed stock of 999 in place of the inventory count.
        if (PlayerDataManager.GetInstance().m_battlebuffID == 609)
        {
            m_itemNum = 999;
        }
        else {
            m_itemNum = ItemManager.instance.getItemNumById(403);
        }
        refreshItemNum();

        if (LevelLockManager.Instance().GetInterfaceIsLock(7))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
    }

    void ShowHPEffect(bool _show)
    {
        if (m_isShowButton)
        {
            if (gameObject.name.Equals("item_4"))
            {
                gameObject.SetActive(_show);
            }
            m_HpEffect.gameObject.SetActive(_show);
        }

    }


    void minItemNum(ObscuredInt itemID)
    {
        // The inventory is charged only when it holds the item, but the local count always drops
        // by one, so a 999 buff stock still counts down.
        if (ItemManager.instance.getItemNumById(itemID) > 0)
        {
            GameDefine.ObjectInfo objInfo = default(GameDefine.ObjectInfo);
            objInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            objInfo.objectNum = -1;
            objInfo.objectId = (int)itemID;
            AddObjectManager.Instance.AddObjectByObjectInfo(objInfo);
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_useItem, 1);
        }
        m_itemNum = (ObscuredInt)(m_itemNum - 1);
        refreshItemNum();
    }

    void refreshItemNum()
    {
        transform.Find("Text").GetComponent<Text>().text = m_itemNum.ToString();
    }

    void updateItemNum()
    {
        // Replaces the local count, including a buff value of 999, with the inventory's count.
        m_itemNum = ItemManager.instance.getItemNumById(403);
        transform.Find("Text").GetComponent<Text>().text = m_itemNum.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isCoolingTime)
        {
            coolingProgressAction();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!gameObject.activeInHierarchy)
            return;
        // Clicks are ignored during cooldown or while hidden. With stock, the heal request is
        // sent, and UIAddHp does the spending when the UIADDHP event arrives.
        if (!m_isCoolingTime && m_itemNum > 0 && m_isShowButton)
        {
            vp_GlobalEvent.Send(EventName.SKILLADDHP);
        }
        else if (!m_isCoolingTime && m_isShowButton)
        {
            // Gives roughly even odds between the item pop-up and the cure bag pop-up.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Item, true);
            }
            else {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CureBag, true);
            }
        }

    }

    void UIAddHp()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 27);
        minItemNum(403);
        GameStatistics.addHpItemCount(1);
        m_isCoolingTime = true;
        m_updateTime = 0;
        // The bar starts full, and coolingProgressAction drains it over the same 3 seconds the
        // Invoke waits.
        m_coolingProgress.fillAmount = 1;
        Invoke("CoolingEnding", 3.0f);
    }

    void coolingProgressAction()
    {
        m_updateTime += Time.deltaTime;
        // Lerp clamps its factor, so after 1.5 s the fill is 0.5, and it stays at 0 past 3 s.
        float progress = (float)Mathf.Lerp(1, 0, (float)m_updateTime / 3.0f);
        m_coolingProgress.fillAmount = progress;
    }

    public void CoolingEnding()
    {
        m_isCoolingTime = false;
    }

    /// <summary>
    /// Only changes the alpha of the four graphics. The click handler checks m_isShowButton itself,
    /// so a hidden button still receives clicks but does nothing.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color _showColor;
        if (m_isShowButton)
        {
            _showColor = new Color(1,1,1,1);

        }
        else
        {
            _showColor = new Color(1, 1, 1, 0);
        }
        GetComponent<Image>().color = _showColor;
        transform.Find("Image").GetComponent<Image>().color = _showColor;
        transform.Find("item3_progress").GetComponent<Image>().color = _showColor;
        transform.Find("Text").GetComponent<Text>().color = _showColor;
    }
}
