/*
 * Drives the item bag screen: a grid of item cells built from ItemManager's four sorted
 * dictionaries, five category tabs, and a detail panel with buy, use, sell and get buttons. Awake
 * registers the global events, caches the UI and lays down 36 empty background cells. OnEnable
 * selects the all-items tab and refreshes the panel. showByTyep rebuilds the cells, links each
 * ItemMember to its cell and picks the first entry as the current item. UpdateUi then fills the
 * detail panel for that item from the items table and marks its cell selected.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class ItemUiControl : MonoBehaviour {

    private GameObject m_itemGetUi;
    private GameObject m_itemSellUi;
    public GameObject m_itemPrefab;
    /// <summary>
    /// Columns per grid row; 6 * 6 also gives the 36 empty background cells.
    /// </summary>
    private int m_numc = 6;

    private Text m_txtItemName;
    private Text m_txtItemNum;
    private Text m_txtItemDes;
    private Text m_txtItemPrice;
    private Image m_imgItemQuality;
    private Image m_imgItem;
    private Image m_imgTypeSelected;
    private Button m_btnBuy;
    private Button m_btnUse;
    private Button m_btnGet;
    private Button m_btnSell;
    /// <summary>
    /// 0 shows all items; 1 to 4 show a single category. It also indexes m_objTypeBtn.
    /// </summary>
    private int m_curShowType ;

    private GameObject[] m_objTypeBtn;
    private RectTransform m_panelItems;
    private int m_quility;

    void Awake()
    {
        // These stay registered through enable and disable and are removed only in OnDestroy.
        // MAINMENUBACK, by contrast, is bound per enable.
        vp_GlobalEvent.Register(EventName.ITEMSHOWGET, new vp_GlobalCallback(showGet));
        vp_GlobalEvent.Register(EventName.ITEMSHOWSELL, new vp_GlobalCallback(showSell));
        vp_GlobalEvent.Register(EventName.ITEMUPDATEUI, new vp_GlobalCallback(UpdateUi));
        vp_GlobalEvent.Register(EventName.ITEMSELLUPDATE, new vp_GlobalCallback(showByTyep));

        Transform __transform = transform;
        m_itemGetUi = __transform.Find("ItemGetUi").gameObject;
        m_itemGetUi.SetActive(false);
        m_itemSellUi = __transform.Find("ItemSellUi").gameObject;
        m_itemSellUi.SetActive(false);

        m_btnBuy = __transform.Find("Panel/Panel/ButtonItemBuy").GetComponent<Button>();
        m_btnUse = __transform.Find("Panel/Panel/ButtonItemUse").GetComponent<Button>();
        m_btnSell = __transform.Find("Panel/Panel/ButtonSellShow").GetComponent<Button>();
        m_btnGet = __transform.Find("Panel/Panel/ButtonItemGet").GetComponent<Button>();
        m_txtItemName = __transform.Find("Panel/Panel/PanelItemDes/TextItemName1").GetComponent<Text>();
        m_txtItemDes = __transform.Find("Panel/Panel/PanelItemDes/TextItemDes1").GetComponent<Text>();
        m_txtItemPrice = __transform.Find("Panel/Panel/PanelPrice/TextItemPrice1").GetComponent<Text>();
        m_txtItemNum = __transform.Find("Panel/Panel/PanelItemDes/TextItemNum1").GetComponent<Text>();
        m_imgItem  = __transform.Find("Panel/Panel/PanelItemDes/ImageItemQuality1/ImageItem1").GetComponent<Image>();
        m_imgItem.color = new Color(255,255,255,0);
        m_imgItemQuality = __transform.Find("Panel/Panel/PanelItemDes/ImageItemQuality1").GetComponent<Image>();
        m_imgTypeSelected = __transform.Find("Panel/PanelItemBtm/itemTypeSelected").GetComponent<Image>();

        // Five tabs, itemBtn1 to itemBtn5, match show types 0 to 4.
        m_objTypeBtn = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            m_objTypeBtn[i] = __transform.Find("Panel/PanelItemBtm/itemBtn" + (i + 1)).gameObject;
        }

        m_panelItems = __transform.Find("Panel/Panel/ScrollItems/PanelEmpty") as RectTransform;
        // With 6 rows of 100 units, the panel is 550 by 600 and is anchored at y = -600.
        m_panelItems.sizeDelta = new Vector2(550, 100 * m_numc);
        m_panelItems.anchoredPosition = new Vector3(0, -100 * m_numc);

        // The empty cells use the same grid formula as real cells, so items sit over them. They
        // belong to no dictionary, so destoryAll never removes them.
        AddEemptyItems();
    }

    private void showAllItem()
    {
        // Each category continues the grid index where the previous one stopped. For example, 3
        // tactic items and 2 weapons put weapons at indices 3 and 4 and the first medal at index
        // 5.
        showItem(ItemManager.instance.m_dicTacticItems ,0, false);
        int _start = ItemManager.instance.m_dicTacticItems.Count;
        showItem(ItemManager.instance.m_dicWeaponItems, _start, false);
        _start += ItemManager.instance.m_dicWeaponItems.Count;
        showItem(ItemManager.instance.m_dicWarMedal, _start, false);
        _start += ItemManager.instance.m_dicWarMedal.Count;
        showItem(ItemManager.instance.m_dicSpecialClip, _start, true);
    }

   
    private GameObject CreateOne(ref int index_x , ref int index_y)
    {
        // The column is index_x % 6 times 92 and the row is index_y times -100. For example, index
        // 7 has index_y 1 and sits at (92, -100).
        GameObject _single_item = Instantiate(m_itemPrefab, new Vector3(92 * (index_x % m_numc), -100 * index_y, 0), Quaternion.identity) as GameObject;
        _single_item.transform.SetParent(m_panelItems.transform, false);

        // index_x is a running linear index. index_y is recomputed after the increment so it holds
        // the row for the next cell.
        index_x = index_x + 1;
        index_y = index_x / m_numc;
        return _single_item;
    }

    private void showItem(SortedDictionary<int, ItemMember> mDic , int start_x = 0 , bool isShowEmpty = false)
    {
        int _cur_x = start_x;
        // The starting row follows from the start index; start 8 gives row 1.
        int _cur_y =  start_x / m_numc;

        foreach (KeyValuePair<int, ItemMember> kv in mDic)
        {
            GameObject _single_item = CreateOne(ref _cur_x, ref _cur_y);

            _single_item.GetComponent<ItemSingleControl>().setItemId(kv.Value.getId());
            // The member keeps its cell so destoryItems can remove it and UpdateUi can mark it
            // selected.
            kv.Value.setControl(_single_item);
        }
    }

    private void AddEemptyItems()
    {
        int _cur_x = 0 ;
        int _cur_y = 0 / m_numc;

        // These 36 cells are not stored anywhere.
        for (int i = 0; i < m_numc * m_numc; i++ )
        {
            CreateOne(ref _cur_x, ref _cur_y);
        }
    }

    private void destoryAll()
    {
        destoryItems(ItemManager.instance.m_dicTacticItems);
        destoryItems(ItemManager.instance.m_dicWeaponItems);
        destoryItems(ItemManager.instance.m_dicWarMedal);
        destoryItems(ItemManager.instance.m_dicSpecialClip);
    }

    private void destoryItems(SortedDictionary<int, ItemMember> mDic)
    {
        foreach (KeyValuePair<int, ItemMember> kv in mDic)
        {
            // Clearing the control reference leaves no member pointing at a destroyed cell.
            Destroy(kv.Value.getConrtol());
            kv.Value.setControl(null);
        }
    }

    void OnEnable()
    {
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromItem);
        // Every enable resets to the all-items tab.
        changeShowType(0);
        UpdateUi();
    }

    public void showGet()
    {
        
        m_itemGetUi.SetActive(true);
        m_itemGetUi.GetComponent<ItemGet>().setData(ItemManager.instance.getCurrentItemId());
    }

    private void showSell()
    {
        m_itemSellUi.SetActive(true);
    }

    public void changeShowType(int type)
    {
        m_curShowType = type;
        // The highlight follows the chosen tab, 4 units higher.
        m_imgTypeSelected.transform.localPosition = m_objTypeBtn[type].transform.localPosition + new Vector3(0, 4 , 0);
        showByTyep();    
    }

    private void showByTyep()
    {
        // Cells of all four categories are destroyed whatever tab was shown before.
        destoryAll();
        SortedDictionary<int, ItemMember> _curshowDic = null;
        switch (m_curShowType)
        {
            // The current item comes from the first non-empty category, checked in the order
            // tactic, weapon, medal, special clip.
            case 0:
                showAllItem();
                if (ItemManager.instance.m_dicTacticItems.Count > 0)
                {
                    _curshowDic = ItemManager.instance.m_dicTacticItems;
                }
                else if (ItemManager.instance.m_dicWeaponItems.Count > 0)
                {
                    _curshowDic = ItemManager.instance.m_dicWeaponItems;
                }
                else if (ItemManager.instance.m_dicWarMedal.Count > 0)
                {
                    _curshowDic = ItemManager.instance.m_dicWarMedal;
                }
                else
                {
                     _curshowDic = ItemManager.instance.m_dicSpecialClip;
                }
                break;
            case 1:
                showItem(ItemManager.instance.m_dicTacticItems, 0 , true);
                _curshowDic = ItemManager.instance.m_dicTacticItems;
                break;
            case 2:
                showItem(ItemManager.instance.m_dicWeaponItems, 0, true);
                _curshowDic = ItemManager.instance.m_dicWeaponItems;
                break;
            case 3:
                showItem(ItemManager.instance.m_dicWarMedal, 0, true);
                _curshowDic = ItemManager.instance.m_dicWarMedal;
                break;
            case 4:
                showItem(ItemManager.instance.m_dicSpecialClip, 0, true);
                _curshowDic = ItemManager.instance.m_dicSpecialClip;
                break;
            default:
                break;
        }

        // Only the first entry is used, which is the smallest key of the sorted dictionary.
        foreach (KeyValuePair<int, ItemMember> kv in _curshowDic)
        {
            ItemManager.instance.setCurrentItemId(kv.Value.getId());
            break;
        }

        // An empty category sets id 0, which UpdateUi treats as no selection.
        if (_curshowDic.Count == 0)
        {
            ItemManager.instance.setCurrentItemId(0);
        }
    }

    public void buyGoto()
    {
        string id = ItemManager.instance.getCurrentItemId().ToString();
        int _tar = items.Instance().getIntById(id , "items_buy");
        // A negative items_buy means the item has no buy destination.
        if (_tar < 0)
        {
            return;
        }
        itemGo(_tar);
    }


    public void useGoto()
    {
        string id = ItemManager.instance.getCurrentItemId().ToString();
        int _tar = items.Instance().getIntById(id  , "items_use");
        if (_tar < 0)
        {
            return;
        }
        itemGo(_tar);
    }

    public void itemGo(int goId)
    {
        // goId has two digits: the tens digit is the type and the ones digit is the subtype. For
        // example, 13 calls gotoWeapon(2, 0) and 52 opens the shop with good type 2. Types 2 to 4
        // do nothing.
        int _type = goId / 10;
        int _subType = goId % 10;
        switch (_type)
        {
            case 1:
                MainFunc.gotoWeapon(_subType - 1, 0);
                break;
            case 5:
                MainFunc.gotoShop((GameDefine.EN_GoodType)_subType);
                break;
            case 2:
            case 3:
            case 4:
                break;
            default:
                break;
        }

    }

    void OnDisable()
    {
        // The get popup is closed so it is not left open on the next visit.
        m_itemGetUi.SetActive(false);
        vp_TargetEvent.Unregister(this.transform, EventName.MAINMENUBACK, backFromItem);
    }

    private void uiInit()
    {
        m_txtItemDes.text = "";
        m_txtItemName.text = "";
        m_txtItemNum.text = "";
        m_txtItemPrice.text = "";
        // Alpha 0 hides the icon while no item is selected.
        m_imgItem.color = new Color(255, 255, 255, 0);
        m_imgItemQuality.sprite = IconManager.Instance.GetSpriteByImgName("contianer_bag_normal");
        m_btnBuy.interactable = false;
        m_btnUse.interactable = false;
        m_btnSell.interactable = false;
        m_btnGet.interactable = false;
    }

    private void UpdateUi()
    {
        // An id of zero or less clears the panel and disables all four buttons.
        if (ItemManager.instance.getCurrentItemId() <= 0)
        {
            uiInit();
            return;
        }
        m_btnBuy.interactable = true;
        m_btnUse.interactable = true;
        m_btnSell.interactable = true;
        m_btnGet.interactable = true;

        string id = ItemManager.instance.getCurrentItemId().ToString();

        // The items_value column picks the name and count colour through GetColor.
        m_quility = items.Instance().getIntById(id, "items_value" );


        m_txtItemDes.text = items.Instance().getById(id, "items_describe");
        m_txtItemName.text = items.Instance().getById(id, "items_name");
        m_txtItemName.color = GetColor(m_quility);
        m_txtItemNum.text = ItemManager.instance.getCurrentItemNum().ToString();
        m_txtItemNum.color = GetColor(m_quility);
        m_txtItemPrice.text = items.Instance().getById(id, "items_sell");
        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(ItemManager.instance.getCurrentItemId());

        m_imgItem.color = new Color(255, 255, 255, 255);
        m_imgItemQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, ItemManager.instance.getCurrentItemId());;


        // This relies on ItemManager's m_curItem having a cell created by showByTyep.
        ItemManager.instance.m_curItem.getConrtol().GetComponent<ItemSingleControl>().setSelected(true);


        int _use = items.Instance().getIntById( id  , "items_use");
        int _buy = items.Instance().getIntById( id, "items_buy");
        // These match the early returns in useGoto and buyGoto: a negative target disables the
        // button.
        if (_use < 0)
        {
            m_btnUse.interactable = false;
        }
        if (_buy < 0)
        {
            m_btnBuy.interactable = false;
        }
    }

    /// <summary>
    /// Values other than 1, 2 and 3 fall back to white, the same as -1.
    /// </summary>
    public Color GetColor(int _qulity)
    {
        Color color;
        switch (_qulity)
        {
            case -1://white
                color = new Color(255, 255, 255 ,255);
                break;
            case 1://green
                 color = Color.green;
                break;
            case 2://blue
               color = Color.blue; break;
            case 3://purple
                color = new Color(255, 0, 255, 255);
                break;
            default:
                color = new Color(255, 255, 255, 255);
                 break;
        }
        return color;
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.ITEMSHOWGET, new vp_GlobalCallback(showGet));
        vp_GlobalEvent.Unregister(EventName.ITEMSHOWSELL, new vp_GlobalCallback(showSell));
        vp_GlobalEvent.Unregister(EventName.ITEMUPDATEUI, new vp_GlobalCallback(UpdateUi));
        vp_GlobalEvent.Unregister(EventName.ITEMSELLUPDATE, new vp_GlobalCallback(showByTyep));
    }

    private void backFromItem()
    {
        // Reached through the MAINMENUBACK targeted event that OnEnable binds to this transform.
        MainFunc.back();
    }
}
