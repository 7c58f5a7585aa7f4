/*
 * Drives the sell dialog for the selected item. On enable it reads ItemManager's current item,
 * resets the amount to 1 and fills in the name, sprites, held count and price. changeSellNum keeps
 * the amount between 1 and the held count and updates the price; sell passes the amount to
 * ItemManager.sell.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

public class ItemSell : MonoBehaviour {
    private Text m_txtItemName;
    private Text  m_txtNum;
    private Image m_imgQuality;
    private Image m_imgItem;
    private Text m_txtPrice;
    private Text m_txtSellNum;
    private int m_itemId;

    private ObscuredInt m_sellNum;
    // Use this for initialization
    void Awake () {
        // UI parts are found by name across the whole scene, not under this object.
        m_txtPrice = GameObject.Find("TextItemPrice").GetComponent<Text>();
        m_txtNum = GameObject.Find("TextItemNum").GetComponent<Text>();
        m_txtItemName = GameObject.Find("TextSellName").GetComponent<Text>();
        m_imgItem = GameObject.Find("ImageSellItem").GetComponent<Image>();
        m_imgQuality = GameObject.Find("ImageSellQuality").GetComponent<Image>();
        m_txtSellNum = GameObject.Find("TextSellNum").GetComponent<Text>();
        m_sellNum = 1;
    }

    void OnEnable()
    {
        this.m_itemId = ItemManager.instance.getCurrentItemId();
        m_sellNum = 1;
        UpdateUi();
    }
	
    private void UpdateUi()
    {
        // Nothing to show when no item is selected or the Awake lookups have not run yet.
        if (m_itemId <= 0 || m_txtItemName == null)
        {
            return;
        }

        int money = m_sellNum * items.Instance().getIntById(m_itemId.ToString(), "items_sell");
        m_txtPrice.text = money.ToString();
        m_txtItemName.text = items.Instance().getById(m_itemId.ToString(), "items_name");
        m_txtNum.text = ItemManager.instance.getCurrentItemNum().ToString();
        m_txtSellNum.text = m_sellNum.ToString();
        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(this.m_itemId);
        m_imgQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, this.m_itemId);
    }
    public void sell()
    {
        ItemManager.instance.sell(m_sellNum);
    }
    public void changeSellNum(int opType)
    {
        // opType 0 sets the amount to everything held, 1 adds one up to the held count, and 2
        // removes one down to 1. For example, holding 5 with an amount of 5, opType 1 leaves it at
        // 5.
        switch(opType)
        {
            case 0:
                m_sellNum = ItemManager.instance.getCurrentItemNum();
                break;
            case 1:
                if (m_sellNum < ItemManager.instance.getCurrentItemNum())
                {
                    m_sellNum++;
                }
                break;
            case 2:
                if (m_sellNum > 1)
                {
                    m_sellNum--;
                }
                break;
        }

        m_txtSellNum.text = m_sellNum.ToString();
        int money = m_sellNum * items.Instance().getIntById(m_itemId.ToString(), "items_sell");
        m_txtPrice.text = money.ToString();
    }
}
