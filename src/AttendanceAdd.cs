/*
 * Drives a horizontal strip of forty accumulated sign-in rewards and a detail panel for the
 * selected one. Start looks up sibling UI nodes by fixed relative paths, builds the cells, shows
 * the stored day count, then selects and scrolls to the first unclaimed reward. Selecting a cell,
 * from Start or from a cell click, rebuilds the detail panel from that reward's sign_in_total row
 * and picks which of three claim widgets to show. GetAward grants the row's items and records the
 * claim. Progress lives in PlayerPrefs: the accumulated day count under "attendanceDays" and one
 * flag per reward under "awardStatus_" plus its number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static GameDefine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 叠加奖励界面
/// </summary>
public class AttendanceAdd : MonoBehaviour
{
    /// <summary>
    /// 显示领取奖励预制
    /// </summary>
    public GameObject m_awardPrefab;

    /// <summary>
    /// 叠加信息面板 显示物品
    /// </summary>
    private Transform m_addInfoPanel;

    /// <summary>
    /// 显示签到天数
    /// </summary>
    private Text m_addDays;

    /// <summary>
    /// 滑动到签到天数
    /// </summary>
    private Transform m_checkText;

    /// <summary>
    /// 当前格子号
    /// </summary>
    private int m_awardID;

    /// <summary>
    /// 领取奖励 按钮
    /// </summary>
    private GameObject m_getAwardButton;
    
    /// <summary>
    /// 领取奖励完成 文字
    /// </summary>
    private GameObject m_getAwardFinish;

    /// <summary>
    /// 领取奖励未完 文字
    /// </summary>
    private GameObject m_getAwardUnFinish;

    /// <summary>
    /// Every node is found through fixed paths from this object's ancestors, so moving this object
    /// in the hierarchy breaks all six lookups.
    /// </summary>
    void Start()
    {
        m_checkText = transform.parent.parent.parent.parent.Find("checkText");
        m_addDays = transform.parent.parent.Find("addTitle/addText").GetComponent<Text>();
        m_addInfoPanel = transform.parent.parent.Find("addInfoPanel");
        m_getAwardButton = transform.parent.parent.Find("addGetAward/addGetAwardButton").gameObject;
        m_getAwardFinish = transform.parent.parent.Find("addGetAward/addGetAwardFinish").gameObject;
        m_getAwardUnFinish = transform.parent.parent.Find("addGetAward/addGetAwardUnFinish").gameObject;
        
        // Cells must exist before RefreshDefaultAward runs, because it finds them by name to
        // highlight the selected one.
        CreateAllAward();
        RefreshAddDay();
        RefreshDefaultAward();
    }

    /// <summary>
    /// 创建所有奖励
    /// </summary>
    private void CreateAllAward()
    {
        // Cells are named addAward_1 to addAward_40 and spaced 129 units apart, so cell n sits at
        // x = 129 * (n - 1). The name lookups elsewhere and the scroll offset in
        // RefreshAwardScollPos both depend on this.
        for (int i = 0; i < 40; i++)
        {            
            Vector3 _pos = new Vector3(129 * i, 0, 0);
            GameObject _award = GameObject.Instantiate(m_awardPrefab, _pos, Quaternion.identity);
            _award.transform.SetParent(this.transform, false);
            _award.name = "addAward_" + (i + 1);
        }
    }

    /// <summary>
    /// 刷新所有奖励
    /// </summary>
    public void refreshAllAwardStatus()
    {
        // Re-derives every cell's sprite after the day count or a claim has changed, then repeats
        // RefreshAwardInfo's choice of claim widget for the reward currently selected.
        for(int i = 1; i <= 40; i++)
        {
            transform.Find("addAward_" + i).GetComponent<AttendanceAddAward>().refreshAwardStatus();
        }
        // All three widgets are hidden first so that exactly one is turned back on below.
        m_getAwardButton.SetActive(false);
        m_getAwardFinish.SetActive(false);
        m_getAwardUnFinish.SetActive(false);

        if (GetAwardStatus(m_awardID))
        {
            m_getAwardFinish.SetActive(true);
        }
        else
        {
            // Example: a reward whose day column is 7, with 5 accumulated days, shows the
            // unfinished text; at 7 or more days it shows the claim button.
            if (GetAttendanceAddDay() < sign_in_total.Instance().getIntById(m_awardID.ToString(), "day"))
            {
                m_getAwardUnFinish.SetActive(true);
            }
            else
            {
                m_getAwardButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 刷新签到天数
    /// </summary>
    private void RefreshAddDay()
    {
        m_addDays.text = GetAttendanceAddDay().ToString();
    }

    /// <summary>
    /// 刷新默认格子显示
    /// </summary>
    private void RefreshDefaultAward()
    {
        // Picks the lowest-numbered unclaimed reward. If all forty are claimed, nothing is
        // selected, the strip stays unscrolled and m_awardID keeps its default 0.
        for (int id = 1; id <= 40; id++)
        {
            if (!GetAwardStatus(id))
            {
                RefreshAwardInfo(id);
                RefreshAwardScollPos(id);
                break;
            }
        }
    }

    /// <summary>
    /// 刷新滚动条默认位置
    /// </summary>
    /// <param name="awardNo"></param>
    private void RefreshAwardScollPos(int awardNo)
    {
        //最左边只念物品 滚动区 去除第一二 三个物品
        if (awardNo > 3)
        {
            // Shifts the strip left by the selected cell's own x offset so that cell lands at the
            // left edge; for reward 5 that is 129 * 4 = 516 units.
            Vector3 _pos = new Vector3(129 * (awardNo - 1), 0, 0);
            this.transform.localPosition -= _pos;
        }
    }

    /// <summary>
    /// 刷新格子显示
    /// </summary>
    /// <param name="awardID"></param>
    public void RefreshAwardInfo(int awardID)
    {
        #region //删除物品
        // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay valid
        // while this loop runs.
        int index = m_addInfoPanel.childCount;
        for (int i = 0; i < index; i++)
        {
            GameObject.Destroy(m_addInfoPanel.GetChild(i).gameObject);
        }
        #endregion

        // Stored so that GetAward and refreshAllAwardStatus act on the reward selected last.
        m_awardID = awardID;
        // Only the selected cell is scaled up; every other cell gets the normal scale.
        for (int i = 1; i <= 40; i++)
        {
            if (i != awardID)
            {
                transform.Find("addAward_" + i).GetComponent<AttendanceAddAward>().setAwardNormal();
            }
            else
            {
                transform.Find("addAward_" + i).GetComponent<AttendanceAddAward>().setAwardPress();
            }
        }

        // items_nub gives how many entries the row defines. The per-entry column names carry the
        // entry number as a suffix, for example items_ID1, items_type1 and items_name1.
        int _addItemNum = sign_in_total.Instance().getIntById(awardID.ToString(), "items_nub");
        for (int i = 1; i <= _addItemNum; i++)
        {
            // Each entry gets a freshly instantiated copy of the item prefab, since the previous
            // entries were destroyed above.
            Transform _addItem = GetAddItem(i);
            Image _itemBoardImage = _addItem.GetComponent<Image>();
            int _itemID = sign_in_total.Instance().getIntById(awardID.ToString(), "items_ID" + i.ToString());
            int _itemType = sign_in_total.Instance().getIntById(awardID.ToString(), "items_type" + i.ToString());
            Image _itemImage = _addItem.Find("itemImage").GetComponent<Image>();
            Vector2 _itemSize;
            EN_ObjectType _objType = (EN_ObjectType)_itemType;

            //武器
            if (_objType == EN_ObjectType.ObjectWeapen)
            {
                // Weapons use a wide 320 by 140 board with a 300 by 120 icon. The icon's sprite
                // name comes from the weapon config row for the item ID, and no count is shown.
                _itemSize = new Vector2(320, 140);
                _itemBoardImage.sprite = IconManager.Instance.GetSpriteByImgName("bg_weapon_borad_at");
                _itemBoardImage.rectTransform.sizeDelta = _itemSize;

                _itemSize = new Vector2(300, 120);
                _itemImage.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(_itemID.ToString(), "wpn_config"));
                _itemImage.rectTransform.sizeDelta = _itemSize;

                _addItem.Find("underboard/itemName").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID.ToString(), "items_name" + i);
                _addItem.Find("countUnderBoard/Text").gameObject.SetActive(false);
            }

            //物品
            else
            {
                // Other items use a square 100 by 100 board and icon, with sprites chosen by type
                // and ID. Their count comes from the items_nub column with the entry number
                // appended.
                _itemSize = new Vector2(100, 100);
                _itemBoardImage.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId((EN_ObjectType)_itemType, _itemID);
                _itemBoardImage.rectTransform.sizeDelta = _itemSize;

                _itemImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(_itemID);
                _itemImage.rectTransform.sizeDelta = _itemSize;

                _addItem.Find("underboard/itemName").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID.ToString(), "items_name" + i);
                _addItem.Find("countUnderBoard/Text").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID.ToString(), "items_nub" + i);
            }

        }

        // Same three-way widget choice as in refreshAllAwardStatus, applied to the newly selected
        // reward.
        m_getAwardButton.SetActive(false);
        m_getAwardFinish.SetActive(false);
        m_getAwardUnFinish.SetActive(false);

        if (GetAwardStatus(awardID))
        {
            m_getAwardFinish.SetActive(true);
        }
        else
        {
            if (GetAttendanceAddDay() < sign_in_total.Instance().getIntById(awardID.ToString(), "day"))
            {
                m_getAwardUnFinish.SetActive(true);
            }
            else
            {
                m_getAwardButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 获取添加物品
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    Transform GetAddItem(int i)
    {
        // Loads the entry prefab from Resources on every call, parents it to the detail panel and
        // resets its scale and position. The caller works on the prefab's first child, which holds
        // the board image and its named children.
        GameObject _item = Instantiate(Resources.Load("items/attendace/add_item")) as GameObject;
        _item.transform.SetParent(m_addInfoPanel);
        _item.transform.localScale = Vector3.one;
        _item.transform.localPosition = Vector3.zero;
        return _item.transform.GetChild(0);
    }

    /// <summary>
    /// Completion callback of the rise tween: hides the text and moves it back down the 120 units
    /// it rose, so the next tween starts from the same place.
    /// </summary>
    void HideCheckText()
    {
        m_checkText.gameObject.SetActive(false);
        m_checkText.localPosition = new Vector3(m_checkText.localPosition.x, m_checkText.localPosition.y - 120, m_checkText.localPosition.z);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetAward()
    {
        // The confirmation text rises 120 units over 1.5 seconds, then HideCheckText resets it.
        m_checkText.gameObject.SetActive(true);
        m_checkText.DOLocalMoveY(m_checkText.localPosition.y + 120, 1.5f).OnComplete(HideCheckText);
        // Grants entries 1 to 3 of the selected row through AddObjectManager, each with its own
        // ID, type and count.
        for (int i = 1; i <= 3; i++)
        {
            ObjectInfo _objInfo;
            _objInfo.objectId = sign_in_total.Instance().getIntById(m_awardID.ToString(), "items_ID" + i);
            _objInfo.objectType = (EN_ObjectType)sign_in_total.Instance().getIntById(m_awardID.ToString(), "items_type" + i);
            _objInfo.objectNum = sign_in_total.Instance().getIntById(m_awardID.ToString(), "items_nub" + i);
            AddObjectManager.Instance.AddObjectByObjectInfo(_objInfo);
        }
        
        // The claim flag must be written before RefreshAwardInfo runs, because that method reads
        // the flag to switch to the finish text.
        SetAwardStatus(m_awardID);
        RefreshAwardInfo(m_awardID);
        int _addDay = sign_in_total.Instance().getIntById(m_awardID.ToString(), "day");
        // Sets the claimed sprite directly on the cell without changing its scale.
        this.transform.Find("addAward_" + m_awardID).GetComponent<AttendanceAddAward>().setAwardFinish();
    }

    /// <summary>
    /// 获取累计签到
    /// </summary>
    /// <returns></returns>
    public int GetAttendanceAddDay()
    {
        // A missing key reads as 0, so a fresh install starts at zero accumulated days.
        return PlayerPrefs.GetInt("attendanceDays");
    }

    /// <summary>
    /// 累计签到
    /// </summary>
    public void SetAttendanceAddDay()
    {
        // Adds one accumulated day and updates the label. AttendanceMonth calls this once for each
        // successful daily sign-in.
        int _attAddDay = PlayerPrefs.GetInt("attendanceDays") + 1;
        PlayerPrefs.SetInt("attendanceDays", _attAddDay);
        RefreshAddDay();
    }

    /// <summary>
    /// 设置每月奖励领取状态
    /// </summary>
    /// <param name="awardID"></param>
    void SetAwardStatus(int awardID)
    {
        // Any nonzero value counts as claimed. Nothing in this file clears the flag.
        PlayerPrefs.SetInt("awardStatus_" + awardID, 1);
    }

    /// <summary>
    /// 获取每月领取状态
    /// </summary>
    /// <param name="awardID"></param>
    /// <returns></returns>
    public bool GetAwardStatus(int awardID)
    {
        // A missing key reads as 0, so every reward starts unclaimed.
        if (PlayerPrefs.GetInt("awardStatus_" + awardID) == 0)
        {
            return false;
        }
        return true;
    }
}
