/*
 * Hosts an in-game debug log and the fail board. Messages queued in the static mWriteTxt list are
 * appended to outLog.txt under the persistent data path on the next Update. Errors also go to a
 * red on-screen list drawn in OnGUI. The POPFAILBOARD event instantiates the result-fail prefab
 * once under the Canvas child.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;

public class SceneUI : MonoBehaviour
{

    Transform m_canvas;
    Transform m_trans;
    GameObject m_go;
    /// <summary>
    /// Static, so every instance shares the same queues.
    /// </summary>
    static List<string> mLines = new List<string>();
    static List<string> mWriteTxt = new List<string>();
    string outpath;
    void Awake()
    {
        m_trans = transform;
        m_canvas = m_trans.Find("Canvas");
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, EventShowFailBoard);
        m_go = null;
        outpath = Application.persistentDataPath + "/outLog.txt";
    }
    void Update()
    {
        if (mWriteTxt.Count > 0)
        {
            // Iterates over a copy because entries are removed from the list inside the loop. The
            // file is opened and closed once per line.
            string[] temp = mWriteTxt.ToArray();
            foreach (string t in temp)
            {
                using (StreamWriter f = new StreamWriter(outpath, true, Encoding.UTF8))
                {
                    f.WriteLine(t);
                }
                mWriteTxt.Remove(t);
            }
        }

    }


    /// <summary>
    /// Matches the signature of Unity's log-message callback.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        mWriteTxt.Add(logString);

        if (type == LogType.Error || type == LogType.Exception)
        {
            Log(logString);
            Log(stackTrace);
        }

    }

    static public void Log(params object[] objs)
    {
        string text = "";
        
        for (int i = 0; i < objs.Length; ++i)
        {
            if (i == 0)
            {
                text += objs[i].ToString();
            }
            else
            {
                text += ", " + objs[i].ToString();
            }
        }
        if (Application.isPlaying)
        {
            // Drops the oldest line once there are more than 20, so up to 21 lines are kept.
            if (mLines.Count > 20)
            {
                mLines.RemoveAt(0);
            }
            mLines.Add(text);
        }
    }

    void OnGUI()
    {
        
        GUI.color = Color.red;
        for (int i = 0, imax = mLines.Count; i < imax; ++i)
        {
            GUILayout.Label(mLines[i]);
        }
    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.POPFAILBOARD, EventShowFailBoard);
    }

    void EventShowFailBoard()
    {

        Object resultPopup = Resources.Load("actor/common/resultFail");
        // Only the first event creates the board. Later events load the prefab but keep the
        // existing instance.
        if (m_go == null)
        {
            m_go = Instantiate(resultPopup) as GameObject;
            m_go.transform.SetParent(m_canvas);
            m_go.transform.localPosition = new Vector3(0, 0, -1000);
            m_go.transform.localEulerAngles = Vector3.zero;
            m_go.transform.localScale = Vector3.one;
            // Zero offsets stretch the board to its anchors within the canvas.
            m_go.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            m_go.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        }
    }
}
