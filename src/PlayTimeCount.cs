/*
 * A countdown for battle levels. It reads the level's time limit in seconds, ticks down once per
 * elapsed second in LateUpdate and shows it as "m : ss". At 0 : 00 it sends GAMEFAIL_NODEAD. On
 * GAME_END it stores the elapsed seconds in GameStatistics. In infinite mode, the parent is
 * deactivated and no countdown runs.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayTimeCount : MonoBehaviour {

    ObscuredInt  maxTime;
    ObscuredInt minute;
    ObscuredInt second;
    Text timeText;
    Text resultText;
    ObscuredFloat m_time;
    void Awake()
    {
        vp_GlobalEvent.Register(EventName.GAME_END, sendCostTime);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GAME_END, sendCostTime);
    }
    void Start()
    {
        m_time = Time.time;
        timeText = this.gameObject.GetComponent<Text>();

        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            this.transform.parent.gameObject.SetActive(false);
            return;
        }

        // The level table is indexed from zero here, hence levelNum - 1.
        maxTime = level.Instance().getInt((int)GlobalData.levelNum - 1, "time");

        // Example: a limit of 125 seconds gives 2 minutes and 5 seconds.
        minute = (ObscuredInt)((int)maxTime / 60);
        second = (ObscuredInt)((int)maxTime % 60);

        showTime();
    }

    void LateUpdate()
    {
        if (Time.time < m_time + 1)
        {
            return;
        }
        // Advancing by exactly one second keeps fractional leftovers, so after a long frame the
        // missing ticks are caught up one per frame.
        m_time += 1;
        timeCount();
    }

    void timeCount()
    {
        if ((int)second == 0)
        {
            second = 59;
            --minute;


        }
        else
        {
            --second;
        }

        showTime();
    }

    void showTime()
    {
        if ((int)second < 10)
        {
            // Pads single-digit seconds, so 2 minutes 5 seconds reads "2 : 05".
            timeText.text = minute.ToString() + " : 0" + second.ToString();
        }
        else
        {
            timeText.text = minute.ToString() + " : " + second.ToString();
        }

        if ((int)minute == 0 && (int)second == 0)
        {
            vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
        }
    }

    public void sendCostTime()
    {
        GameStatistics.setCostTime(GetCostTime());
    }
    public int GetCostTime()
    {
        // Example: a limit of 125 with 1 : 30 left gives 125 - 90 = 35 seconds used.
        return (int)maxTime - ((int)minute * 60 + (int)second);
    }
}
