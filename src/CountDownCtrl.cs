/*
 * Singleton registry of countdowns keyed by string. Create spawns a view bound to a new
 * CountDownData stored under the key. Stop and Close act only by setting flags on that shared
 * data, which the view reads each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountDownCtrl {
    // 倒计时管理类

    public Dictionary<string, CountDownData> DataDict;
    private static CountDownCtrl m_instance;

    public static CountDownCtrl Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CountDownCtrl();
            }
            return m_instance;
        }
    }

    private CountDownCtrl()
    {
        DataDict = new Dictionary<string, CountDownData>();
    }

    public CountDownView Create(float cdTime, Vector3 pos, string index)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("actor/common/CountDownView") as GameObject);
        // The view is raised 0.2 units above pos; the scale set here is replaced by
        // CountDownView.Init.
        obj.transform.position = pos + new Vector3(0, 0.2f, 0);
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        CountDownView countDownView = obj.GetComponent<CountDownView>();
        // Dictionary.Add throws if the key is already present, so keys must be unique until
        // closed.
        DataDict.Add(index,new CountDownData(cdTime));
        countDownView.Init(DataDict[index]);
        return countDownView;
    }

    /// <summary>
    /// 停止倒计时 但不销毁计时UI
    /// </summary>
    /// <param name="strName"></param>
    public void Stop(string strName)
    {
        CountDownData pData = null;
        if (this.DataDict.TryGetValue(strName, out pData))
        {
            pData.m_timeStop = true;
        }
    }

    /// <summary>
    /// 停止所有倒计时，不销毁
    /// </summary>
    public void StopAll()
    {
        foreach (var data in DataDict.Keys)
        {
            DataDict[data].m_timeStop = true;
        }
    }

    public void Close(string strName)
    {
        CountDownData pData = null;
        if (this.DataDict.TryGetValue(strName, out pData))
        {
            // Marking the data over makes the view hide on its next Update without firing its
            // time-over callback, since the time has not run out. Removing the key lets it be
            // reused.
            pData.m_timeOver = true;
            this.DataDict.Remove(strName);
        }
    }

    public void CloseAll()
    {
        foreach (var data in DataDict.Keys)
        {
            DataDict[data].m_timeOver = true;
        }
        DataDict.Clear();
    }
}
