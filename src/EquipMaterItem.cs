/*
 * Shows one upgrade material slot: the item's board and icon sprites, its name from the items
 * table, and a held/required count colored by whether the player has enough. Both Init methods
 * fill the slot the same way, one from an equip request entry and one from a weapon request entry.
 * Clicking the slot sends ITEMSOURCEOFGETOPEN with the item id.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EquipMaterItem : MonoBehaviour {

    private Button m_fromBtn;
    private Image m_bgImg;               // 图标背景
    private Image m_iconImg;             // 图标
    private Text m_countTxt;             // 需要的数量
    private Text m_nameTxt;              // 名称

    /// <summary>
    /// The lookups need child objects named background, foreground, count and name, and a Button on
    /// this same object.
    /// </summary>
    void Awake () {
        m_fromBtn = GetComponent<Button>();
        m_bgImg = transform.Find("background").gameObject.GetComponent<Image>();
        m_iconImg = transform.Find("foreground").gameObject.GetComponent<Image>();
        m_countTxt = transform.Find("count").gameObject.GetComponent<Text>();
        m_nameTxt = transform.Find("name").gameObject.GetComponent<Text>();
    }
    void OnEnable () {
    }
    /// <summary>
    /// Each Init call adds another click listener, so clearing them here stops listeners piling up
    /// when the slot is hidden and then filled again.
    /// </summary>
    private void OnDisable() {
        m_fromBtn.onClick.RemoveAllListeners();
    }

    public void InitUIByEquipData(EquipUIData.ST_EQUIPREQUESTINFO data) {
        gameObject.SetActive(true);
        m_bgImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, data.m_id);
        m_iconImg.sprite = IconManager.Instance.GetSpriteOfItemByItemId(data.m_id);
        m_iconImg.SetNativeSize();
        int partNum = ItemManager.instance.getItemNumById(data.m_id);
        // Red when the player holds fewer than needed, green otherwise; e.g. holding 3 of a
        // required 5 shows "3/5" in red.
        if (partNum < data.m_count) {
            m_countTxt.color = new Color(255, 0, 0);
        } else {
            m_countTxt.color = new Color(30 / 255f, 255 / 255f, 0);
        }
        m_countTxt.text = string.Format("{0}/{1}", partNum, data.m_count);
        m_nameTxt.text = items.Instance().getById(data.m_id.ToString(), "items_name");
        m_fromBtn.onClick.AddListener(() => {
            vp_GlobalEvent<int>.Send(EventName.ITEMSOURCEOFGETOPEN, data.m_id);
        });
    }

    /// <summary>
    /// Same steps as InitUIByEquipData, fed from a weapon request entry.
    /// </summary>
    public void InitUIByPartDAta(WeaponDataManager.ST_WEAPONREQUESTINFO data) {
        gameObject.SetActive(true);
        m_bgImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, data.m_id);
        m_iconImg.sprite = IconManager.Instance.GetSpriteOfItemByItemId(data.m_id);
        m_iconImg.SetNativeSize();
        int partNum = ItemManager.instance.getItemNumById(data.m_id);
        if (partNum < data.m_count) {
            m_countTxt.color = new Color(255, 0, 0);
        } else {
            m_countTxt.color = new Color(30 / 255f, 255 / 255f, 0);
        }
        m_countTxt.text = string.Format("{0}/{1}", partNum, data.m_count);
        m_nameTxt.text = items.Instance().getById(data.m_id.ToString(), "items_name");
        m_fromBtn.onClick.AddListener(() => {
            vp_GlobalEvent<int>.Send(EventName.ITEMSOURCEOFGETOPEN, data.m_id);
        });
    }
}
