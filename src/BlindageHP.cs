/*
 * Holds the shared maximum HP for the BlindageDamage pieces below it. On each NEWLEVEL global
 * event, it reloads that maximum from the current level's data, picking the column by the parent's
 * name, and then reactivates and refills every piece.
 */
using UnityEngine;

public class BlindageHP : MonoBehaviour {
    [SerializeField]
    private float m_maxHp;

    public float MaxHp
    {
        get { return m_maxHp; }
        set { m_maxHp = value; }
    }
    void Awake()
    {
        vp_GlobalEvent.Register(EventName.NEWLEVEL, ResetBlidage);
    }
    private void ResetBlidage()
    {
        string name =transform.parent.name;
        CSVReader levelData = EnemyBornManager.Instance.GetLevelData();
        string levelId = EnemyBornManager.Instance.GetLevelId();
        // A parent named anything other than "barrier" or "blindage" keeps the previous m_maxHp.
        if (name.Equals("barrier"))
        {
            m_maxHp = levelData.getFloatById(levelId, "player_blindageHP");
        }
        else if (name.Equals("blindage"))
        {
            m_maxHp = levelData.getFloatById(levelId, "enemy_blindageHP");
        }

        // Passing true includes inactive children, so pieces deactivated when broken are found and
        // brought back.
        BlindageDamage[] blindageDamages = transform.GetComponentsInChildren<BlindageDamage>(true);
        for (int i = 0; i < blindageDamages.Length; i++)
        {
            blindageDamages[i].gameObject.SetActive(true);
            blindageDamages[i].CurrentHp = m_maxHp;
            blindageDamages[i].MaxHp = m_maxHp;
        }
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, ResetBlidage);
    }
}
