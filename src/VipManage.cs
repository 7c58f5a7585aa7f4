/*
 * Holds VIP bonus rates behind a lazily created singleton. Each getter returns its rate only after
 * SetIsBuyVip(true), and a neutral value otherwise.
 */
using UnityEngine;

public class VipManage
{
    private float m_diamondDiscount = 0.8f;//钻石折扣
    private float m_expAdd          = 0.5f;//经验加成
    private float m_goldAdd         = 0.2f;//金币加成
    private float m_diamondAdd      = 1f;//钻石加成
    private float m_scoreAdd        = 0.1f;//积分加成
    /// <summary>
    /// False until SetIsBuyVip is called. Nothing here persists it.
    /// </summary>
    private bool m_isBuyVip;
    private static VipManage m_vipManager;

    /// <summary>
    /// Created on the first call. The static reference keeps the same instance for every later
    /// caller.
    /// </summary>
    public static VipManage GetInstance()
    {
        if (m_vipManager == null)
        {
            m_vipManager = new VipManage();
        }
        return m_vipManager;
    }

    public void SetIsBuyVip(bool isBuy)
    {
        m_isBuyVip = isBuy;
    }

    public bool GetIsBuyVip()
    {
        return m_isBuyVip;
    }

    /// <summary>
    /// A non-VIP gets 1.0 here, where the other getters return 0.
    /// </summary>
    public float GetDiamondDiscount()
    {
        if (GetIsBuyVip())
        {
            return m_diamondDiscount;
        }
        return 1.0f;
    }

    public float GetExpAdd()
    {
        if (GetIsBuyVip())
        {
            return m_expAdd;
        }
        return 0;
    }

    public float GetGoldAdd()
    {
        if (GetIsBuyVip())
        {
            return m_goldAdd;
        }
        return 0;
    }
    public float GetDiamondAdd()
    {
        if (GetIsBuyVip())
        {
            return m_diamondAdd;
        }
        return 0;
    }
    public float GetScoreAdd()
    {
        if (GetIsBuyVip())
        {
            return m_scoreAdd;
        }
        return 0;
    }
}
