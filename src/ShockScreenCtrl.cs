/*
 * Plays screen shakes by enabling one of three shake objects under the main camera and passing its
 * local position to the camera controller. Each shock type has a slot in m_shock, indexed 0 to 2
 * in m_fileNameGrp's order, which lasts 2.5 s after AddShock. Lower indexes win, so a running
 * shake is only replaced by one of equal or lower index. AddShock and FinishShock raise
 * m_bRefreshShock. Update, which the owner must call each frame, expires slots and replays the
 * lowest-index running slot.
 */
using System;
using UnityEngine;

public class ShockScreenCtrl
{
    //震屏幕对象
    private GameObject m_cameraObject = null;
    public GameObject CameraObject
    {
        get
        {
            // Unity's null check also catches a destroyed camera, so Init runs again; if no Main
            // Camera exists, every access searches again.
            if (m_cameraObject == null)
            {
                this.Init();
            }
            return m_cameraObject;
        }
    }

    string[] m_fileNameGrp = new string[3] { "BigShake", "MidShake", "SmallShake" };

    /// <summary>
    /// 存储预设震屏实例的路径
    /// </summary>
    private string m_prefabsPath     = "Camera/CameraEffect";
    public string PrefabsPath
    {
        get
        {
            return m_prefabsPath;
        }
    }
    /// <summary>
    /// Index of the slot whose shake object is playing, or -1 for none.
    /// </summary>
    private int m_index             = -1;
    private GameObject m_shakeObject = null;
    public class ShockData
    {
        public uint id;
        public float beginTime;
        public float lastTime;
        public eShockState state;
        public GameObject shakeObject;
        public string strShockName;
        public ShockData()
        {
            id = 0;
            beginTime = 0;
            lastTime = 0;
            state = eShockState.eNone;
            strShockName = "";
        }
    }
    public enum eShockState
    {
        eNone = 0,
        eReady = 1,
        eStart = 2,
    }
    /// <summary>
    /// Every slot is created in the constructor; its shake object is attached later in Init.
    /// </summary>
    ShockData[] m_shock = new ShockData[3];
    /// <summary>
    /// Set when a new or ending shock may change which slot should play, and cleared by Shock.
    /// </summary>
    private bool m_bRefreshShock = false;

    private FPSCameraController m_tpcm = null;

