using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 体力数据
/// </summary>
public class EnergyData
{
    /// <summary>
    /// 当前体力
    /// </summary>
    public ObscuredInt m_curEnergy;

    /// <summary>
    /// 保存上限
    /// </summary>
    public ObscuredInt m_saveLimit;

    /// <summary>
    /// 恢复上限
    /// </summary>
    public ObscuredInt m_recoverLimit;

    /// <summary>
    /// 恢复上限基础值
    /// </summary>
    public ObscuredInt m_recoverLimitBase;

    /// <summary>
    /// 恢复时间
    /// </summary>
    public ObscuredFloat m_recoverTime;

    /// <summary>
    /// 购买次数
    /// </summary>
    public int m_buyCount = 0;

    /// <summary>
    /// 需要钻石
    /// </summary>
    public ObscuredInt m_needDiamond;

    /// <summary>
    /// 增加体力
    /// </summary>
    public ObscuredInt m_addEnergy;

    /// <summary>
    /// 构造方法
    /// </summary>
    public EnergyData()
    {
        Init();

        // Init must run first so m_recoverLimit holds the table value; a new player starts full,
        // at the recovery limit.
        m_curEnergy = m_recoverLimit;
        m_buyCount = 1;
        SetBuyEnergyInfo(m_buyCount);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        m_saveLimit = (ObscuredInt)physical_strength_renew.Instance().getInt(0, "store_max");
        m_recoverLimit = (ObscuredInt)physical_strength_renew.Instance().getInt(0, "renew_max");
        m_recoverTime = (ObscuredFloat)physical_strength_renew.Instance().getFloat(0, "renew_time");        
        // Keeps the recovery limit as read from the table, so it is still available if
        // m_recoverLimit is changed later.
        m_recoverLimitBase = m_recoverLimit;
    }

    public void SetBuyEnergyInfo(int count)
    {
        // Purchases past the tenth reuse the tenth price row, e.g. count 14 reads row "10", so the
        // table needs rows only up to "10".
        if (count > 10)
            count = 10;

        m_needDiamond = (ObscuredInt)physical_strength.Instance().getIntById(count.ToString(), "cost_diamond");
        m_addEnergy = (ObscuredInt)physical_strength.Instance().getIntById(count.ToString(), "buy_strength");
    }
}
