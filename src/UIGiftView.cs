/*
 * Lists gifts for sale. Awake reads every row of the gifts table into a UDGift, clones one list
 * row per gift and selects the first. Each enable, and each PLAYERDATACHANGE event while enabled,
 * hides and drops rows whose goods BuyManager reports as owned, then chooses a new selection if
 * the current one was dropped. The Buy button passes the selected gift's goods id to BuyManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIGiftView : MonoBehaviour 
{
    /// <summary>
    /// Only rows still offered; owned rows are removed from here but left in the grid as inactive
    /// objects.
    /// </summary>
    private List<UIGiftItem> m_giftItems;
    private UIGiftItem m_curGift;

    private Transform m_trans;
    private GameObject m_giftPrefab;
    private Transform m_grid;
    private Text m_desNameText;
    private Image m_desImage;
    private Button m_buyButton;

    void Awake()
    {
        m_trans = transform;
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_giftPrefab = m_trans.Find("ScrollRect/Grid/GiftItem").gameObject;
        m_desNameText = m_trans.Find("DesNameText").GetComponent<Text>();
        m_desImage = m_trans.Find("DesImage").GetComponent<Image>();
        m_buyButton = m_trans.Find("BuyButton").GetComponent<Button>();

        m_giftItems = new List<UIGiftItem>();

        for (int i = 0; i < gifts.Instance().num(); i++)
        {
            UDGift gift = new UDGift();
            gift.m_id = gifts.Instance().getInt(i, "ID");
            gift.m_name = gifts.Instance().get(i, "name");
            gift.m_pic = gifts.Instance().get(i, "pic_popo_up");
            gift.m_describe = gifts.Instance().get(i, "describe");
            gift.m_anglePic = gifts.Instance().get(i, "script");
            gift.m_goodsID = gifts.Instance().getInt(i, "goods_ID");
            CreateGiftItem(gift);
        }
        // Needs at least one table row; with none, index 0 throws.
        m_curGift = m_giftItems[0];
        RefreshDes(m_curGift);
        m_curGift.Select();
    }

    private void Refresh ()
    {
        // Walks backward so RemoveAt does not shift rows still to be checked; with rows A, B, C
        // and B owned, C is checked first, then B is removed, then A.
        for (int i = m_giftItems.Count; i > 0; i--) {
            if(BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)m_giftItems[i - 1].m_data.m_goodsID))
            {
                GameObject giftItem = m_giftItems[i - 1].gameObject;
                m_giftItems.RemoveAt(i - 1);
                giftItem.SetActive(false);
            }
        }

        // Removed rows were deactivated, so an inactive selection means it was just bought; the
        // first remaining row takes over, or the selection becomes null.
        if(m_curGift == null || !m_curGift.gameObject.activeSelf)
        {
            if(m_giftItems.Count > 0)
            {
                m_curGift = m_giftItems[0];
                RefreshDes(m_curGift);
                m_curGift.Select();
            }
            else
            {
                m_curGift = null;
            }
        }
        else
        {
            // The selection stays but its highlight is set again, since OnDisable cleared it.
            m_curGift.Select();
        }
    }

    private void OnEnable ()
    {
        Refresh();

        // The event handler and the buy listener are attached on each enable and both removed in
        // OnDisable, so each is attached once while the view is shown.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, Refresh);
        m_buyButton.onClick.AddListener(BuyGift);
    }

    private void OnDisable ()
    {
        if(m_curGift != null)
        {
            m_curGift.CancelSelect();
        }

        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, Refresh);
        m_buyButton.onClick.RemoveAllListeners();
    }

    private void CreateGiftItem (UDGift data)
    {
        GameObject giftGo = GameObject.Instantiate(m_giftPrefab) as GameObject;
        giftGo.transform.SetParent(m_grid);
        giftGo.transform.localPosition = Vector3.zero;
        giftGo.transform.localScale = Vector3.one;
        giftGo.SetActive(true);

        UIGiftItem uiGift = giftGo.GetComponent<UIGiftItem>();
        uiGift.Refresh(data);

        m_giftItems.Add(uiGift);

        Button button = giftGo.AddComponent<Button>();
        button.onClick.AddListener(OnClickGiftItem);
    }

    private void OnClickGiftItem ()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        m_curGift.CancelSelect();
        m_curGift = EventSystem.current.currentSelectedGameObject.GetComponent<UIGiftItem>();
        if(m_curGift != null)
        {
            m_curGift.Select();
        }

        RefreshDes(m_curGift);
    }

    private void RefreshDes (UIGiftItem item)
    {
        m_desNameText.text = item.m_data.m_name;
        // Gift pictures are looked up under the presentUI/ prefix.
        m_desImage.sprite = IconManager.Instance.GetSpriteByImgName("presentUI/" + item.m_data.m_pic);
    }

    private void BuyGift()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        // The goods id is used directly as the BuyManager kind.
        BuyManager.EN_KindType _type = (BuyManager.EN_KindType)m_curGift.m_data.m_goodsID;
        BuyManager.GetInstance().ShopBuy(_type);
    }
}
