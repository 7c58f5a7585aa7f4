/*
 * One held item: its id, its count stored as an ObscuredInt, and the grid slot object showing it,
 * linked through setControl so ItemManager can update and highlight that slot.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 基类物品成员
/// </summary>
public class ItemMember{
    

    private int m_ID;
    private ObscuredInt m_num = 0;
    private GameObject m_objControl;

    public ItemMember(int id, int sNum) {
        m_ID = id;
        m_num = sNum;
    }

    public void levelUp() { 
        
    }
    public void addNum(int addNum) {
        m_num = (int)m_num+addNum;
    }

    public int getId()
    {
        return this.m_ID;
    }
    public int getNum()
    {
        return this.m_num;
    }

    public void setControl(GameObject obj)
    {
        m_objControl = obj;
    }
    public GameObject getConrtol()
    {
        return m_objControl;
    }
}
