/*
 * Shows one level as a place to obtain something: its name, a Difficult or Normal tag, and a go
 * button. goLevel enters the level only if it is not locked. The row destroys itself when
 * disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSingleGet : MonoBehaviour
{
    private int m_levelId;
    private Button m_imgGoGet;
    private Text m_txtlevelType ;
    private Text m_txtlevel;
    private Text m_typeText;
    private bool m_bCanGo;
    void Start()
    {
        
    }

    /// <summary>
    /// Child references are looked up here rather than in Start, so this must be called before the
    /// row is shown or clicked.
    /// </summary>
    public void setlevelId(int id)
    {
        m_levelId = id;
        m_imgGoGet = transform.Find("ButtonGet").GetComponent<Button>();
        m_txtlevelType = transform.Find("TextGetLevelType").GetComponent<Text>();
        m_txtlevel = transform.Find("TextGetLevel").GetComponent<Text>();
        m_typeText = transform.Find("TypeText").GetComponent<Text>();
        updateShow();
    }

    private void updateShow()
    {
        //chapters type
        m_txtlevelType.text = "";

        //chapters name
        m_txtlevel.text = level.Instance().getById(m_levelId.ToString(), "name");

        //the button to go to level
        m_imgGoGet.image.sprite = IconManager.Instance.GetSpriteByImgName("text_item7");
        m_imgGoGet.image.SetNativeSize();

        // Level ids above 40 are tagged Difficult; all others are tagged Normal.
        if (m_levelId > 40)
        {
            m_typeText.text = "<color=#ff0000>[Difficult]</color>";
        }
        else
        {
            m_typeText.text = "<color=#00ff00>[Normal]</color>";
        }

        // Any status other than LEVEL_LOCK enables the row. Locked rows keep the text_item7
        // sprite, and m_bCanGo stays false.
        if (SaveManager.Instance.loadLevelStatusForLevel(m_levelId) != (int)GameDefine.EN_LevelStatus.LEVEL_LOCK)
        {
            m_imgGoGet.image.sprite = IconManager.Instance.GetSpriteByImgName("text_item5");
            m_bCanGo = true;
        }
    }

    public void goLevel()
    {
        if (m_bCanGo)
        {
            MainFunc.gotoLevel(m_levelId);
        }
    }

    void OnDisable()
    {
        // Disabling the row or any parent destroys it, so the list has to be rebuilt each time it
        // opens.
        Destroy(this.gameObject);
    }
}
