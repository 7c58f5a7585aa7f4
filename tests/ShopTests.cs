/*
 * Builds the menu's economy screens from bare GameObjects and drives purchases through BuyManager,
 * the pay callbacks, the pop-ups and the backpack. Boot resets the statics these screens keep and
 * boots the title data, so each test starts from 2000 gold and 50 diamonds. Ui creates any missing
 * step of a path, and BuildShop assembles the shop from it. A purchase first only logs a "java:
 * startbuy" line and grants nothing; goods arrive only when a test calls UIData.buysuccess or
 * BuyCallBackManager.PayResultSucceed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's economy screens are prefabs that aren't in the repository: these helpers build the
// objects their scripts look up, by the names the scripts use.
public abstract class EconomyTest : GameTest
{
    // The game's data booted as TitleMain does, the statics these screens keep reset, and the
    // scene's UIData and BuyCallBackManager (the Java side's message receivers).
    protected static void Boot()
    {
        // Nulling these singleton fields makes the next GetInstance build fresh managers. The
        // weapon and item managers are reached through statics, so their UI selections are set
        // back here rather than carrying over from an earlier test.
        SetStatic(typeof(BuyManager), "m_buyManager", null);
        SetStatic(typeof(PopUiManager), "m_popUiManager", null);
        SetStatic(typeof(VipManage), "m_vipManager", null);
        BuyManager.OnceUpgrade = 0;
        WeaponDataManager weapons = WeaponDataManager.instance;
        weapons.m_curUiWeapon = null;
        weapons.m_currentWeaponType = weapons.m_currentUiWeapon = weapons.m_compareModel = 0;
        weapons.CurPartIndex = WeaponDataManager.EN_WEAPONPART.Barrel;
        ItemManager.instance.m_curItem = null;
        BuildTitleScene();
        Engine.Step(2);
        // Added after the title boot; tests reach them by name or through UIData._Instance to play
        // the Java side's answers.
        new GameObject("UIData").AddComponent<UIData>();
        new GameObject("BuyCallBackManager").AddComponent<BuyCallBackManager>();
    }

    // The object at path under root, made with the missing steps; with T, that component on it.
    protected static GameObject Ui(Transform root, string path)
    {
        // Walks the path one name at a time with Transform.Find and creates a child where a name
        // is missing, so an existing object is reused: "buy/text" followed by "buy" yields a
        // single buy object.
        Transform t = root;
        foreach (string step in path.Split('/'))
        {
            Transform next = t.Find(step);
            if (next == null)
            {
                next = new GameObject(step).transform;
                // false keeps the new child's local position, rotation and scale at their defaults
                // instead of preserving its world placement.
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject;
    }

    protected static T Ui<T>(Transform root, string path) where T : Component
    {
        GameObject go = Ui(root, path);
        // Reuses a component already on the object, so calling twice with the same path adds no
        // second one.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // The shop prefab: BottomBoard's tabs over GoodScollManager's four pages, filled with clones
    // of a GoodModel tile; awake, or left asleep as a prefab for the menu to instantiate.
    protected static GameObject BuildShop(bool awake = true)
    {
        GameObject tile = new GameObject("goodModel");
        foreach (string text in new[] { "goodName", "typeName", "moneyNum", "vipmoneyNum", "haveImg/haveText", "lvImg/lvText", "discount/discountText", "songboard/songnum", "nosellText" })
        {
            Ui<Text>(tile.transform, text);
        }
        foreach (string image in new[] { "goodIcon", "money", "moneyNum/Image", "haveImg", "lvImg", "discount", "buyName" })
        {
            Ui<Image>(tile.transform, image);
        }
        Ui<Button>(tile.transform, "buy/text");
        Ui<Button>(tile.transform, "buy");
        Ui(tile.transform, "nosell");
        Ui(tile.transform, "double");
        for (int i = 1; i <= 6; i++)
        {
            Ui(tile.transform, "starPanel/z_star" + i);
        }
        GoodModel model = tile.AddComponent<GoodModel>();
        // Set by reflection, since Flags covers both public and non-public instance fields; the
        // arrays hold 4 and 8 empty slots.
        typeof(GoodModel).GetField("m_spriteUnit", Flags).SetValue(model, new Sprite[4]);
        typeof(GoodModel).GetField("m_spriteBuyNum", Flags).SetValue(model, new Sprite[8]);

        GameObject shop = new GameObject("ShopPrefab", typeof(Canvas));
        // The shop stays inactive while it is assembled. Components added to an inactive object
        // don't run Awake or OnEnable until it is active in the hierarchy, so every path and
        // m_goodPrefab exist before the managers wake.
        shop.SetActive(false);
        GameObject pages = Ui(shop.transform, "allScoll");
        pages.SetActive(false);
        for (int i = 1; i <= 4; i++)
        {
            // Each of the four pages gets a content grid, and each tab gets a Board under bottmBg,
            // numbered 1 to 4; page 3 also gets a ScrollRect.
            Ui<GridLayoutGroup>(shop.transform, "allScoll/scoll" + i + "/content");
            Ui(shop.transform, "bottmBg/Board" + i);
        }
        Ui<ScrollRect>(shop.transform, "allScoll/scoll3");
        Ui(shop.transform, "dragEvent");
        pages.AddComponent<GoodScollManager>().m_goodPrefab = tile;
        pages.SetActive(true);
        shop.AddComponent<BottomBoard>();
        shop.AddComponent<ShopManager>();
        // With awake false, the shop stays an inactive template for the menu to clone as
        // ShopPrefab(Clone).
        shop.SetActive(awake);
        return shop;
    }

    protected const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

    protected static string Text(Transform root, string path)
    {
        // Text, Shown and Click look a path up relative to root; a missing path throws a
        // NullReferenceException instead of returning a value.
        return root.Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(Transform root, string path)
    {
        // Uses activeSelf, not activeInHierarchy: this is the object's own flag, even under an
        // inactive parent.
        return root.Find(path).gameObject.activeSelf;
    }

    protected static void Click(Transform root, string path)
    {
        root.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Read anew on each use, so a test can compare values before and after an action.
    /// </summary>
    protected static int Gold => PlayerDataManager.GetInstance().GoldMoney;

    protected static int Diamonds => PlayerDataManager.GetInstance().Diamonds;

    protected static void AssertRanClean()
    {
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }
}

public class ShopTests : EconomyTest
{
    [Fact]
    public void JavaSidesUnpaidAnswerGrantsNothingAndThePaidCallbacksGrantTheGoods()
    {
        Boot();
        int gold = Gold, diamonds = Diamonds;

        // GoodBuy only logs startbuy(1); gold and SGoodsCount1 stay as they were until the paid
        // callback.
        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_SmallGold);
        Engine.Step(2);
        Assert.Contains("java: startbuy(1)", Engine.Log);
        Assert.Equal(gold, Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("SGoodsCount1"));

        // The paid answer adds 6000 gold and counts one small gold purchase; PayResultSucceed with
        // "4" adds 60 diamonds.
        UIData._Instance.buysuccess("jblb1");
        Assert.Equal(gold + 6000, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("SGoodsCount1"));
        GameObject.Find("BuyCallBackManager").GetComponent<BuyCallBackManager>().PayResultSucceed("4");
        Assert.Equal(diamonds + 60, Diamonds);
        AssertRanClean();
    }

    [Fact]
    public void PurchaseThatWouldPassTheMoneyCapIsRefusedBeforePaying()
    {
        Boot();
        // 2000 + 9,995,000 gives 9,997,000 gold, so a small gold pack's 6000 would pass the cap.
        // ShopBuy shows the limit dialog and never logs startbuy(1), while the diamond pack still
        // goes to payment as startbuy(4).
        PlayerDataManager.GetInstance().MoneyChange(9995000);
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_SmallGold);
        Engine.Step(2);
        Assert.DoesNotContain("java: startbuy(1)", Engine.Log);
        Assert.Equal("Gold coins have reached the limit and cannot be purchased", Text(GameObject.Find("DialogBoard(Clone)").transform, "CurUi/PanelBg/shopSuccess/buySuccessText"));
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_SmallDiamond);
        Engine.Step(2);
        Assert.Contains("java: startbuy(4)", Engine.Log);
    }

    [Fact]
    public void ShopSellsAWeaponForDiamondsAndListsItLastAsOwned()
    {
        Boot();
        // 50 + 1000 = 1050 diamonds. The shop opens on page 4, and ClickIcon(3) shows page 3, the
        // weapons.
        PlayerDataManager.GetInstance().DiamondsChange(1000);
        GameObject shop = BuildShop();
        Engine.Step(1);
        Assert.True(Shown(shop.transform, "allScoll/scoll4"));
        Assert.False(Shown(shop.transform, "allScoll/scoll3"));

        shop.GetComponent<BottomBoard>().ClickIcon(3);
        Transform weapons = shop.transform.Find("allScoll/scoll3/content");
        Assert.True(weapons.parent.gameObject.activeSelf);
        Assert.Equal(new[] { "SCAR", "SVD", "MG3" }, Tiles(weapons, "goodName"));
        Assert.Equal(new[] { "600", "300", "600" }, Tiles(weapons, "moneyNum"));

        // Buying SCAR at 600 leaves 1050 − 600 = 450, grants gun 1103 and moves its tile last,
        // marked Already Owned, with its buy button disabled.
        weapons.GetChild(0).GetComponent<GoodModel>().BuyGood();
        Assert.Equal(450, Diamonds);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1103));
        Assert.Equal(new[] { "SVD", "MG3", "SCAR" }, Tiles(weapons, "goodName"));
        Assert.Equal("Already Owned", Text(weapons.GetChild(2), "haveImg/haveText"));
        Assert.False(weapons.GetChild(2).Find("buy").GetComponent<Button>().interactable);

        // Child 1 is now MG3 at 600, more than 450. The buy is refused, no diamonds are spent, gun
        // 1303 stays unowned and a PresentModel popup opens.
        weapons.GetChild(1).GetComponent<GoodModel>().BuyGood();
        Assert.Equal(450, Diamonds);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1303));
        Assert.NotNull(GameObject.Find("PresentModel(Clone)"));
        AssertRanClean();
    }

    [Fact]
    public void GiftCentreSellsThePackWhenPaidAndOffersPopUpsOfPacksNotOwned()
    {
        Boot();
        MenuScene.BuildMain();
        Engine.Step(2);
        // The gift view's children are built before UIGiftView is added, with the item template
        // inactive; the view fills the grid with five items and describes the first.
        GameObject view = new GameObject("GiftView");
        GameObject item = Ui(view.transform, "ScrollRect/Grid/GiftItem");
        Ui<Text>(item.transform, "NameText");
        Ui(item.transform, "Select");
        item.SetActive(false);
        item.AddComponent<UIGiftItem>();
        Ui<Text>(view.transform, "DesNameText");
        Ui<Image>(view.transform, "DesImage");
        Ui<Button>(view.transform, "BuyButton");
        view.AddComponent<UIGiftView>();
        Transform grid = view.transform.Find("ScrollRect/Grid");
        Assert.Equal(5, grid.childCount);
        Assert.Equal("Newbie pack", Text(view.transform, "DesNameText"));
        Assert.True(grid.GetChild(1).gameObject.activeSelf);

        // BuyButton logs startbuy(12). The paid answer then saves the newbie present, hides that
        // item and moves the description on to the item pack.
        Click(view.transform, "BuyButton");
        Engine.Step(2);
        Assert.Contains("java: startbuy(12)", Engine.Log);

        UIData._Instance.buysuccess("xslb");
        Assert.True(SaveManager.loadNewBiePresent());
        Assert.False(grid.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Item pack", Text(view.transform, "DesNameText"));

        // The e_NewBie popup shows nothing once its pack is owned. The e_OldMan popup offers the
        // Assault pack, and its buy button closes the popup without granting gun 1104, because no
        // paid answer follows.
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewBie);
        Assert.Null(GameObject.Find("PresentModel(Clone)"));
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_OldMan);
        Transform pop = GameObject.Find("PresentModel(Clone)").transform;
        Assert.Equal("Assault pack", Text(pop, "CurUi/GiftBoard/TitleText"));
        Assert.Equal("X5", Text(pop.Find("CurUi/GiftBoard/Grid").GetChild(2), "numText"));
        Click(pop, "CurUi/GiftBoard/BuyButton");
        Engine.Step(3);
        Assert.Null(GameObject.Find("PresentModel(Clone)"));
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1104));

        // The sale offers the menu pushes as it opens, returns to the main menu, the shop and endless.
        foreach (string point in new[] { "enterPush", "returnPush", "shopPush", "endnessPush" })
        {
            // Each point is pushed with "all"; the gold pack popup pre_gold_1 ends on top, and no
            // log line may start with "Error".
            PushManager.Instance.PushPoint(point, "all");
        }
        Assert.Equal("pre_gold_1", GameObject.Find("PresentModel(Clone)/CurUi/PreBoard").GetComponent<Image>().sprite.name);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));

        Button sniper = grid.GetChild(3).GetComponent<Button>();
        // The sniper item gets a pointer down before its click, as a touch would send; the
        // description then shows the Sniper pack.
        sniper.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        sniper.onClick.Invoke();
        Assert.Equal("Sniper pack", Text(view.transform, "DesNameText"));
        AssertRanClean();
    }

    [Fact]
    public void VipPackWhenPaidCutsDiamondPricesByAFifth()
    {
        Boot();
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip);
        Transform pop = GameObject.Find("PresentModel(Clone)").transform;
        Assert.Equal("VIP pack", Text(pop, "CurUi/GiftBoard/TitleText"));
        Click(pop, "CurUi/GiftBoard/BuyButton");
        Engine.Step(3);
        // The paid VIP pack sets the VIP flag, saves it as the string "True", grants gun 1102 and
        // leaves 350 diamonds.
        UIData._Instance.buysuccess("viptc");
        Assert.True(VipManage.GetInstance().GetIsBuyVip());
        Assert.Equal("True", PlayerPrefs.GetString("isBuyVip"));
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1102));
        Assert.Equal(350, Diamonds);

        GameObject shop = BuildShop();
        shop.GetComponent<BottomBoard>().ClickIcon(3);
        // Child 1 of the weapons page is the SVD at 300 diamonds. With VIP it shows 300 × 0.8 =
        // 240 and "20% OFF", and buying it leaves 350 − 240 = 110.
        Transform svd = shop.transform.Find("allScoll/scoll3/content").GetChild(1);
        Assert.Equal("240", Text(svd, "vipmoneyNum"));
        Assert.Equal("20% OFF", Text(svd, "discount/discountText"));
        svd.GetComponent<GoodModel>().BuyGood();
        Assert.Equal(110, Diamonds);
        AssertRanClean();
    }

    [Fact]
    public void RemoveAdsWhenPaidKeepsPanelsAndAdsAway()
    {
        Boot();
        Transform canvas = MenuScene.BuildMain().transform;
        Engine.Step(2);
        GameObject panel = canvas.Find("adsPanel").gameObject;
        removeads ads = panel.GetComponent<removeads>();
        GameObject button = canvas.Find("PanelPresent/removeads").gameObject;
        // Before paying, showads shows the panel and logs one showAdInGame(show).
        ads.showads();
        Assert.True(panel.activeSelf);
        Assert.Single(Engine.Log.FindAll(l => l == "java: showAdInGame(show)"));

        ads.buyads();
        Engine.Step(2);
        Assert.Contains("java: startbuy(quguanggao)", Engine.Log);

        // The paid answer hides adsPanel and the PanelPresent button and saves showads as 1. A new
        // zhonggao object is gone within 3 seconds. Later showads and gold popup calls log no
        // further ad line, so the count stays at one.
        UIData._Instance.buysuccess("quguanggao");
        Assert.False(panel.activeSelf || button.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("showads"));
        new GameObject("zhonggao").AddComponent<zhonggao>();
        Engine.Run(3);
        Assert.Null(GameObject.Find("zhonggao"));
        ads.showads();
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold);
        Assert.Single(Engine.Log.FindAll(l => l == "java: showAdInGame(show)"));
        Assert.DoesNotContain("java: showAdiconInGame()", Engine.Log);
        AssertRanClean();
    }

    [Fact]
    public void BackpackShowsItemsWhereToGetThemAndSellsAStackForGold()
    {
        Boot();
        MenuScene.BuildMain();
        // An inactive shop is set as ShopPrefab so that buyGoto can clone it; the clone is later
        // found as ShopPrefab(Clone).
        MainSceneControl.Instance.ShopPrefab = BuildShop(false);
        Engine.Step(2);
        // Three grenades, two of item 701 and one of item 502; the bag opens with the grenade
        // selected.
        ItemManager.instance.AddItem(GameDefine.IntGRENADE_ID, 3);
        ItemManager.instance.AddItem(701, 2);
        ItemManager.instance.AddItem(502, 1);
        GameObject bag = new GameObject("ItemPrefab");
        // The bag is assembled inactive and activated only once every child and template is in
        // place, so ItemUiControl wakes with them all present.
        bag.SetActive(false);
        Transform panel = Ui(bag.transform, "Panel/Panel").transform;
        foreach (string text in new[] { "PanelItemDes/TextItemName1", "PanelItemDes/TextItemDes1", "PanelItemDes/TextItemNum1", "PanelPrice/TextItemPrice1" })
        {
            Ui<Text>(panel, text);
        }
        foreach (string button in new[] { "ButtonItemBuy", "ButtonItemUse", "ButtonSellShow", "ButtonItemGet" })
        {
            Ui<Button>(panel, button);
        }
        Ui<Image>(panel, "PanelItemDes/ImageItemQuality1/ImageItem1");
        Ui<Image>(panel, "PanelItemDes/ImageItemQuality1");
        Ui<RectTransform>(panel, "ScrollItems/PanelEmpty");
        Ui<Image>(bag.transform, "Panel/PanelItemBtm/itemTypeSelected");
        for (int i = 1; i <= 5; i++)
        {
            Ui(bag.transform, "Panel/PanelItemBtm/itemBtn" + i);
        }
        Transform get = Ui(bag.transform, "ItemGetUi").transform;
        foreach (string text in new[] { "Panel/TextItemNameGet", "Panel/TextItemNumGet", "Panel/Panel/TextItemGetDescribe" })
        {
            Ui<Text>(get, text);
        }
        Ui<Image>(get, "Panel/ImageItemColorGet/ImageItemGet");
        Ui<Image>(get, "Panel/ImageItemColorGet");
        Ui<Image>(get, "Panel/PanelItemGet");
        GameObject source = new GameObject("itemGetPrefab");
        Ui<Image>(source.transform, "ButtonGet").gameObject.AddComponent<Button>();
        foreach (string text in new[] { "TextGetLevelType", "TextGetLevel", "TypeText" })
        {
            Ui<Text>(source.transform, text);
        }
        // ItemGet gets the source template, with its ItemSingleGet, to list the levels where an
        // item is won.
        get.gameObject.AddComponent<ItemGet>().m_itemGetPrefab = source.AddComponent<ItemSingleGet>().gameObject;
        Transform sell = Ui(bag.transform, "ItemSellUi").transform;
        foreach (string text in new[] { "TextItemPrice", "TextItemNum", "TextSellName", "TextSellNum" })
        {
            Ui<Text>(sell, text);
        }
        Ui<Image>(sell, "ImageSellItem");
        Ui<Image>(sell, "ImageSellQuality");
        ItemSell seller = sell.gameObject.AddComponent<ItemSell>();
        GameObject cell = new GameObject("itemCell", typeof(Image));
        Ui<Image>(cell.transform, "ImageSelected");
        Ui<Image>(cell.transform, "ImageItem");
        Ui<Text>(cell.transform, "Image/Text");
        bag.AddComponent<ItemUiControl>().m_itemPrefab = cell.AddComponent<ItemSingleControl>().gameObject;
        bag.SetActive(true);
        Assert.Equal("Grenade", Text(panel, "PanelItemDes/TextItemName1"));
        Assert.Equal("3", Text(panel, "PanelItemDes/TextItemNum1"));
        Assert.Equal("50", Text(panel, "PanelPrice/TextItemPrice1"));

        // Item 701 is gun parts and can't be bought; showGet lists three levels that give it, the
        // first being 1-2 Harbour.
        ItemManager.instance.m_dicWeaponItems[701].getConrtol().GetComponent<ItemSingleControl>().OnPointerClick(null);
        Assert.Equal("Gun parts", Text(panel, "PanelItemDes/TextItemName1"));
        Assert.False(panel.Find("ButtonItemBuy").GetComponent<Button>().interactable);
        bag.GetComponent<ItemUiControl>().showGet();
        Transform levels = get.Find("Panel/PanelItemGet");
        Assert.Equal(3, levels.childCount);
        Assert.Equal("1-2 Harbour", Text(levels.GetChild(0), "TextGetLevel"));

        ItemManager.instance.m_dicSpecialClip[502].getConrtol().GetComponent<ItemSingleControl>().OnPointerClick(null);
        // For item 502, buyGoto opens a shop clone whose page 4 includes the Sniper pack.
        bag.GetComponent<ItemUiControl>().buyGoto();
        Assert.Contains("Sniper pack", Tiles(GameObject.Find("ShopPrefab(Clone)/allScoll/scoll4/content").transform, "goodName"));

        ItemManager.instance.m_dicTacticItems[GameDefine.IntGRENADE_ID].getConrtol().GetComponent<ItemSingleControl>().OnPointerClick(null);
        // ITEMSHOWSELL opens the sell panel at the price of one grenade, 50. changeSellNum(0)
        // raises it to the whole stack, 3 × 50 = 150. Selling gives 2000 + 150 = 2150 gold,
        // empties the stack and its saved tacticNum, and moves the selection to gun parts.
        vp_GlobalEvent.Send(EventName.ITEMSHOWSELL);
        Assert.Equal("50", Text(sell, "TextItemPrice"));
        seller.changeSellNum(0);
        Assert.Equal("150", Text(sell, "TextItemPrice"));
        seller.sell();
        Assert.Equal(2150, Gold);
        Assert.Equal(0, ItemManager.instance.getItemNumById(GameDefine.IntGRENADE_ID));
        Assert.Equal(0, PlayerPrefs.GetInt("tacticNum"));
        Assert.Equal("Gun parts", Text(panel, "PanelItemDes/TextItemName1"));

        ItemManager.instance.m_dicSpecialClip[502].getConrtol().GetComponent<ItemSingleControl>().OnPointerClick(null);
        // useGoto on item 502 closes the shop and opens the weapon canvas on weapon type 1.
        bag.GetComponent<ItemUiControl>().useGoto();
        Assert.NotNull(GameObject.Find("weaponCanvas(Clone)"));
        Assert.Null(GameObject.Find("ShopPrefab(Clone)"));
        Assert.Equal(1, WeaponDataManager.instance.m_currentWeaponType);
        AssertRanClean();
    }

    private static string[] Tiles(Transform content, string text)
    {
        // One text per child, in child order; an empty content yields an empty array.
        string[] texts = new string[content.childCount];
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i] = Text(content.GetChild(i), text);
        }
        return texts;
    }
}
