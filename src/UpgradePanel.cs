using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the equipment and weapon-part upgrade screens share: the chosen piece's info and price
/// texts, its material rows, and the four upgrades (gold + materials, diamonds, the paid one-key
/// max, a level for a watched video).
/// </summary>
public abstract class UpgradePanel : MonoBehaviour
{
    protected Text m_nameText;
    protected Text m_levelText;
    protected Text m_curText;
    protected Text m_nextText;
    protected Text m_goldText;
    protected Text m_diamondText;
    protected Text m_successText;
    protected Text m_resultText;
    protected EquipMaterItem m_materItem;
    protected List<EquipMaterItem> m_materItems = new List<EquipMaterItem>();
    protected Button m_upgradeButton;
    protected Button m_quickButton;
    protected Button m_maxButton;
    protected Button m_videoButton;
    protected GameObject m_maxLevelGo;

    protected abstract void OnUpgrade();

    protected abstract void OnQuickUpgrade();

    protected abstract void OnBuyMaxLevel();

    protected abstract void OnWatchVideo();

    protected abstract void RefreshUI();

    protected void FindPanel()
    {
        Transform trans = transform;
        m_nameText = trans.Find("info/nameText").GetComponent<Text>();
        m_levelText = trans.Find("info/levelText").GetComponent<Text>();
        m_curText = trans.Find("info/curText").GetComponent<Text>();
        m_nextText = trans.Find("info/nextText").GetComponent<Text>();
        m_goldText = trans.Find("cost/goldText").GetComponent<Text>();
        m_diamondText = trans.Find("cost/diamondText").GetComponent<Text>();
        m_successText = trans.Find("cost/successText").GetComponent<Text>();
        m_materItem = trans.Find("cost/materGrid/materItem").GetComponent<EquipMaterItem>();
        m_materItem.gameObject.SetActive(false);
        m_upgradeButton = trans.Find("upgradeButton").GetComponent<Button>();
        m_quickButton = trans.Find("quickButton").GetComponent<Button>();
        m_maxButton = trans.Find("maxButton").GetComponent<Button>();
        m_videoButton = trans.Find("videoButton").GetComponent<Button>();
        m_maxLevelGo = trans.Find("maxLevel").gameObject;
        m_resultText = trans.Find("resultText").GetComponent<Text>();
    }

    protected void AddButtonListeners()
    {
        m_upgradeButton.onClick.AddListener(OnUpgrade);
        m_quickButton.onClick.AddListener(OnQuickUpgrade);
        m_maxButton.onClick.AddListener(OnBuyMaxLevel);
        m_videoButton.onClick.AddListener(OnWatchVideo);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshUI);
        m_resultText.text = "";
    }

    protected void RemoveButtonListeners()
    {
        m_upgradeButton.onClick.RemoveAllListeners();
        m_quickButton.onClick.RemoveAllListeners();
        m_maxButton.onClick.RemoveAllListeners();
        m_videoButton.onClick.RemoveAllListeners();
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshUI);
    }

    /// <summary>
    /// The buttons for a piece that can still go up (quick: the diamond upgrade is offered), and the
    /// max-level mark.
    /// </summary>
    protected void ShowButtons(bool open, bool quick, bool isMax)
    {
        m_upgradeButton.gameObject.SetActive(open);
        m_quickButton.gameObject.SetActive(open && quick);
        m_maxButton.gameObject.SetActive(open);
        m_videoButton.gameObject.SetActive(open);
        m_maxLevelGo.SetActive(isMax);
        for (int i = 0; i < m_materItems.Count; i++)
            m_materItems[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// The chosen piece's name, level, bonus now and next, and the price of its next level.
    /// </summary>
    protected void ShowInfo(string name, int level, bool isMax, string cur, string next, int gold, int diamond, float success)
    {
        m_nameText.text = name;
        m_levelText.text = isMax ? "Lv.Max" : "Lv." + level;
        m_curText.text = cur;
        m_nextText.text = isMax ? "" : next;
        m_goldText.text = isMax ? "" : gold.ToString();
        m_diamondText.text = isMax ? "" : diamond.ToString();
        m_successText.text = isMax ? "" : string.Format("{0}%", Mathf.RoundToInt(Mathf.Clamp01(success) * 100));
    }

    /// <summary>
    /// Material row i, copied from the template row when there are fewer.
    /// </summary>
    protected EquipMaterItem MaterRow(int i)
    {
        if (i >= m_materItems.Count)
        {
            GameObject go = Instantiate(m_materItem.gameObject);
            go.transform.SetParent(m_materItem.transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            m_materItems.Add(go.GetComponent<EquipMaterItem>());
        }
        // Init switches the row on and binds its button once; ShowButtons switched it off.
        return m_materItems[i];
    }

    protected void ShowResult(bool success)
    {
        if (success)
            AudioMusicManager.PlayEffectByID(GameDefine.MUSIC_EQUIPLEVELUP);
        m_resultText.text = success ? "强化成功" : "强化失败";
        RefreshUI();
        if (success)
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
}
