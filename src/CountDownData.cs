/*
 * Countdown state advanced by Update, which lowers the remaining time, recomputes its fraction of
 * the maximum and flags completion at the minimum. For example, max 10 after 0.5 seconds gives 9.5
 * and 0.95.
 */
using UnityEngine;

public class CountDownData {
    public float m_curTime;
    public float m_minTime;
    public float m_maxTime;
    public float m_timePercent;
    public bool m_timeOver;
    public bool m_timeStop;

    public CountDownData()
    {

    }
    public CountDownData(float maxTime) {
        this.m_maxTime = maxTime;
        this.m_curTime = this.m_maxTime;
        this.m_minTime = 0;
        this.m_timePercent = this.m_curTime / this.m_maxTime;
        this.m_timeOver = false;
        this.m_timeStop = false;
    }

    public void Update(float deltaTime) {
        // A stopped countdown freezes without ending.
        if (this.m_timeStop) {
            return;
        }
        if (this.m_timeOver) {
            return;
        }
        this.m_curTime -= deltaTime;
        this.m_timePercent = this.m_curTime / this.m_maxTime;
        if (this.m_curTime <= this.m_minTime) {
            this.m_timeOver = true;
        }
    }
}
