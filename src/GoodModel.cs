/*
 * Fills in one shop item cell and handles its buy button. Awake caches every child widget by path,
 * including six star icons. CreateGood then stores the item record, calls ForSell to show the full
 * layout, and hides or fills parts by kind, price unit, VIP status, ownership, good type and
 * goodId. It returns early for items with no purchase kind, which may switch the cell to the
 * NotForSell layout. BuyGood sends gift packs to ShowDetail's popups and everything else to
 * ShopBuy. ShopBuy passes RMB items straight to BuyManager, and for other items it checks the
 * player's balance with IsCanBuy before buying or showing the diamond gift popup.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GoodModel : MonoBehaviour
{
    int m_starmax = 6;
    /// <summary>
    /// Bonus amounts shown on the bonus board for gold and diamond items, indexed by goodId minus
    /// 1. This limits those goodIds to 1 through 8.
    /// </summary>
    string[] m_jinsong = new string[8] { "1888", "8888", "18888", "28888", "8", "60", "375", "1000" };
    ///商品的名称
    Text m_goodName;
    ///商品的类型名字
    Text m_typeName;

    ///商品的图标
    Image m_goodIcon;
    ///消费的单位
    Image m_money;
    ///消费的数量
    Text m_moneyNum;
    ///商品划掉的原本的消费数量
    Image m_xiexian;
    Text m_vipMoneyNum;
    ///购买按钮
    Button m_buy;
    Button m_buyText;
    ///已经拥有的图片
    Image m_haveImg;
    ///已经拥有的文字
    Text m_haveText;

    ///商品等级
    Image m_lvImg;
    Text m_lvText;

    Image m_discountImg;
    Text m_discountText;

    ///星级
    GameObject m_starPanel;

    GameObject m_songboard;

    Text m_songNum;
    GameObject m_buyNum;

    GameObject m_nosell;

    Text m_nosellText;
  
    GameObject m_double;
    ///星级的显示对象
    List<GameObject> objectList;
    public ShopManager.GoodInfor m_goodInfo;
    public int m_sortId;//排序编号

    /// <summary>
    /// Indexed by the integer value of the kind's price unit, so the array needs a slot for each
    /// unit used.
    /// </summary>
    [SerializeField]
    Sprite[] m_spriteUnit;

    /// <summary>
    /// Indexed by goodId minus 1 for gold and diamond items only.
    /// </summary>
    [SerializeField]
    Sprite[] m_spriteBuyNum;

    /// <summary>
    /// Every path must exist under this cell; a missing child throws here.
    /// </summary>
    void Awake()
    {
        m_goodName = transform.Find("goodName").GetComponent<Text>();
        m_typeName = transform.Find("typeName").GetComponent<Text>();
        m_goodIcon = transform.Find("goodIcon").GetComponent<Image>();
        m_money = transform.Find("money").GetComponent<Image>();
        m_moneyNum = transform.Find("moneyNum").GetComponent<Text>();
        m_xiexian = transform.Find("moneyNum/Image").GetComponent<Image>();
        m_vipMoneyNum = transform.Find("vipmoneyNum").GetComponent<Text>();
        m_buy = transform.Find("buy").GetComponent<Button>();
        m_buyText = transform.Find("buy/text").GetComponent<Button>();
        m_haveImg = transform.Find("haveImg").GetComponent<Image>();
        m_haveText = m_haveImg.transform.Find("haveText").GetComponent<Text>();
        m_lvImg = transform.Find("lvImg").GetComponent<Image>();
        m_lvText = m_lvImg.transform.Find("lvText").GetComponent<Text>();
        m_discountImg = transform.Find("discount").GetComponent<Image>();
        m_discountText = m_discountImg.transform.Find("discountText").GetComponent<Text>();
        m_songboard = transform.Find("songboard").gameObject;
        m_songNum = transform.Find("songboard/songnum").GetComponent<Text>();
        m_buyNum = transform.Find("buyName").gameObject;

        m_nosell = transform.Find("nosell").gameObject;
        m_nosellText = transform.Find("nosellText").GetComponent<Text>();
        m_nosell.SetActive(false);

        m_double = transform.Find("double").gameObject;

        m_starPanel = transform.Find("starPanel").gameObject;
        objectList = new List<GameObject>();
        // Fills objectList with z_star1 through z_star6, so objectList[i] holds star i+1.
        for (int i = 1; i <= m_starmax; i++)
        {
            GameObject obj = transform.Find("starPanel/z_star" + i).gameObject;
            objectList.Add(obj);
        }
    }

    /// <summary>
    /// Restores the selling layout after a possible NotForSell. The slash image and the individual
    /// stars are not touched here.
    /// </summary>
    public void ForSell()
    {
            m_money.gameObject.SetActive(true);
            m_moneyNum.gameObject.SetActive(true);
            m_vipMoneyNum.gameObject.SetActive(true);

            m_buy.gameObject.SetActive(true);

            m_haveImg.gameObject.SetActive(true);

            m_lvImg.gameObject.SetActive(true);
            m_lvText.gameObject.SetActive(true);

            m_discountImg.gameObject.SetActive(true);
            m_songboard.SetActive(true);
            m_buyNum.gameObject.SetActive(true);
            m_starPanel.SetActive(true);
            m_nosell.SetActive(false);
            m_nosellText.gameObject.SetActive(false);
            m_double.SetActive(false);
       
    }

    /// <summary>
    /// Hides the whole price and buy area and shows only the not-for-sale image and text.
    /// </summary>
    public void NotForSell()
    {
        m_money.gameObject.SetActive(false);
        m_moneyNum.gameObject.SetActive(false);
        m_vipMoneyNum.gameObject.SetActive(false);

        m_buy.gameObject.SetActive(false);

        m_haveImg.gameObject.SetActive(false);

        m_lvImg.gameObject.SetActive(false);
        m_lvText.gameObject.SetActive(false);

        m_discountImg.gameObject.SetActive(false);
        m_songboard.SetActive(false);
        m_buyNum.gameObject.SetActive(false);
        m_starPanel.SetActive(false);

        m_double.SetActive(false);

        m_nosell.SetActive(true);
        m_nosellText.gameObject.SetActive(true);
     
    }
    ///创建商品的显示
    public void CreateGood(ShopManager.GoodInfor goodInfor)
    {
        m_goodInfo = goodInfor;

        // Called first so parts hidden for an earlier item come back before this item's checks
        // hide them again.
        ForSell();

        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
        {
            m_buy.gameObject.tag = "AWP_Buy_Icon";
        }
                m_goodName.text = m_goodInfo.goodName;
        
        // A type name of "-1" shows an empty label.
        if (m_goodInfo.typeName.Equals("-1"))
        {
            m_typeName.text = "";
        }
        else
        {
            m_typeName.text = m_goodInfo.typeName;
        }
        m_goodIcon.GetComponent<Image>().sprite = IconManager.Instance.GetSpriteByImgName(m_goodInfo.goodIcon);
  
        m_goodIcon.GetComponent<Image>().SetNativeSize();
        // A good with no purchase kind gets only its name and icon. When the shop table's
        // sell_icon is 1, it switches to the not-for-sale layout with the table's sell_describe
        // text. Either way the method stops here, leaving the price widgets as ForSell left them.
        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_Null)
        {
            if (shop.Instance().getIntById(m_goodInfo.goodId.ToString(), "sell_icon") == 1)
            {
                NotForSell();
                m_nosellText.text = shop.Instance().getById(m_goodInfo.goodId.ToString(), "sell_describe");
            }
            return;
        }
       
        // Reads the kind record from BuyManager by kindsId; the price unit picks the currency
        // sprite.
        m_money.GetComponent<Image>().sprite =   m_spriteUnit[(int)BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit];
        m_money.GetComponent<Image>().SetNativeSize();
        m_moneyNum.text = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice.ToString();

        // Only diamond prices with VIP get the discounted second price. If the discount returned
        // 0.8, a price of 100 would show 80. The product is printed as a float.
        if (VipManage.GetInstance().GetIsBuyVip() && BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit == GameDefine.EN_UnitType.UnitDiamond)
        {
            m_vipMoneyNum.text = ((BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice * VipManage.GetInstance().GetDiamondDiscount())).ToString();
            // The label text is fixed and does not read the discount value.
            m_discountText.text = string.Format("{0}{1}{2}", 20, "%", " OFF");
            m_xiexian.gameObject.SetActive(true);
            m_discountImg.gameObject.SetActive(true);
            m_vipMoneyNum.gameObject.SetActive(true);
        }
        else
        {
            m_xiexian.gameObject.SetActive(false);
            m_discountImg.gameObject.SetActive(false);
            m_vipMoneyNum.gameObject.SetActive(false);
        }

        // Ownership is written back into the stored record. An owned item keeps the owned image
        // from ForSell and disables both buttons, while an unowned one hides the image.
        m_goodInfo.goodHaveNum = BuyManager.GetInstance().IsHavedByKindId(m_goodInfo.kindsId);
        if (m_goodInfo.goodHaveNum)
        {
            m_haveText.text = string.Format("{0}", "Already Owned"); ;
            m_buy.interactable = false;
            m_buyText.interactable = false;

        }
        else
        {
            m_buy.interactable = true;
            m_buyText.interactable = true;
            m_haveImg.gameObject.SetActive(false);
        }

        // Both branches hide the level badge. Only a weapon with a positive level gets its text
        // set.
        if (m_goodInfo.goodLv <= 0 || m_goodInfo.goodType != GameDefine.EN_GoodType.GoodWeapen)
            m_lvImg.gameObject.SetActive(false);
        else
        {
            m_lvImg.gameObject.SetActive(false);
            m_lvText.text = string.Format("{0}{1}", "Lv", m_goodInfo.goodLv);
        }

        if (m_goodInfo.goodType != GameDefine.EN_GoodType.GoodWeapen)
        {
            m_starPanel.SetActive(false);
        }
        else
        {
            // The star level comes from the first object of the kind's object list. With a level
            // of 4, z_star5 and z_star6 are hidden. Stars are only turned off here, never back on.
            int starLevel = WeaponDataManager.instance.getWeaponStarLevel(BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).objList[0].objectId);
            for (int i = 0; i < m_starmax; i++)
            {
                if (i >= starLevel)
                {
                    objectList[i].SetActive(false);
                }
            }
        }

        // The double badge for diamonds follows SaveManager's first-diamond-purchase check.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodDiamond)
        {
            if (SaveManager.Instance.CheckFirstBuyDiamond())
            {
                m_double.SetActive(true); 
            }
            else
            {
                m_double.SetActive(false);
            }
        }
        if ( m_goodInfo.goodType == GameDefine.EN_GoodType.GoodGold || m_goodInfo.goodType == GameDefine.EN_GoodType.GoodDiamond )
        {
            if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodGold)
            {
                // goodId must be 1 to 8 for both the bonus text and the buy-number sprite below.
                m_songNum.text = string.Format("额外赠送{0}黄金", m_jinsong[m_goodInfo.goodId - 1]);
            }
            else
            {
                m_songNum.text = string.Format("额外赠送{0}钻石", m_jinsong[m_goodInfo.goodId - 1]);

                // The small diamond kind keeps its bonus text but hides the board.
                if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_SmallDiamond)
                {
                    m_songboard.SetActive(false);
                }
            }

            m_buyNum.GetComponent<Image>().sprite = m_spriteBuyNum[m_goodInfo.goodId - 1];
        }
        else
        {
            // Goods other than gold and diamonds show neither the bonus board nor the buy-number
            // image.
            m_songboard.SetActive(false);
            m_buyNum.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the click sound for every item, then chooses between a gift-pack popup and a direct
    /// purchase.
    /// </summary>
    public void BuyGood()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
        {
            // Sends the GUIDE_FINISH global event with the value 32 before any purchase check.
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 32);
        }
        /////此物品为礼包
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodPresent)
        {
            ///展示礼包的具体内容
            ShowDetail();
            return;
        }
        ShopBuy(m_goodInfo);
    }

    ///展示礼包的具体内容
    void ShowDetail()
    {
        // Already-owned packs open nothing.
        if (BuyManager.GetInstance().IsHavedByKindId(m_goodInfo.kindsId))
        {
            return;
        }

        // Kinds not listed here fall through and open no popup.
        switch(m_goodInfo.kindsId)
        {
            case BuyManager.EN_KindType.e_NewBiePre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewBie,true);
                break;
            case BuyManager.EN_KindType.e_BestPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BestGod, true);
                break;
            case BuyManager.EN_KindType.e_ItemPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Item, true);
                break;
            case BuyManager.EN_KindType.e_JJPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_JJGod, true);
                break;
            case BuyManager.EN_KindType.e_TJPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_TJGod, true);
                break;


            case BuyManager.EN_KindType.e_rocketPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Rocket, true);
                break;
            case BuyManager.EN_KindType.e_RocketProfesser:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_RocketProfesser, true);
                break;

            case BuyManager.EN_KindType.e_AntitankPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Antitank, true);
                break;
            case BuyManager.EN_KindType.e_AntitankeProfesser:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_AntitankProfesser, true);
                break;

            case BuyManager.EN_KindType.e_VIPPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip,true);
                break;
             
            case BuyManager.EN_KindType.e_XunZhang:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_XunZhang,true);
                break;
            case BuyManager.EN_KindType.e_ZhiZunXunZhang:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ZhiZunXunZhang, true);
                break;
            case BuyManager.EN_KindType.e_SmallXunZhang:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SmallXunZhang, true);
                break;


            case BuyManager.EN_KindType.e_CheapGift:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CheapGift, true);
                break;
            case BuyManager.EN_KindType.e_CureBag:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CureBag, true);
                break;
            case BuyManager.EN_KindType.e_ELITE:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_EliteGift, true);
                break;
        }
    }

    void OnDestroy()
    {
      
    }

    ///是否需要sdk
    public bool IsNeedSdk()
    {
        // True only when the kind is priced in the RMB unit.
        return BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit == GameDefine.EN_UnitType.UnitRMB;
    }
    
    ///是否有足够的钱
    bool IsCanBuy()
    {
        // Only diamond and gold prices can return true; any other unit leaves the result false.
        bool isEnougMon = false;

         GameDefine.EN_UnitType type = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit;
        switch(type)
        {
            case GameDefine.EN_UnitType.UnitDiamond:
                    float num =BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                   
                   if(VipManage.GetInstance().GetIsBuyVip())
                   {
                       // The VIP discount is truncated to an integer. A hypothetical 99 × 0.8 =
                       // 79.2 becomes 79 before it is compared with the player's diamonds.
                       num = (int)(num * VipManage.GetInstance().GetDiamondDiscount());
                   }

                    isEnougMon = PlayerDataManager.GetInstance().Diamonds >= num;
                break;
            case GameDefine.EN_UnitType.UnitGold:
                    isEnougMon =PlayerDataManager.GetInstance().GoldMoney >= BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                break;
        }
        return isEnougMon;
    }

    ///购买事件
    public void ShopBuy(ShopManager.GoodInfor goodInfo)
    {
        // Set first because IsNeedSdk and IsCanBuy read m_goodInfo, not the parameter.
        m_goodInfo = goodInfo;
        ///不要sdk
        if (!IsNeedSdk())
        {
            if (IsCanBuy())
            {
               
               // Passes the full table price, not the discounted amount used in the check.
               BuyManager.GetInstance().ShopBuy(goodInfo.kindsId, BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit,BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice);
            }
            else
            {
                ///钱不够，礼包界面触发
                PopUiManager.GetInstance().ShowDiamondGift(BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice);
            }

            return;
        }
        ///sdk
        BuyManager.GetInstance().ShopBuy(goodInfo.kindsId);
    }
}
