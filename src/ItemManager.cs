/*
 * Keeps the player's items in five id-sorted dictionaries, one per items_type category, and saves
 * each category to PlayerPrefs. initItems must run first, since the dictionaries are null until it
 * creates them and loads the saved data. AddItem is the path for changing counts: it routes by
 * items_type, drops entries that fall to zero and saves that category. The manager also tracks the
 * selected item and its grid slot, moves the highlight between slots and sends ITEMUPDATEUI when
 * the selection or counts change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
///  物品管理类
/// </summary>
public class ItemManager  {

    public enum TYPE_ITEM
    {
        TACTICITEM = 1,  //战术物品
        WEAPONITEM = 2,   //武器道具
        WARMEDAL = 3,     //战争勋章
        SPECIALCLIP = 4,   //特殊弹夹
        AVATARBOMB=9,    //炸弹自定义
    }
    /// <summary>
    /// Created eagerly; the private constructor keeps this the only instance.
    /// </summary>
    public static readonly ItemManager instance = new ItemManager();

    public SortedDictionary<int, ItemMember> m_dicTacticItems;
    public SortedDictionary<int, ItemMember> m_dicWeaponItems;
    public SortedDictionary<int, ItemMember> m_dicWarMedal;
    public SortedDictionary<int, ItemMember> m_dicSpecialClip;
    public SortedDictionary<int, ItemMember> m_dicAvatarBomb;

    public ItemMember m_curItem;

    /// <summary>
    /// PlayerPrefs key prefixes; each category is saved under prefix+"Num", prefix+"Id" and
    /// prefix+"IdofNum".
    /// </summary>
    private string KeyTactic = "tactic";
    private string KeyWeaponItem = "weaponItem";
    private string KeyWarMedal = "warMedalItem";
    private string KeySpecialClip = "specialClip";
    private string KeyAvatarBomb = "avatarBomb";
    private ItemManager()
    {
      
    }

    public void initItems()
    {
        m_dicTacticItems = new SortedDictionary<int, ItemMember>();
        m_dicWeaponItems = new SortedDictionary<int, ItemMember>();
        m_dicWarMedal = new SortedDictionary<int, ItemMember>();
        m_dicSpecialClip = new SortedDictionary<int, ItemMember>();
        m_dicAvatarBomb = new SortedDictionary<int, ItemMember>();
        load();
    }

    public void setCurrentItemId(int id)
    {
        // Removes the highlight from the previous item's slot, if it still has one.
        if (m_curItem != null && m_curItem.getConrtol())
        {
            m_curItem.getConrtol().GetComponent<ItemSingleControl>().setSelected(false);
        }
        int itemType = items.Instance().getIntById(id.ToString(), "items_type");
        // The indexers throw KeyNotFoundException when the id is not held in its category. A type
        // outside the five leaves m_curItem unchanged.
        switch (itemType)
        {
            case (int)TYPE_ITEM.TACTICITEM:
                m_curItem = m_dicTacticItems[id];
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                m_curItem = m_dicWeaponItems[id];
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                m_curItem = m_dicWarMedal[id];
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                m_curItem = m_dicSpecialClip[id];
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                m_curItem = m_dicAvatarBomb[id];
                break;
        }
        // A non-positive id clears the selection; otherwise the new item's slot, if it has one, is
        // highlighted.
        if (id <= 0)
        {
            m_curItem = null;
        }else if (m_curItem.getConrtol())
        {
                m_curItem.getConrtol().GetComponent<ItemSingleControl>().setSelected(true);
        }
        vp_GlobalEvent.Send(EventName.ITEMUPDATEUI);
    }
    public int getItemNumById(int id)
    {
        // Returns 0 for an id the player does not hold.
        SortedDictionary<int, ItemMember> dic = getDicionaryById(id);
        if (dic.ContainsKey(id))
        {
            return dic[id].getNum();
        }
        return 0;
    }

    public int[] getItemGetLevels(int id)
    {
        int[] levels;
        // items_get is a '|'-separated list of level ids; e.g. "3|7|-1" gives {3, 7, -1}.
        // int.Parse throws on any part that is not a number.
        string[] temp = items.Instance().getById(id.ToString(), "items_get").Split('|');
        levels = new int[temp.Length];
        for (int i = 0; i < temp.Length;++i )
        {
            levels[i] = int.Parse( temp[i]);
        }
        return levels;
    }

    public int getCurrentItemId()
    {
        if (m_curItem == null)
        {
            return 0;
        }
        return m_curItem.getId();
    }

    public int getCurrentItemNum()
    {
        if (m_curItem == null)
        {
            return 0;
        }
        return m_curItem.getNum();
    }

    /// <summary>
    /// num may be negative to take items away.
    /// </summary>
    public void AddItem(int id, int num)
    {
        SortedDictionary<int, ItemMember> dic = null;
        int  type =items.Instance().getIntById(id.ToString(), "items_type");
        switch (type)
        {
            case (int)TYPE_ITEM.TACTICITEM:
                dic = m_dicTacticItems;
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                dic = m_dicWeaponItems;
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                dic = m_dicWarMedal;
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                dic = m_dicSpecialClip;
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                dic = m_dicAvatarBomb;
                break;
        }

        if (dic.ContainsKey(id))
        {
            dic[id].addNum(num);
            // An entry that drops to zero or below is removed from its dictionary.
            if (dic[id].getNum() <= 0)
            {
                removeItem(id);
            }
        }
        else
        {
            ItemMember nItem = new ItemMember(id,num);
            dic.Add(id,nItem);
        }

        // Only the changed category is written back.
        save(type);
    }

    public void removeItem(int id)
    {
        SortedDictionary<int, ItemMember> dic = null;
        int type = items.Instance().getIntById(id.ToString(), "items_type");
        switch (type)
        {
            case (int)TYPE_ITEM.TACTICITEM:
                dic = m_dicTacticItems;
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                dic = m_dicWeaponItems;
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                dic = m_dicWarMedal;
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                dic = m_dicSpecialClip;
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                dic = m_dicAvatarBomb;
                break;
        }
        dic.Remove(id);
    }

    public void sell(int sellNum)
    {
        // The price is the count times items_sell; e.g. 3 items at 50 give 150 gold.
        int addGold = sellNum * items.Instance().getIntById(m_curItem.getId().ToString(), "items_sell");
        GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo();
        obj.objectType = GameDefine.EN_ObjectType.ObjectGold;
        obj.objectNum = addGold;
        AddObjectManager.Instance.AddObjectByObjectInfo(obj);
        // After AddItem removes an entry at zero, m_curItem still refers to the member, so its
        // count can still be read below.
        AddItem(this.m_curItem.getId(), -sellNum);
        if(m_curItem.getConrtol())
        {
            m_curItem.getConrtol().GetComponent<ItemSingleControl>().setItemNum(m_curItem.getNum());
            // At zero, setItemNum has already destroyed the slot. The selection is cleared and
            // ITEMSELLUPDATE lets listeners react.
            if(m_curItem.getNum() <= 0)
            {
                m_curItem = null;
                vp_GlobalEvent.Send(EventName.ITEMSELLUPDATE);
            }
        }
        vp_GlobalEvent.Send(EventName.ITEMUPDATEUI);

    }

    public void buy()
    {
    }

    public void use()
    {
    }

    /// <summary>
    /// Maps an items_type value to its dictionary and key; any other value saves nothing.
    /// </summary>
    public void save(int sType)
    {
        switch (sType)
        {
            case (int)TYPE_ITEM.TACTICITEM:
                saveDiction(this.m_dicTacticItems, KeyTactic);
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                saveDiction(this.m_dicWeaponItems, KeyWeaponItem);
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                saveDiction(this.m_dicWarMedal, KeyWarMedal);
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                saveDiction(this.m_dicSpecialClip, KeySpecialClip);
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                saveDiction(this.m_dicAvatarBomb, KeyAvatarBomb);
                break;
                  
        }

    }

    public void load()
    {
        // Needs the dictionaries from initItems. Tactic items load first, which matters for the
        // initial selection.
        loadDiction(m_dicTacticItems, KeyTactic);
        loadDiction(m_dicWeaponItems, KeyWeaponItem);
        loadDiction(m_dicWarMedal, KeyWarMedal);
        loadDiction(m_dicSpecialClip, KeySpecialClip);
        loadDiction(m_dicAvatarBomb, KeyAvatarBomb);
    }

    public void saveDiction( SortedDictionary<int, ItemMember> m_dic,string key)
    {        
        // Writes the count and two parallel arrays in ascending id order: ids under key+"Id" and
        // counts under key+"IdofNum".
        int num = m_dic.Count;
        PlayerPrefs.SetInt(key + "Num", num);
        int[] idlist = new int[num];
        int[] numlist = new int[num];
        int i = 0;
        foreach (KeyValuePair<int, ItemMember> pair in m_dic)
        {
            idlist[i] = pair.Value.getId();
            numlist[i] = pair.Value.getNum();
            i++;
        }

        SaveUtilty.SetIntArray(key + "Id", idlist);
        SaveUtilty.SetIntArray(key + "IdofNum", numlist);
    }

    public void loadDiction(SortedDictionary<int, ItemMember> m_dic, string key)
    {
        // Entries reach their dictionary through AddItem's items_type routing, not through m_dic,
        // and each AddItem also saves the category again.
        int num = PlayerPrefs.GetInt(key + "Num");
        int[] idlist = SaveUtilty.GetIntArray(key + "Id");
        int[] numlist = SaveUtilty.GetIntArray(key + "IdofNum");
        for (int i = 0; i < num; i++)
        {
            AddItem(idlist[i], numlist[i]);
        }

        // The first loaded category that has items supplies the initial selection: its lowest id,
        // since saved ids are in ascending order.
        if (m_curItem == null && num > 0)
        {
            setCurrentItemId(idlist[0]);
        }
    }

    public SortedDictionary<int, ItemMember> getDicionaryById(int id)
    {
        // Returns null when items_type is not one of the five categories.
        SortedDictionary<int, ItemMember> dic = null;
        int type = items.Instance().getIntById(id.ToString(), "items_type");
        switch (type)
        {
            case (int)TYPE_ITEM.TACTICITEM:
                dic = m_dicTacticItems;
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                dic = m_dicWeaponItems;
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                dic = m_dicWarMedal;
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                dic = m_dicSpecialClip;
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                dic = m_dicAvatarBomb;
                break;
        }
        return dic;
    }
}
