/*
 * Watches one boss enemy and, the first time its HP drops below half, pauses the game and shows a
 * tip canvas whose button hands the player a trial weapon through SendGun.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level15BoosAk : MonoBehaviour
{
    private EnemyModel m_model;
    bool m_ak = false;
    GameObject m_guid;
    Text m_text;
    Button m_bu;
    private void Awake()
    {
        m_model = GetComponent<EnemyModel>();
        // The canvas is built once here and kept hidden until the HP check fires; SENDPOP is
        // registered here and unregistered in OnDestroy.
        m_guid = Instantiate(Resources.Load("common/TipCanvas")) as GameObject;
        m_guid.SetActive(false);
        m_text = m_guid.transform.Find("TipButton/systemBoard/boardText").GetComponent<Text>();
        m_bu = m_guid.transform.Find("TipButton").GetComponent<Button>();
        m_bu.onClick.AddListener(SendGun);
        vp_GlobalEvent.Register(EventName.SENDPOP, SendPop);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SENDPOP, SendPop);
    }
    void SendPop()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip, true);
    }
    private void LateUpdate()
    {
        // m_ak makes the check fire once; with enemy_HP 1000 it fires when current HP is below
        // 500.
        if (m_ak) return;
        if (m_model.Enemy_CurrentHp < 0.5f * m_model.enemy_HP)
        {
            PauseGameManager.Instance().PauseGame();
            m_text.text = "BOSS is too strong, experience M4A1!";
            m_guid.SetActive(true);
            m_ak = true;
        }
    }
    void SendGun()
    {
        // Resumes play before sending the guide award 2 with an M4A1 (gun 1101, level 40), then
        // removes the canvas so the button can't be pressed again.
        PauseGameManager.Instance().ResumeGame();
        vp_GlobalEvent<int, int>.Send(EventName.SENDGUIDEAWARD, 2, 1101040);
        m_bu.onClick.RemoveListener(SendGun);
        Destroy(m_guid);
    }
}
