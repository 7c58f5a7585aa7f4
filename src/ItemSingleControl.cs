/*
 * One slot in the item grid. It shows an item's sprites and count and marks when it is selected.
 * On click it makes its item the current one in ItemManager, which also clears the previous slot's
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

public class ItemSingleControl : MonoBehaviour,IPointerClickHandler {
    private int m_itemId;
    private Image m_imageQuality;
    private Text m_txtItemNum;
    private Image m_imageItem;
    private Image m_imgSelected;
    private int m_itemNum = 1;
    // Use this for initialization
    void Awake () {
        m_imgSelected = transform.Find("ImageSelected").GetComponent<Image>();
        m_imgSelected.enabled = false;
        m_txtItemNum = transform.Find("Image/Text").GetComponent<Text>();
        m_txtItemNum.text = "";
        
    }

    public void setItemId(int id)
    {
        this.m_itemId = id;
        // The image references are fetched here rather than in Awake, so updateShow only works
        // after setItemId.
        m_imageItem = transform.Find("ImageItem").GetComponent<Image>();
        m_imageItem.color = new Color(255, 255, 255, 255);
        m_imageQuality = transform.GetComponent<Image>();
        m_itemNum = ItemManager.instance.getItemNumById(id);
        updateShow();
    }

    /// <summary>
    /// ItemManager calls this to move the highlight between slots.
    /// </summary>
    public void setSelected(bool isSelected)
    {
        m_imgSelected.enabled = isSelected;
    }

    public void setItemNum(int num)
    {
        m_itemNum = num;
        m_txtItemNum.text = m_itemNum.ToString();
        // A slot whose count reaches zero removes itself from the grid.
        if(num <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    public void updateShow()
    {
        m_imageItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(this.m_itemId);
        m_imageQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, this.m_itemId);
        m_txtItemNum.text = m_itemNum.ToString();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Slots with no item id ignore clicks.
        if (m_itemId <= 0)
        {
            return;

        }
        ItemManager.instance.setCurrentItemId(m_itemId);
        m_imgSelected.enabled = true;
    }

}
