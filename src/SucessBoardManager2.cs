/*
 * Shows the results board for an endless run and grants its rewards. Start finds the labels and
 * buttons and fills in the score, headshot, combo, coin and diamond figures along with any VIP
 * bonus text. It lists the dropped items and saves the game data. Timers then show the title at
 * 0.5 s, grant the rewards at 1.5 s and enable the buttons at 1.6 s. GetScore and GetCoin compute
 * the totals from EndlessCalculation, the VIP bonuses and the endless_level table. The static
 * LevelEnd uses them to submit the score and add gold, diamonds and items.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class SucessBoardManager2 : MonoBehaviour
{

    private Text m_coinValue;
    private Text m_diamondValue;

    private Transform m_coinValuePercent;
    private Transform m_diamondValuePercent;

    private Text m_coinVipValue;
    private Text m_diamondVipValue;

    private Button m_returnChoose;
    private Button m_repeatGame;

    private Transform m_success_ScrollZ;

    private Text m_allCountT;
    private Text m_headCountT;
    private Text m_comboMaxT;
    private Text m_vipPercent;

    void Start()
    {
        m_allCountT = transform.Find("endCounts/allCount").GetComponent<Text>();
        m_headCountT = transform.Find("endCounts/headCount").GetComponent<Text>();
        m_comboMaxT = transform.Find("endCounts/comboMax").GetComponent<Text>();
        m_vipPercent = transform.Find("endCounts/vipPercent").GetComponent<Text>();

        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_diamondValue = transform.Find("passImg/diamondImg/diamond_value").GetComponent<Text>();

        m_coinValuePercent = transform.Find("passImg/goldImg/goldPercent");
        m_diamondValuePercent = transform.Find("passImg/diamondImg/dimondPercent");

        m_coinVipValue = m_coinValuePercent.Find("vipValue").GetComponent<Text>();
        m_diamondVipValue = m_diamondValuePercent.Find("vipValue").GetComponent<Text>();

        m_returnChoose = transform.Find("ok").GetComponent<Button>();
        m_repeatGame = transform.Find("repeat").GetComponent<Button>();

        m_success_ScrollZ = transform.Find("sucess_ScrollP/sucess_ScrollZ");

        showMoney();
        showSucessBoard();

        // The game data is saved here in Start, before LevelEnd adds the rewards 1.5 s later.
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);

        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", GetComponent<AudioSource>(), 0);
    }

    void showMoney()
    {
        // The score label includes the VIP score bonus through GetScore.
        m_allCountT.text = string.Format("{0}",GetScore());
        m_headCountT.text = string.Format("Headshot : {0}",EndlessCalculation.Instance.HeadCount);
        m_comboMaxT.text = string.Format("Maximum Continuous Kill : {0}",EndlessCalculation.Instance.ComboMax);
        // Coin and diamond labels show amounts without the VIP bonus; the bonus appears as a
        // separate percentage.
        m_coinValue.text = GetCoin().ToString();
        m_diamondValue.text = DropItemDataManger.Instance.GetDropItemNumByType(
            DropItemDataManger.EN_DropItemType.e_diamond).ToString();

        if (VipManage.GetInstance().GetIsBuyVip() == true)
        {
            m_vipPercent.text = string.Format("V I P Score Addition : {0}%",VipManage.GetInstance().GetScoreAdd() * 100);
            m_coinVipValue.text = "+" + (VipManage.GetInstance().GetGoldAdd() * 100) + "%";
            m_diamondVipValue.text = "+" + (VipManage.GetInstance().GetDiamondAdd() * 100) + "%";
        }
        else
        {
            // Without VIP, all three bonus labels are hidden.
            m_coinValuePercent.gameObject.SetActive(false);
            m_diamondValuePercent.gameObject.SetActive(false);
            m_vipPercent.gameObject.SetActive(false);
        }
    }

    void showSucessBoard()
    {
        ShowDropItem();
        TimerUtil.In(0.5f, showTitleEffect);
        // EnableButton runs 0.1 s after LevelEnd, so the buttons turn on only after rewards are
        // granted.
        TimerUtil.In(1.5f, LevelEnd);
        TimerUtil.In(1.6f, EnableButton);
    }

    void showTitleEffect()
    {
        gameObject.transform.Find("Amin").gameObject.SetActive(true);
    }



    static int GetScore()
    {
        // Score is scaled by the VIP bonus and truncated, for example 1000 * (1 + 0.15) = 1150.
        return (int)(EndlessCalculation.Instance.TotalScore * (1.0f + VipManage.GetInstance().GetScoreAdd()));
    }

    static float GetCoin()
    {
        float result = 0.0f;
        // Adds up reward_coin for ids 1 to InfiniteLevelCount - 1, capping each id at the current
        // endless level. For example, with a count of 6 and level "3" it sums the rows for 1, 2,
        // 3, 3, 3.
        for (int i = 1; i < GlobalData.InfiniteLevelCount; i++)
        {
            int nInsertLevelID = Mathf.Min(i, int.Parse(EnemyBornManager.Instance.GetLevelId()));
            result += endless_level.Instance().getFloatById(nInsertLevelID.ToString(), "reward_coin");
        }

        return result;
    }

    public static void LevelEnd()
    {
        // The submitted rank score uses the same VIP-scaled total shown on the board.
        RankManager.Instance.SetPlayerScore(GetScore());

        //金币叠加vip奖励
        float value = GetCoin() * (1.0f + VipManage.GetInstance().GetGoldAdd());

        //钻石叠加vip奖励
        ObscuredInt diamondValue = (int)(DropItemDataManger.Instance.GetDropItemNumByType(
            DropItemDataManger.EN_DropItemType.e_diamond) * (ObscuredFloat)(1.0f + VipManage.GetInstance().GetDiamondAdd()));

        GameDefine.ObjectInfo objectInfo;

        objectInfo = new GameDefine.ObjectInfo();
        objectInfo.objectType = GameDefine.EN_ObjectType.ObjectGold;
        objectInfo.objectNum = (int)value;
        AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);

        objectInfo.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        // Diamonds are the dropped count times (1 + VIP diamond bonus), truncated.
        objectInfo.objectNum = diamondValue;
        AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);

        Dictionary<int, DropItem> dropItemDict = DropItemDataManger.Instance.GetItems();
        foreach (int itemId in dropItemDict.Keys)
        {
            DropItem dropItem = dropItemDict[itemId];
            objectInfo = new GameDefine.ObjectInfo();
            objectInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            // Items are added with their raw dropped counts, with no VIP scaling or GetDropCount
            // conversion.
            objectInfo.objectNum = dropItem.itemCount;
            objectInfo.objectId = itemId;
            AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);
        }
    }

    void EnableButton()
    {
        m_returnChoose.interactable = true;
        m_repeatGame.interactable = true;
    }

    void ShowDropItem()
    {
        Dictionary<int, DropItem> dropItemDict = DropItemDataManger.Instance.GetItems();
        foreach (int key in dropItemDict.Keys)
        {
            GameObject obj = Instantiate(Resources.Load("common/SucDropItem")) as GameObject;
            obj.transform.SetParent(m_success_ScrollZ);
            obj.transform.localScale = Vector3.one;
            Sprite iconSp = IconManager.Instance.GetSpriteOfItemByItemId(key);
            obj.transform.Find("icon").GetComponent<Image>().sprite = iconSp;
            Sprite iconBgSp = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, key);
            obj.transform.Find("iconbg").GetComponent<Image>().sprite = iconBgSp;
            string name = items.Instance().getById(key.ToString(), "items_name");
            obj.transform.Find("name").GetComponent<Text>().text = name;
            // Rows show raw item counts, matching what LevelEnd grants.
            int num = dropItemDict[key].itemCount;
            obj.transform.Find("num").GetComponent<Text>().text = num.ToString();
        }
        // Scroll content is 100 units wide per item and 120 high.
        m_success_ScrollZ.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(dropItemDict.Count * 100, 120);
    }

    public void ExitButton()
    {

    }

    public void repeatButton()
    {
    }
}