    public ShockScreenCtrl()
    {
        for (int i = 0; i < m_shock.Length; ++i)
        {
            m_shock[i] = new ShockData();
            m_shock[i].strShockName = m_fileNameGrp[i];
            m_shock[i].lastTime = 2.5f;
        }
    }
    private void Shock(int ShockType)
    {
        if (CameraObject == null)
        {
            return;
        }
        // Switches only when nothing plays or the new index is equal or lower; toggling the object
        // off then on re-enables it even when it was already active.
        if (ShockType <= m_index || m_index < 0)
        {
            m_index = ShockType;
            m_shakeObject = m_shock[ShockType].shakeObject;
            if (m_shakeObject != null)
            {
                m_shakeObject.SetActive(false);
                m_shakeObject.SetActive(true);
            }
        }
        // Cleared even when no switch happened, so in one Update only the first running slot is
        // tried.
        m_bRefreshShock = false;
    }
    private void FinishShock(int shockTpye)
    {
        if (shockTpye < 0 || shockTpye >= m_shock.Length)
        {
            return;
        }
        // Raises the refresh flag when the ending slot is the playing one or outranks it, so
        // Update can pick another running slot.
        this.CheckRefresh(shockTpye);
        if (m_index == shockTpye)
        {
            if (m_shakeObject ) {
                m_shakeObject.SetActive(false);
            }
            m_shakeObject = null;
            m_index = -1;
        }
        m_shock[shockTpye].state = eShockState.eNone;
    }
    private void CheckRefresh(int index)
    {
        // Example: with slot 1 playing, index 0 or 1 raises the flag but 2 does not; with nothing
        // playing, any index does.
        if (m_index == -1 || index <= m_index)
        {
            m_bRefreshShock = true;
        }
    }
    public void RemoveShock(uint id)
    {
        // Ends only the first slot with this id; the camera controller's shake is ended whether or
        // not a slot matched.
        for (int i = 0; i < m_shock.Length; ++i)
        {
            if (m_shock[i].id == id)
            {
                this.FinishShock(i);
                break;
            }
        }
        if (m_tpcm != null)
        {
            m_tpcm.EndDetlaShack();
        }
    }
    //从外部调用进行震屏  id为特效对象id
    public void AddShock(uint id, int shockType)
    {
        if (CameraObject == null)
        {
            return;
        }
        // An out-of-range type changes no slot but still reaches CheckRefresh.
        if (shockType >= 0 && shockType < m_shock.Length)
        {
            m_shock[shockType].id = id;
            m_shock[shockType].beginTime = Time.time;
            m_shock[shockType].state = eShockState.eStart;
        }
        this.CheckRefresh(shockType);
    }
    public void Update()
    {
        float now = Time.time;
        for (int i = 0; i < m_shock.Length; ++i)
        {
            if (m_shock[i].state == eShockState.eStart)
            {
                // Example: AddShock at time 10 on slot 1 with nothing playing raises the flag, so
                // the next Update plays slot 1; the first Update after 12.5 ends it and resets
                // m_index to -1.
                if (m_shock[i].beginTime + m_shock[i].lastTime < now)
                {
                    this.FinishShock(i);
                }
                else
                {
                    if (m_bRefreshShock)
                    {
                        this.Shock(i);
                    }
                }
            }
        }
        // Runs on every call and does nothing without a playing shake object.
        this.UpdateCameraPos();
    }
    private void Init()
    {
        m_cameraObject = GameObject.Find("Main Camera");
        if (m_cameraObject == null)
        {
            return;
        }

        Transform tProj = m_cameraObject.transform.Find("CameraEffect");
        if (tProj == null)
        {
            // Loaded and parented under the camera only when no CameraEffect child exists;
            // stripping "(Clone)" lets a later Init find it by name.
            GameObject proj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(m_prefabsPath));
            if (proj == null)
            {
                return;
            }
            proj.name = RemoveCloneString(proj.name);
            proj.transform.parent = m_cameraObject.transform;
            tProj = proj.transform;
        }

        //tpcm = camera load component
        m_tpcm = CameraObject.GetComponentInChildren<FPSCameraController>();
        // Each slot is reset to eNone and linked to the child with its name; if that child is
        // missing, the slot's shake object is left as it was.
        for (int i = 0; i < m_shock.Length; ++i)
        {
            m_shock[i].state = eShockState.eNone;
            m_shock[i].strShockName = m_fileNameGrp[i];
            Transform file = tProj.transform.Find(m_fileNameGrp[i]);
            if (file != null)
            {
                m_shock[i].shakeObject = file.gameObject;
            }
        }
    }

    // tpcm = camera load component wind other object
    private void UpdateCameraPos()
    {
        if (m_shakeObject != null && m_tpcm != null)
        {
            // While a shake plays, the shake object's local offset is handed to the controller on
            // every Update.
            Vector3 temp = m_shakeObject.transform.localPosition;
            m_tpcm.AddDetlaPos(temp);
        }
    }

    public string RemoveCloneString(string name)
    {
        int index = name.IndexOf("(Clone)");
        // Strips only when the suffix comes after at least one character, so "CameraEffect(Clone)"
        // becomes "CameraEffect".
        if (index > 0)
        {
            name = name.Substring(0, index);
        }
        return name;
    }

    private static ShockScreenCtrl ms_shockScreenCtrl;
    /// <summary>
    /// Created on first access; since it is not a component, its owner must call Update.
    /// </summary>
    public static ShockScreenCtrl Instance
    {
        get
        {
            if (ms_shockScreenCtrl == null)
            {
                ms_shockScreenCtrl = new ShockScreenCtrl();
            }
            return ms_shockScreenCtrl;
        }
    }

}
