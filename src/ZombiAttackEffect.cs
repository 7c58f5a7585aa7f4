/*
 * Shows a hit overlay as a set of marks. Awake gathers one Graphic per child, or the object's own
 * Graphic when it has no children, hides them all and subscribes to the attack event. ShowAttack
 * restarts each chosen mark at full alpha with a deadline. Update fades each running mark linearly
 * and hides it when the deadline passes. OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen overlay of a zombie's hit (battleui/ZombieAttack, added by BattleUIManager). On
/// SHOW_ZOMBIE_ATTACK the child of the attacking hand (1 = first child, 2 = second, ...; 0 =
/// all) shows and fades out over m_showTime.
/// </summary>
public class ZombiAttackEffect : MonoBehaviour
{
    public float m_showTime = 0.6f;

    private Graphic[] m_marks;
    private float[] m_endTimes;

    void Awake()
    {
        int count = transform.childCount;
        if (count == 0)
        {
            // With no children the object itself is the only mark, so Show toggles its enabled
            // flag instead of a child's active state.
            m_marks = new Graphic[] { GetComponent<Graphic>() };
        }
        else
        {
            m_marks = new Graphic[count];
            for (int i = 0; i < count; i++)
                m_marks[i] = transform.GetChild(i).GetComponent<Graphic>();
        }
        m_endTimes = new float[m_marks.Length];
        for (int i = 0; i < m_marks.Length; i++)
            Show(i, false);
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.SHOW_ZOMBIE_ATTACK, ShowAttack);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.SHOW_ZOMBIE_ATTACK, ShowAttack);
    }

    void ShowAttack(EnemyModel enemy, int hand)
    {
        if (PlayerDataManager.GetInstance().m_IsGameOver)
            return;
        for (int i = 0; i < m_marks.Length; i++)
        {
            // The hand index wraps over the marks: with 3 marks, hand 4 gives (4 - 1) % 3 = 0, the
            // first mark.
            if (hand <= 0 || i == (hand - 1) % m_marks.Length)
            {
                m_endTimes[i] = Time.time + m_showTime;
                Show(i, true);
                SetAlpha(i, 1f);
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < m_marks.Length; i++)
        {
            // An end time of 0 marks an idle mark, so it is skipped.
            if (m_endTimes[i] <= 0)
                continue;
            float left = m_endTimes[i] - Time.time;
            if (left <= 0)
            {
                m_endTimes[i] = 0;
                Show(i, false);
            }
            else
            {
                // Alpha is the fraction of time left: with m_showTime 0.6 and 0.3 seconds left,
                // alpha is 0.5.
                SetAlpha(i, left / m_showTime);
            }
        }
    }

    void Show(int index, bool show)
    {
        if (transform.childCount > 0)
            transform.GetChild(index).gameObject.SetActive(show);
        else if (m_marks[index] != null)
            m_marks[index].enabled = show;
    }

    void SetAlpha(int index, float alpha)
    {
        if (m_marks[index] == null)
            return;
        Color color = m_marks[index].color;
        color.a = alpha;
        m_marks[index].color = color;
    }
}
