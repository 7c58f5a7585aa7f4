/*
 * Shows details for one item: its sprites, held count and name, then one entry for each level
 * where it can be obtained, built from a prefab under the PanelItemGet object. When the item has
 * no such levels, the items_get_word text is shown instead. setData is the entry point that
 * triggers the refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ItemGet : MonoBehaviour {
    private Image m_imgQuality;
    private Image m_imgItem;
    private Text m_txtItemName;
    private Text m_txtItemNum;
    private Text m_txtItemGetDescribe;
    private int m_itemId;
    public GameObject m_itemGetPrefab;
    // Use this for initialization
    void Awake () {
        m_imgQuality = transform.Find("Panel/ImageItemColorGet").GetComponent<Image>();
        m_imgItem = transform.Find("Panel/ImageItemColorGet/ImageItemGet").GetComponent<Image>();
        m_txtItemName = transform.Find("Panel/TextItemNameGet").GetComponent<Text>();
        m_txtItemNum = transform.Find("Panel/TextItemNumGet").GetComponent<Text>();
        m_txtItemGetDescribe = transform.Find("Panel/Panel/TextItemGetDescribe").GetComponent<Text>();

        m_txtItemGetDescribe.text = "";
        m_txtItemGetDescribe.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        ItemManager.instance.getCurrentItemId();
    }

    public void setData(int itemId)
    {
        this.m_itemId = itemId;
        UpdateUi();
    }

    private void UpdateUi()
    {
        m_txtItemGetDescribe.gameObject.SetActive(false);
        m_txtItemGetDescribe.text = "";
        m_imgQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, m_itemId);
        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_itemId);
        m_txtItemNum.text = ItemManager.instance.getItemNumById(m_itemId).ToString();
        m_txtItemName.text = items.Instance().getById(this.m_itemId.ToString(), "items_name");

        // PanelItemGet is found by name across the whole scene, not under this object.
        GameObject panel = GameObject.Find("PanelItemGet");
        int[] levels = ItemManager.instance.getItemGetLevels(this.m_itemId);
        int getNum = 0;
        for (int i = 0; i < levels.Length; i++ )
        {
            // A -1 entry ends the list, and any levels after it are ignored.
            if (levels[i] == -1)
            {
                break;
            }
            // Entries stack downward 70 units apart, so the third entry sits at y = -140.
            GameObject temp = Instantiate(m_itemGetPrefab, new Vector3(0, -70 * getNum, 0), Quaternion.identity);
            temp.GetComponent<ItemSingleGet>().setlevelId(levels[i]);
            temp.transform.SetParent(panel.transform, false);
            getNum++;
        }

        // Past four entries the panel grows to fit them; e.g. six entries give a 580 x 420 panel.
        if (getNum > 4)
        {
            panel.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(580, getNum * 70);
        }
        // A list that starts with -1 means the item has no levels to obtain it from.
        if(levels[0]==-1)
        {
            m_txtItemGetDescribe.gameObject.SetActive(true);
            m_txtItemGetDescribe.text = items.Instance().getById(this.m_itemId.ToString(), "items_get_word");
        }      
    }
}
