/*
 * Drives one gift popup, showing either a single preview image or a board of a kind's items with
 * buy and close buttons. Awake caches the child objects, and then PopUiManager.CreatePopUI calls
 * CreateSingleModel or ShowGift to fill them. Real-money purchases go through BuyManager, and the
 * popup closes later, when a BUYSTATE event sets a flag that Update checks. Diamond purchases
 * settle and close the popup at once, and OnDestroy removes the event and button wiring.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PresentModel : MonoBehaviour
{
    /// <summary>
    /// Set by the BUYSTATE event; Update closes the popup once it is true.
    /// </summary>
    private bool m_isRemove;
    private UnityEngine.UI.Image m_preBoard;
    private BuyManager.KindsInfo m_kindInfo;
    private GameObject m_giftBoard;
    private UnityEngine.UI.Text m_titleText;
    private Button m_closeButton;
    private Button m_buyButton;
    private UnityEngine.UI.HorizontalLayoutGroup m_grid;
    /// <summary>
    /// Template cell inside the grid, hidden in ShowGift and cloned once for each item.
    /// </summary>
    private AwardItem m_itemPrefab;
    private UnityEngine.UI.Text m_desText;

    private void Awake()
    {
        this.m_preBoard = base.transform.Find("CurUi/PreBoard").GetComponent<UnityEngine.UI.Image>();
        this.m_giftBoard = base.transform.Find("CurUi/GiftBoard").gameObject;
        this.m_titleText = this.m_giftBoard.transform.Find("TitleText").GetComponent<UnityEngine.UI.Text>();
        this.m_closeButton = this.m_giftBoard.transform.Find("CloseButton").GetComponent<Button>();
        this.m_buyButton = this.m_giftBoard.transform.Find("BuyButton").GetComponent<Button>();
        this.m_grid = this.m_giftBoard.transform.Find("Grid").GetComponent<UnityEngine.UI.HorizontalLayoutGroup>();
        this.m_itemPrefab = this.m_giftBoard.transform.Find("Grid/awardItem").GetComponent<AwardItem>();
        this.m_desText = this.m_giftBoard.transform.Find("DesText").GetComponent<UnityEngine.UI.Text>();
        // Hidden by default, so the preview image shows unless ShowGift swaps the boards.
        this.m_giftBoard.SetActive(false);
        this.m_buyButton.onClick.AddListener(new UnityAction(this.ShopBuy));
        this.m_closeButton.onClick.AddListener(new UnityAction(this.ClickButton));
        // Paired with the Unregister in OnDestroy; any BUYSTATE broadcast while this popup exists
        // marks it for removal.
        vp_GlobalEvent.Register(EventName.BUYSTATE, new vp_GlobalCallback(this.SetBuyState));
    }

    public void ClickButton()
    {
        Debug.Log("隐藏banner");
        UIData._Instance.hideAdBN();
        PopUiManager.GetInstance().RemovePopUI(base.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void CreateSingleModel(BuyManager.KindsInfo kindInfo)
    {
        this.m_kindInfo = kindInfo;
        this.m_preBoard.sprite = IconManager.Instance.GetSpriteByImgName(this.m_kindInfo.preName);
        // SetNativeSize resizes the image to the sprite's pixel size.
        this.m_preBoard.SetNativeSize();
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.BUYSTATE, new vp_GlobalCallback(this.SetBuyState));
        BuyManager.GetInstance().ClearReturnBuy();
        this.m_buyButton.onClick.RemoveAllListeners();
        this.m_closeButton.onClick.RemoveAllListeners();
    }

    public void SetBuyState()
    {
        this.m_isRemove = true;
    }

    public void ShopBuy()
    {
        if (this.m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB)
        {
            print("购买礼包信息=====" + this.m_kindInfo.kindId);
            // The popup stays open here and closes when BUYSTATE arrives.
            BuyManager.GetInstance().ShopBuy(this.m_kindInfo.kindId);
        }
        else if (this.m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitDiamond)
        {
            ObscuredInt num = (int) this.m_kindInfo.goodPrice;
            if (VipManage.GetInstance().GetIsBuyVip())
            {
                // VIP owners pay the discounted price truncated to int; e.g. a price of 100 with a
                // discount factor of 0.8 costs 80.
                num = (int) (this.m_kindInfo.goodPrice * VipManage.GetInstance().GetDiamondDiscount());
            }
            // DiamondsChange reports whether the debit went through; on success the popup closes
            // and the kind is granted.
            if (PlayerDataManager.GetInstance().DiamondsChange(-num))
            {
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
                PopUiManager.GetInstance().RemovePopUI(base.gameObject);
                BuyManager.GetInstance().AddObject(this.m_kindInfo.kindId);
            }
            else
            {
                // When diamonds run short, a pack sized to the price is offered through
                // ShowDiamondGift's tiers, then this popup is removed.
                PopUiManager.GetInstance().ShowDiamondGift((float) num);
                PopUiManager.GetInstance().RemovePopUI(base.gameObject);
            }
        }
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void ShowGift(BuyManager.KindsInfo kindInfo)
    {
        this.m_kindInfo = kindInfo;
        this.m_preBoard.gameObject.SetActive(false);
        this.m_giftBoard.SetActive(true);
        this.m_titleText.text = this.m_kindInfo.decribe;
        int count = this.m_kindInfo.objList.Count;
        this.m_itemPrefab.gameObject.SetActive(false);
        this.m_desText.text = this.m_kindInfo.goodDes;
        for (int i = 0; i < count; i++)
        {
            GameObject obj2 = UnityEngine.Object.Instantiate<GameObject>(this.m_itemPrefab.gameObject);
            obj2.SetActive(true);
            // Clones are placed after the hidden template in the grid's layout.
            obj2.transform.SetParent(this.m_grid.transform);
            obj2.transform.localPosition = Vector3.zero;
            obj2.transform.localEulerAngles = Vector3.zero;
            obj2.transform.localScale = Vector3.one;
            obj2.GetComponent<AwardItem>().UpdateUI(this.m_kindInfo.objList[i]);
        }
    }

    private void Update()
    {
        if (this.m_isRemove)
        {
            // RemovePopUI destroys this object immediately, so this branch runs at most once.
            PopUiManager.GetInstance().RemovePopUI(base.gameObject);
        }
    }
}
