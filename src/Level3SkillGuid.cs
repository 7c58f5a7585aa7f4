/*
 * Runs a skill tutorial step: a GUIDSKILL event names a child of joyStickControl, which is shown
 * and moved into the guide panel while the game pauses; RELEASSKILL puts it back, resumes and
 * removes the guide.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level3SkillGuid : MonoBehaviour
{
    GameObject m_guid;
    Transform m_guidsys;
    Text m_text;
    Transform m_oldp;
    Transform m_b;
    private void Awake()
    {
        m_guid= Instantiate(Resources.Load("battleui/GuideCanvas")) as GameObject;
        m_guidsys = m_guid.transform.Find("guideSystem");
        m_guid.SetActive(false);
        m_text = m_guid.transform.Find("guideSystem/normalSmallBoard_4/boardText").GetComponent<Text>();
        vp_GlobalEvent<string>.Register(EventName.GUIDSKILL, GuidSkill);
        vp_GlobalEvent.Register(EventName.RELEASSKILL, SendSkill);
    }
    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.RELEASSKILL, SendSkill);
        vp_GlobalEvent<string>.Unregister(EventName.GUIDSKILL, GuidSkill);
    }

    void GuidSkill(string s)
    {
        Transform t=GameObject.Find("joyStickControl").transform.Find(s);
        t.gameObject.SetActive(true);
        m_b = t;
        PauseGameManager.Instance().PauseGame();
        m_oldp = t.parent;
        // Passing false keeps the control's local position and scale, so it keeps its layout
        // inside the panel.
        t.SetParent(m_guidsys,false);
        m_text.text = "Experience full-screen bombing!";
        m_guid.SetActive(true);
    }

    void SendSkill()
    {
        // Relies on GuidSkill having run first to set m_b and m_oldp.
        m_b.SetParent(m_oldp,false);
        PauseGameManager.Instance().ResumeGame();
        Destroy(m_guid);
    }
}
