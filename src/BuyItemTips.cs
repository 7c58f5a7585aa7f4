/*
 * Shows a diamond-priced purchase tip for a consumable item and carries out the purchase. Awake
 * registers a targeted CreateBuyTips event that stores an ItemData. Start then binds the text and
 * image widgets by scene name, and initData sets the ID to 901 and reloads the displayed fields
 * from the items and item_use tables before drawing them. With enough diamonds, a buy sends
 * BUYITEMS, grants the item count, subtracts diamonds and closes the pop-up. Otherwise it opens a
 * diamond gift offer with SuccessBuy as its callback and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;

public class BuyItemTips : MonoBehaviour
{
    private Text m_tDescribe;
    private Text m_tNum;
    private Text m_tPrice;
    private Image m_iCheckImage;
    private Image m_iImage;
    bool m_IsCheckClick;

    public delegate void ArgCallback(object args);
    public delegate void Callback();

    ArgCallback m_ArgCallBack;
    Callback m_CallBack;

    /// <summary>
    /// Plain value type, so assigning it to m_item copies every field; initData then edits that
    /// copy in place.
    /// </summary>
    public struct ItemData
    {
        public int m_ID;  //鎬ュ強鎭㈠寘ID
        public int m_Type; //绫诲瀷  
        public int m_Qulity;  //璐ㄩ噺
        public int m_Num;  //鏁伴噺
        public string m_Name;  //鍚嶇О
        public string m_Des; //鎻忚堪
        public int m_PriceType; //浠锋牸绫诲瀷
        public int m_Price; //浠锋牸
        public string m_Image;  //鍥剧墖鍚嶇О
    }

    ItemData m_item;

    private void Awake()
    {
        // Pairs with the Unregister in OnDestroy. The same handler and event name must be passed
        // to both so the registration is removed when this object goes away.
        vp_TargetEvent<ItemData>.Register(gameObject, "CreateBuyTips", CreateBuyTips);
       
    }

    private void OnDestroy()
    {
        vp_TargetEvent<ItemData>.Unregister(gameObject, "CreateBuyTips", CreateBuyTips);

    }

    void CreateBuyTips(ItemData _item)
    {
        m_item = _item;
    }


    void Start()
    {
        Transform tDes = GameObject.Find("buyDescribeText").transform;
        m_tDescribe = tDes.GetComponent<Text>();

        Transform tNum = GameObject.Find("NumText").transform;
        m_tNum = tNum.GetComponent<Text>();

        Transform tPrice = GameObject.Find("priceText").transform;
        m_tPrice = tPrice.GetComponent<Text>();

        Transform image = GameObject.Find("itemImage").transform;
        m_iImage = image.GetComponent<Image>();

        m_IsCheckClick = PlayerDataManager.GetInstance().IsPopBuyUI;
        initData();
    }

    private void initData()
    {
        // Every field UpDateUI draws is reloaded from the tables keyed by this ID. Only m_Qulity
        // and m_PriceType keep what CreateBuyTips stored.
        m_item.m_ID = 901; //璞嗗瓙
        m_item.m_Image = items.Instance().getById(m_item.m_ID.ToString(),"items_pic");
        m_item.m_Des = item_use.Instance().getById(m_item.m_ID.ToString(),"item_describe");
        m_item.m_Num = item_use.Instance().getIntById(m_item.m_ID.ToString(), "item_nub");
        m_item.m_Name = item_use.Instance().getById(m_item.m_ID.ToString(), "item_name");
        m_item.m_Price = item_use.Instance().getIntById(m_item.m_ID.ToString(), "item_price");
        m_item.m_Type = item_use.Instance().getIntById(m_item.m_ID.ToString(), "item_type");

        UpDateUI();
    }

    public void OnClick()
    {
        BuyClick();

    }

    /// <summary>
    /// 璐拱閬撳叿
    /// </summary>
    private void BuyClick()
    {
        // Uses strict less-than, so a balance exactly equal to the price is enough to buy
        // directly.
        if (PlayerDataManager.GetInstance().Diamonds < m_item.m_Price)
        {
            // The shortfall path builds a one-entry offer for this item (type, ID, count), priced
            // in diamonds and tagged e_Skill1. It passes the offer by ref to ShowDiamondGift, with
            // SuccessBuy as the completion callback.
            List<GameDefine.ObjectInfo> objlist = new List<GameDefine.ObjectInfo>();
            GameDefine.ObjectInfo objInfo = new GameDefine.ObjectInfo();
            objInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            objInfo.objectId = m_item.m_ID;
            objInfo.objectNum = m_item.m_Num;
            objlist.Add(objInfo);
            BuyManager.KindsInfo tempKind = new BuyManager.KindsInfo();
            tempKind.goodUnit = GameDefine.EN_UnitType.UnitDiamond;
            tempKind.goodPrice = (float)m_item.m_Price;
            tempKind.objList = objlist;
            tempKind.kindId = BuyManager.EN_KindType.e_Skill1;
            PopUiManager.GetInstance().ShowDiamondGift(ref tempKind, SuccessBuy);
            RemoveSelf();
            return;
        }

        // BUYITEMS is sent before the item is granted and the diamonds are subtracted, so
        // listeners to that event see the balances from before the purchase.
        SuccessBuy();

        GameDefine.ObjectInfo objInf = new GameDefine.ObjectInfo();
        objInf.objectType = GameDefine.EN_ObjectType.ObjectItem;
        objInf.objectId = m_item.m_ID;
        objInf.objectNum = m_item.m_Num;
        AddObjectManager.Instance.AddObjectByObjectInfo(objInf);
        // m_Price is an int, so the deduction matches the displayed price exactly: 30 shown means
        // 30 diamonds removed.
        PlayerDataManager.GetInstance().DiamondsChange(-m_item.m_Price);
        RemoveSelf();
    }

    void SuccessBuy()
    {
        vp_GlobalEvent.Send(EventName.BUYITEMS);
    }

    public void OnCheckClick()
    {
        m_IsCheckClick = !m_IsCheckClick;
        PlayerDataManager.GetInstance().IsPopBuyUI = m_IsCheckClick;
        if (!m_iCheckImage)
        {
            return;
        }
        UpDateUI();
    }

    void UpDateUI()
    {
        // Needs Start to have bound the widgets, since it writes straight into them.
        m_tDescribe.text = m_item.m_Des.ToString();
        m_tNum.text = m_item.m_Num.ToString();
        m_tPrice.text = m_item.m_Price.ToString();

        m_iImage.sprite = IconManager.Instance.GetSpriteByImgName(m_item.m_Image);
    }

    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
