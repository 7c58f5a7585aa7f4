/*
 * UGoodData pairs a sort key with a GoodInfor record describing one shop item. ShopManager itself
 * only listens for MAINMENUBACK on its own transform and returns through MainFunc.back.
 */
using UnityEngine;

/// <summary>
/// 商店脚本
/// </summary>
public class UGoodData
{
    public int sortID;
    public ShopManager.GoodInfor data;//生成该物品所需信息
}
public class ShopManager : MonoBehaviour
{
    //物品
    public struct GoodInfor
    {
        public int goodId; //商品id
        public GameDefine.EN_GoodType goodType;  //商品类型  
        public string goodName;   //商品名
        public string goodDescribe;    //商品介绍
        public string goodIcon;  //商品图片
        public int goodDiscount;    //商品折扣      
        public bool goodHaveNum;
        public int goodLv; //商品等级      
        public int starLv; //品质星级
        public BuyManager.EN_KindType kindsId;
        public string typeName;
    };
    private ShopManager.GoodInfor m_goodInfo;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        // Registered in OnEnable and removed in OnDisable, so the back event is handled only while
        // the shop is active.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromShop);
    }

    private void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromShop);
    }

    private void backFromShop()
    {
        MainFunc.back();
    }

    private void OnDestroy()
    {
    }
}
