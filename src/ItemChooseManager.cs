/*
 * Drives the pre-battle item panel: four boards whose names, descriptions, prices and currency
 * icons come from the item_shop table. Three of them sell stockable items, and their owned counts
 * are mirrored onto the battle item slots; the fourth buys a random battle buff. A purchase
 * deducts discounted diamonds through PlayerDataManager, or is free when the current guide step's
 * BUFF value names the board, and reports guide progress through vp_GlobalEvent. buyBuff stores
 * the buff type and value in fields, and setPlayerBuffStatus later copies them to
 * PlayerDataManager, so a buff exists only if buyBuff succeeded first.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class ItemChooseManager : MonoBehaviour
{
    [SerializeField]
    private Sprite m_coinImage;
    [SerializeField]
    private Sprite m_diamondImage;
    /// <summary>
    /// Text on the buff board outside this panel, found in Start by walking three parents up, so
    /// the hierarchy above this object must keep that shape.
    /// </summary>
    private Text m_battleBuffText;
    private GameObject m_battleBuff;
    /// <summary>
    /// Buff id for ItemUseData and its value; both stay 0 until buyBuff succeeds, and
    /// setPlayerBuffStatus reads them.
    /// </summary>
    private int m_randBuffType;
    private float m_randBuffValue;
    // Use this for initialization
    void Start()
    {
        m_battleBuff = transform.parent.parent.parent.Find("itemBattleButton/bufferBoard").gameObject;
        m_battleBuffText = transform.parent.parent.parent.Find("itemBattleButton/bufferBoard/bufferText").GetComponent<Text>();
        RefreshPrice();
        vp_GlobalEvent<int>.Send("GUIDE_START", 35);

        // Boards 1 to 4 are paired with LevelLockManager interface indices 11, 4, 7 and 2; the
        // grey cover is hidden only when that interface is unlocked.
        for (int i = 1; i < 5; i++)
        {
            Transform item = transform.Find("itemChooseBoard_" + i);
            int index = 0;
            switch (i)
            {
                case 1:
                    index = 11;
                    break;
                case 2:
                    index = 4;
                    break;
                case 3:
                    index = 7;
                    break;
                case 4:
                    index = 2;
                    break;
                default:
                    break;
            }

            if (LevelLockManager.Instance().GetInterfaceIsLock(index) == false)
            {
                item.Find("greyShader").gameObject.SetActive(false);
            }
        }
        RefreshItemNum();
    }

    private void OnEnable()
    {
        // Counts are re-read on every enable so items bought or used elsewhere show when the panel
        // reopens.
        RefreshItemNum();
    }

    public void RefreshPrice()
    {
        for (int i = 1; i < 5; i++)
        {
            Transform item = transform.Find("itemChooseBoard_" + i);

            item.Find("name").GetComponent<Text>().text = item_shop.Instance().getById(i.ToString(), "item_name");
            item.Find("describe").GetComponent<Text>().text = item_shop.Instance().getById(i.ToString(), "item_describe");

            // The guide step's BUFF column marks one board as free for the tutorial; e.g. BUFF = 2
            // shows Free on board 2, while the others show out_price times the VIP diamond
            // discount, such as 50 × 0.8 = 40.
            if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF") == i)
            {
                item.Find("buy/Text").GetComponent<Text>().text = "Free";
            }
            else
            {
                item.Find("buy/Text").GetComponent<Text>().text = (item_shop.Instance().getIntById(i.ToString(), "out_price") * VipManage.GetInstance().GetDiamondDiscount()).ToString();
            }

            item.Find("greyShader/lockText").GetComponent<Text>().text = item_shop.Instance().getById(i.ToString(), "unlock_word");
            // out_unit 2 shows the diamond icon and 3 the coin icon; any other value leaves the
            // sprite already on the image.
            if (item_shop.Instance().getIntById(i.ToString(), "out_unit") == 2)
            {
                item.Find("buy/priceType").GetComponent<Image>().sprite = m_diamondImage;
            }
            else if (item_shop.Instance().getIntById(i.ToString(), "out_unit") == 3)
            {
                item.Find("buy/priceType").GetComponent<Image>().sprite = m_coinImage;
            }
        }
    }

    private void RefreshItemNum()
    {
        for (int i = 1; i < 5; i++)
        {
            Transform item = transform.Find("itemChooseBoard_" + i);
            // Only boards 1 to 3 hold stockable items; board 4 is the buff and has no count.
            if (i < 4)
            {
                ObscuredInt itemNum = ItemManager.instance.getItemNumById(item_shop.Instance().getIntById(i.ToString(), "item_ID"));
                item.Find("num/Text").GetComponent<Text>().text = itemNum.ToString();
                // The same count goes to the matching battleItem slot two parents up so both views
                // agree.
                transform.parent.parent.Find("battleItem/battleItem_" + i).Find("itemNumBoard/Text").GetComponent<Text>().text = itemNum.ToString();
            }
        }
    }

    public void addItemNum(int itemID)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // The cost is out_price scaled by the diamond discount and truncated to int, e.g. 50 × 0.9
        // = 45, passed as -45 to DiamondsChange; the purchase also goes ahead when the guide
        // step's BUFF equals this itemID.
        if (PlayerDataManager.GetInstance().DiamondsChange(-1 * (ObscuredInt)((int)((float)item_shop.Instance().getIntById(itemID.ToString(), "out_price") * VipManage.GetInstance().GetDiamondDiscount()))) == true || guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF") == itemID)
        {
            transform.Find("buyEffect_" + itemID).GetComponent<ParticleSystem>().Play();
            transform.Find("buyEffect2_" + itemID).GetComponent<ParticleSystem>().Play();

            // Grants item_number units of item_ID as an ObjectItem, then refreshes counts so the
            // board and battle slot show the new total.
            GameDefine.ObjectInfo item = default(GameDefine.ObjectInfo);
            item.objectType = GameDefine.EN_ObjectType.ObjectItem;
            item.objectNum = (ObscuredInt)item_shop.Instance().getIntById(itemID.ToString(), "item_number");
            item.objectId = item_shop.Instance().getIntById(itemID.ToString(), "item_ID");
            AddObjectManager.Instance.AddObjectByObjectInfo(item);
            RefreshItemNum();

            // Items 1, 2 and 3 complete guide steps 44, 42 and 43.
            if (itemID == 1)
            {
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 44);
            }

            if (itemID == 2)
            {
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 42);
            }

            if (itemID == 3)
            {
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 43);
            }
        }
        else
        {
            //在这里抛出钻石不足弹窗
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigDiamond, true);

        }
    }

    public void buyBuff()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // A guide BUFF value strictly between 600 and 1000000 is used directly as the buff id:
        // nothing is charged, no daily stat is counted and no type is rolled.
        if (((ObscuredInt)guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF")) > 600 && (ObscuredInt)guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF") < 1000000)
        {
            transform.Find("buyEffect_4").GetComponent<ParticleSystem>().Play();
            m_randBuffType = guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF");
            ItemUseData data = new ItemUseData();
            data.LoadDataById(m_randBuffType.ToString());
            // The buff value is a random float between the item's damage bounds.
            m_randBuffValue = UnityEngine.Random.Range((float)data.Item_damage_lower, (float)data.Item_damage_upper);

            // Here the D% placeholder becomes the raw value with two decimals, unlike the
            // percentage text in the paid branch.
            m_battleBuffText.text = data.Item_name.Replace("D%", m_randBuffValue.ToString("f2"));

            transform.Find("itemChooseBoard_4/buffEffect").GetComponent<BufferEffect>().PlayBuffEffect();
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 11);
        }
        else if (PlayerDataManager.GetInstance().DiamondsChange(-1 * (ObscuredInt)((int)((float)item_shop.Instance().getIntById("4", "out_price") * VipManage.GetInstance().GetDiamondDiscount()))) == true ||
            ((ObscuredInt)guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF")) == 4)
        {
            // Paid or guide-free buy of board 4: counts one daily buff use and rolls the buff
            // type.
            transform.Find("buyEffect_4").GetComponent<ParticleSystem>().Play();
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_useBuff, 1);
            // The int overload of Random.Range excludes its upper bound, so randNum is 1 to 103:
            // 601 to 605 take 20 values each and 606, 607 and 608 one each, e.g. a roll of 57
            // gives 603.
            int randNum = UnityEngine.Random.Range(1, 104);
            if (randNum <= 20)
            {
                m_randBuffType = 601;
            }
            else if (randNum <= 40)
            {
                m_randBuffType = 602;
            }
            else if (randNum <= 60)
            {
                m_randBuffType = 603;
            }
            else if (randNum <= 80)
            {
                m_randBuffType = 604;
            }
            else if (randNum <= 100)
            {
                m_randBuffType = 605;
            }
            else if (randNum <= 101)
            {
                m_randBuffType = 606;
            }
            else if (randNum <= 102)
            {
                m_randBuffType = 607;
            }
            else if (randNum <= 103)
            {
                m_randBuffType = 608;
            }
            else if (randNum <= 104)
            {
                m_randBuffType = 609;
            }

            ItemUseData data = new ItemUseData();
            data.LoadDataById(m_randBuffType.ToString());
            m_randBuffValue = UnityEngine.Random.Range((float)data.Item_damage_lower, (float)data.Item_damage_upper);

            // The value is shown as a whole percentage, e.g. 0.153 becomes 15%.
            m_battleBuffText.text = data.Item_name.Replace("D%", (m_randBuffValue * 100).ToString("f0") + "%");

            transform.Find("itemChooseBoard_4/buffEffect").GetComponent<BufferEffect>().PlayBuffEffect();
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 11);
        }
        else
        {
            //在这里抛出钻石不足弹窗
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigDiamond, true);
        }
    }

    public void showBuffInterface()
    {
        // Starts guide step 10 and opens the buff board.
        vp_GlobalEvent<int>.Send("GUIDE_START", 10);
        m_battleBuff.SetActive(true);
    }

    public void setPlayerBuffStatus()
    {
        // Hands the stored buff to PlayerDataManager for battle; before any successful buyBuff
        // both values are still 0.
        PlayerDataManager.GetInstance().m_battlebuffID = m_randBuffType;
        PlayerDataManager.GetInstance().m_battlebuffValue = m_randBuffValue;
    }
}
