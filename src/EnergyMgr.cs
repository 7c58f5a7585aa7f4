/*
 * Tracks the player's stamina for a single shared EnergyMgr instance, persisting it in
 * PlayerPrefs. Init loads saved values (or keeps defaults on first run) and spawns the
 * EnergySystem object whose per-frame Breath call counts down m_beginTime and grants one point per
 * recovery interval. When a network time arrives, OnRequestTime credits the intervals that passed
 * since m_lastConnetTime. Energy is also gained by diamond purchases and spent through UseEnergy,
 * and most changes end in Save. A separate three-slot array records the state of three daily time
 * windows and is persisted on its own.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
public class EnergyMgr
{
    public EnergyData m_myData;
    /// <summary>
    /// Seconds left until the next recovered point; reset to m_recoverTime whenever a point is
    /// granted or energy is full.
    /// </summary>
    private float m_beginTime=0;
    private GameObject m_energySystem;
    /// <summary>
    /// A default DateTime equals DateTime.MinValue, which OnRequestTime treats as "no connection
    /// time yet".
    /// </summary>
    private DateTime m_lastConnetTime=new DateTime();
    private int m_first;
    private GameObject m_onlyObj;
    private static EnergyMgr m_instance;
    /// <summary>
    /// One status per time window (12:00–14:00, 18:00–20:00, 21:00–23:00): 1 while that window is
    /// current, 0 otherwise, and a slot at 2 is left untouched.
    /// </summary>
    public int[] m_timeOverArray;
    public static EnergyMgr Instance
    {
        get
        {
            if(m_instance==null)
            {
                m_instance=new EnergyMgr();
            }
            return m_instance;
        }
    }
    public void Init()
    {
        this.m_myData = new EnergyData();
        // The limit must be set after m_myData is created, since UpdateEnergyLimitUp only logs an
        // error when the data is null.
        this.UpdateEnergyLimitUp((int)(float)PlayerDataManager.GetInstance().m_playerData.hero_Energy_max);
        this.m_beginTime = this.m_myData.m_recoverTime;
        this.m_lastConnetTime = new DateTime();
        this.m_timeOverArray = new int[3];
        // IsFirst sets its flag as a side effect, so on the very first run Load is skipped and the
        // defaults are saved instead.
        if(!this.IsFirst())
        {
            this.Load();
            this.LoadEnergyTask();
        }
        this.Save();
        SaveEnergyTask();
        // The spawned EnergySystem drives Breath every frame, so the data must be ready before
        // this point.
        this.Create();
        vp_GlobalEvent<bool>.Register(EventName.RETURNENERGYTIME,new vp_GlobalCallback<bool>(OnRequestTime));
    }
    public void UpdateEnergyLimitUp(ObscuredInt _value)
    {
        if(this.m_myData!=null)
        {
            // The recovery cap is the base limit plus the hero bonus; it is recomputed from the
            // base each time, so repeated calls don't accumulate.
            this.m_myData.m_recoverLimit=this.m_myData.m_recoverLimitBase+ _value;
        }
        else
        {
            LogSystem.Logger.LogError("m_myData is null");
        }
    }
    public void OnStart()
    {
        // Re-evaluates the time-window array every 60 units on TimerUtil's schedule.
        TimerUtil.InSchedule(0, new TimerUtil.Callback(OnCheckTime), 60);
    }
    private void OnCheckTime()
    {
        // DateTime.Parse of a bare time yields today's date at that time, so each window is
        // compared against the current day.
        if(DateTime.Now>=DateTime.Parse("12:00")&&DateTime.Now<=DateTime.Parse("14:00"))
        {
            // Entering a window clears any other slot still marked 1 before marking this one, so
            // at most one slot holds 1.
            if(this.m_timeOverArray[0]!=2)
            {
                for(int i=0;i<m_timeOverArray.Length;i++)
                {
                    if(this.m_timeOverArray[i]==1)
                    {
                        this.m_timeOverArray[i]=0;
                    }
                }
                this.m_timeOverArray[0]=1;
            }
        }
        else if(DateTime.Now>=DateTime.Parse("18:00")&&DateTime.Now<=DateTime.Parse("20:00"))
        {
            if(this.m_timeOverArray[1]!=2)
            {
                for(int i=0;i<m_timeOverArray.Length;i++)
                {
                    if(this.m_timeOverArray[i]==1)
                    {
                        this.m_timeOverArray[i]=0;
                    }
                }
                this.m_timeOverArray[1]=1;
            }
        }
        else if(DateTime.Now>=DateTime.Parse("21:00")&&DateTime.Now<=DateTime.Parse("23:00"))
        {
            if(this.m_timeOverArray[2]!=2)
            {
                for(int i=0;i<m_timeOverArray.Length;i++)
                {
                    if(this.m_timeOverArray[i]==1)
                    {
                        this.m_timeOverArray[i]=0;
                    }
                }
                this.m_timeOverArray[2]=1;
            }
        }
        else
        {
            // Outside all windows, every active slot drops back to 0, while slots at 2 stay as
            // they are.
            for(int i=0;i<m_timeOverArray.Length;i++)
            {
                if(this.m_timeOverArray[i]==1)
                {
                    this.m_timeOverArray[i]=0;
                }
            }
        }
    }
    public int getCurrentEnergy()
    {
        return this.m_myData.m_curEnergy;
    }
    public int GetTimeOver(EN_TASKENERGY index)
    {
        // The windows are refreshed first, so the caller never reads a stale status.
        this.OnCheckTime();
       return this.m_timeOverArray[(int)index];
    }
    public void LoadEnergyTask()
    {
        this.m_timeOverArray= SaveUtilty.GetIntArray("Energy_TaskCondition");
    }
    public void SaveEnergyTask()
    {
        SaveUtilty.SetIntArray("Energy_TaskCondition", this.m_timeOverArray);
    }
    public void ResetEnergyTask()
    {
        for(int i=0;i<m_timeOverArray.Length;i++)
        {
            m_timeOverArray[i]=0;
        }
        this.SaveEnergyTask();
    }
    public void ShowBuyBoard(string title)
    {
        // Only one buy board may be open; m_onlyObj holds it until the reference is cleared
        // elsewhere.
        if(this.m_onlyObj!=null)
        {
            return ;
        }
        UnityEngine.Object obj = Resources.Load("common/BuyEnergyBoard");
        this.m_onlyObj=GameObject.Instantiate(obj) as GameObject;
        this.m_onlyObj.GetComponentInChildren<UIBuyEnergy>().SetInfo(title,this.m_myData.m_addEnergy,this.m_myData.m_needDiamond,
                                                                     this.m_myData.m_buyCount-1,
                                                                     (int)((float)this.m_myData.m_recoverTime/60f));
    }
    private void OnRequestTime(bool state)
    {
        if (state == true)
        {
            // The times are compared as formatted strings to detect the unset default value.
            if (this.m_lastConnetTime.ToString("yyyy-MM-dd HH:mm:ss") ==DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss"))
            {
                this.m_lastConnetTime = NetTimeManager.Instance.m_netTime;
            }
            else
            {
                // 计算上次退出与当前时间的能量
                int addCount = (int)(NetTimeManager.Instance.m_netTime.Subtract(this.m_lastConnetTime).TotalSeconds / (float)this.m_myData.m_recoverTime);
                this.AddRecoverEnergy(addCount);
                // Updated only after AddRecoverEnergy, which still needs the previous time to
                // compute the leftover seconds.
                this.m_lastConnetTime = NetTimeManager.Instance.m_netTime;
            }
            this.Save();
            
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);// 刷新体力UI
        vp_GlobalEvent.Send(EventName.ENERGYRECOVERTIME);
    }
    /// <summary>
    /// 第一次运行
    /// </summary>
    /// <returns><c>true</c>, if first was ised, <c>false</c> otherwise.</returns>
    public bool IsFirst()
    {
        this.m_first=PlayerPrefs.GetInt("EnergyData_first");
        if(this.m_first==0)
        {
            this.m_first=1;
            PlayerPrefs.SetInt("EnergyData_first", this.m_first);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 创建
    /// </summary>
    public void Create()
    {
        this.m_energySystem=new GameObject("EnergySystem");
        this.m_energySystem.AddComponent<EnergySystem>();
    }
    /// <summary>
    /// 加载
    /// </summary>
    public void Load()
    {
        this.m_lastConnetTime=Convert.ToDateTime(PlayerPrefs.GetString("EnergyData_lastConnetTime"));

        // Convert.ToDateTime reads back the "yyyy-MM-dd HH:mm:ss" text written by Save.
        this.m_myData.m_curEnergy =PlayerPrefs.GetInt("EnergyData_m_curEnergy");
        this.m_myData.m_buyCount=PlayerPrefs.GetInt("EnergyData_m_buyCount");
        // Recomputes the purchase info from the restored buy count.
        this.m_myData.SetBuyEnergyInfo(this.m_myData.m_buyCount);
        this.m_beginTime=PlayerPrefs.GetFloat("EnergyData_m_beginTime");
    }
    /// <summary>
    /// 存储
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetString("EnergyData_lastConnetTime",this.m_lastConnetTime.ToString("yyyy-MM-dd HH:mm:ss"));
        PlayerPrefs.SetInt("EnergyData_m_curEnergy",this.m_myData.m_curEnergy);
        PlayerPrefs.SetInt("EnergyData_m_buyCount",this.m_myData.m_buyCount);
        PlayerPrefs.SetFloat("EnergyData_m_beginTime",this.m_beginTime);

    }
    /// <summary>
    /// 重置购买次数
    /// </summary>
    public void ResetBuyCount()
    {
        if(this.m_myData!=null)
        {
            this.m_myData.m_buyCount=1;
            this.Save();
        }
    }
    /// <summary>
    /// 添加体力
    /// </summary>
    /// <param name="newEnergy">New energy.</param>
    public void AddEnergy(int newEnergy)
    {
        // Gains are capped at m_saveLimit rather than the recovery limit: with 95 energy, a gain
        // of 10 and a limit of 100, the result is 100.
        if (this.m_myData.m_curEnergy + newEnergy <= this.m_myData.m_saveLimit)
        {
            this.m_myData.m_curEnergy += newEnergy;
        }
        else
            this.m_myData.m_curEnergy = this.m_myData.m_saveLimit;
        this.Save();
    }

    public void AddRecoverEnergy(int addCount)
    {
        // Offline recovery applies only below the recovery cap, so energy from purchases above it
        // is kept.
        if(this.m_myData.m_curEnergy<this.m_myData.m_recoverLimit)
        {
            if (this.m_myData.m_curEnergy + addCount >= this.m_myData.m_recoverLimit)
            {
                this.m_myData.m_curEnergy = this.m_myData.m_recoverLimit;
                this.m_beginTime = this.m_myData.m_recoverTime;
            }
            else
            {
                this.m_myData.m_curEnergy+=addCount;
                // The part of an interval left over is taken off the countdown: 1000 s at 300 s
                // per point leaves 100 s, so a 300 s countdown becomes 200.
                float num=(float)(NetTimeManager.Instance.m_netTime-this.m_lastConnetTime).TotalSeconds%this.m_myData.m_recoverTime;
                this.m_beginTime-=num;
            }

        }
    }
    /// <summary>
    /// 购买体力
    /// </summary>
    /// <returns><c>true</c>, if energy was bought, <c>false</c> otherwise.</returns>
    public bool BuyEnergy()
    {
        // Energy is granted only when the diamond deduction succeeds.
        if(PlayerDataManager.GetInstance().DiamondsChange(-this.m_myData.m_needDiamond))
        {
            // The count is raised before AddEnergy so that AddEnergy's Save stores it;
            // SetBuyEnergyInfo then refreshes the info from the new count.
            this.m_myData.m_buyCount+=1;
            this.AddEnergy(this.m_myData.m_addEnergy);
            this.m_myData.SetBuyEnergyInfo(this.m_myData.m_buyCount);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 使用体力值
    /// </summary>
    /// <returns><c>true</c>, if energy was used, <c>false</c> otherwise.</returns>
    /// <param name="useEnergy">Use energy.</param>
	public bool UseEnergy(int useEnergy)
	{
		// A request that would take energy below zero is refused, and nothing changes.
		if(this.m_myData.m_curEnergy-useEnergy>=0)
		{
			this.m_myData.m_curEnergy-=useEnergy;
			this.Save();

			// Usage is reported only after a successful spend.
			UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Strength,useEnergy);
			return true;
		}
		return false;
	}
    /// <summary>
    /// 恢复体力
    /// </summary>
    public void Breath()
    {
        if(this.m_myData!=null)
        {
            if(this.m_myData.m_curEnergy<this.m_myData.m_recoverLimit)
            {
                // Time.deltaTime is in seconds, so one point is granted after m_recoverTime
                // seconds of frames while below the cap.
                this.m_beginTime-=Time.deltaTime;
                if(this.m_beginTime<=0)
                {
                    this.m_beginTime=this.m_myData.m_recoverTime;
                    this.AddEnergy(1);
                    vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
                }
            }
        }
    }

    /// <summary>
    /// get minute
    /// </summary>
    /// <returns>The minute.</returns>
    public int GetMinute()
    {
        // 125.7 s remaining gives 2 minutes here and 5 seconds from GetSecond.
        return (int)(this.m_beginTime / 60);
    }
    /// <summary>
    /// get second
    /// </summary>
    /// <returns>The second.</returns>
    public int GetSecond()
    {
        return (int)(this.m_beginTime%60);
    }
    /// <summary>
    /// 是否恢复完毕
    /// </summary>
    /// <returns><c>true</c>, if recover over was ised, <c>false</c> otherwise.</returns>
    public bool IsRecoverOver()
    {
        return this.m_myData.m_curEnergy >= this.m_myData.m_recoverLimit;
    }
    /// <summary>
    /// get percent
    /// </summary>
    /// <returns>The percent.</returns>
    public float GetPercent()
    {
        // Share of the interval still to wait: 150 s left of 300 gives 0.5.
        return this.m_beginTime/ this.m_myData.m_recoverTime;
    }

}
