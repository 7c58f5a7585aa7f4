/*
 * Plays a camera animation clip on the child object CloseCamera. When the clip finishes, it shows
 * the battle UI again and destroys its own GameObject. PlayAni finds or adds an Animation
 * component, loads the clip from Resources and records its name in m_name. StopAni and Update use
 * that name to stop and remove the clip.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour
{
    //摄像机动画播放
    Animation m_curAnim;                //动画播放控制器

    GameObject m_cameraRoot;
    Camera m_camera;

    //下列为临时适应使用，被加载到多个Prefab上，实际上取Resources值更重要，但都设置一致来使用
    Transform m_transform;
    bool m_IsPlay = false;

    void Awake()
    {
        m_transform = transform;

        // Expects a child named CloseCamera; Find returns null if it is missing, and reading
        // gameObject then throws.
        m_cameraRoot = m_transform.Find("CloseCamera").gameObject;
        m_camera = m_cameraRoot.GetComponent<Camera>();
    }

    void OnDestroy()
    {
    }
    void Start()
    {
    }

    void PlayCameraAct()
    {
    }

    /// <summary>
    /// 使用动画
    /// </summary>
    /// <param name="aniName"></param>
    public void PlayAni(string aniName)
    {
        if (null == m_curAnim && null != m_cameraRoot)
        {
            //附着在摄像机下方
            m_curAnim = m_cameraRoot.GetComponent<Animation>();
            if (null == m_curAnim)
            {
                m_curAnim = m_cameraRoot.AddComponent<Animation>();
            }
        }
        // Stops and removes any previous clip so only one is registered at a time.
        StopAni();
        if (m_curAnim != null)
        {
            AnimationClip anim = LoadAniClip(aniName);
            if (null != anim)
            {
                if (null != m_camera)
                {
                    // Resets the camera to a fixed world position and zero rotation before the
                    // clip takes over.
                    m_camera.transform.position = new Vector3(0.73f, 1.77f, -4.26f);
                    m_camera.transform.eulerAngles = Vector3.zero;
                }
                m_curAnim.enabled = true;
                m_curAnim.AddClip(anim, aniName);
                m_name = aniName;
                m_curAnim.Play(aniName);
                // Arms Update to watch for the end of this clip.
                m_IsPlay = true;
            }
        }
    }

    public void StopAni()
    {
        // An empty m_name means no clip was added, so there is nothing to remove.
        if (m_curAnim != null && m_name.Length > 0)
        {
            m_curAnim.Stop();
            m_curAnim.RemoveClip(m_name);
            m_name = "";
        }
    }

    /// <summary>
    /// 取得camera
    /// </summary>
    /// <returns></returns>
    public Camera GetCamera()
    {
        return m_camera;
    }

    public void EnableCamera(bool value)
    {
        if (null != m_camera)
        {
            m_camera.enabled = value;
        }
        else
        {
            LogSystem.Logger.LogError("Camera is null !");
        }
    }

    AnimationClip LoadAniClip(string path)
    {
        // Returns null when the asset is missing or is not an AnimationClip, and PlayAni then does
        // nothing.
        Object prefab = Resources.Load(path);
        if (null == prefab)
            return null;
        return (GameObject.Instantiate(prefab) as AnimationClip);
    }

    string m_name = "";
    void Update()
    {
        // When the clip stops, the whole object is destroyed, so each instance plays a single clip
        // to its end.
        if (m_IsPlay == true && !m_curAnim.IsPlaying(m_name))
        {
            m_IsPlay = false;
            m_curAnim.Stop();
            m_curAnim.RemoveClip(m_name);
            m_name = "";
            BattleUIManager.Instance.ShowBattleUI(true);
            Destroy(gameObject);
        }
    }

    public string RemoveCloneString(string name)
    {
        // Strips only when the marker comes after the first character: "Cam(Clone)" becomes "Cam",
        // while "(Clone)" alone is returned unchanged.
        int index = name.IndexOf("(Clone)");
        if (index > 0)
        {
            name = name.Substring(0, index);
        }
        return name;
    }

}
