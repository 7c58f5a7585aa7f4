/*
 * One cell of the accumulated-reward strip. It learns its reward number from its own name, labels
 * itself with the required day count, and shows one of three states (day not reached, claimable,
 * claimed), each in a normal or a pressed sprite. The parent AttendanceAdd supplies the day count
 * and claim flags, and this cell tells it when it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AttendanceAddAward : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// These are the normal sprites for the three states: day not reached, reached but unclaimed,
    /// and claimed. The next three fields hold their pressed variants.
    /// </summary>
    public Sprite m_noGetAward;

    public Sprite m_unGetAward;

    public Sprite m_getAward;

    public Sprite m_noGetAwardPress;

    public Sprite m_unGetAwardPress;

    public Sprite m_getAwardPress;

    /// <summary>
    /// Unselected cells are drawn at 0.9 scale and the selected one at 1.1.
    /// </summary>
    private Vector3 m_normalScale = new Vector3(0.9f, 0.9f, 0.9f);

    private Vector3 m_pressScale = new Vector3(1.1f, 1.1f, 1.1f);

    private AttendanceAdd m_awardAddScript;

    private int m_awardID;

    private int m_awardDay;

    void Start()
    {
        m_awardAddScript = transform.parent.GetComponent<AttendanceAdd>();
        // The text after the last underscore is the reward number, so addAward_12 gives 12.
        // int.Parse throws if the name has no numeric suffix.
        string _letter = transform.name.Substring(transform.name.LastIndexOf("_") + 1);
        m_awardID = int.Parse(_letter);
        m_awardDay = sign_in_total.Instance().getIntById(m_awardID.ToString(),"day");
        // Produces labels such as 1Day or 7Days, with no space.
        transform.Find("awardDayText").GetComponent<Text>().text = m_awardDay + (m_awardDay > 1 ? "Days" : "Day");
        refreshAwardStatus();
    }

    public void SetSpriteScale(Sprite _orgSprite, Sprite _tarSprite, float _scale)
    {
        _tarSprite = Sprite.Create(_orgSprite.texture, new Rect(_orgSprite.rect.x, _orgSprite.rect.y, _orgSprite.rect.width * _scale, _orgSprite.rect.height * _scale), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// 刷新格子状态
    /// </summary>
    public void refreshAwardStatus()
    {
        Image _awardImage = GetComponent<Image>();
        bool _isPress;
        // Pressed is inferred from the current sprite. Any sprite other than the three normal ones
        // counts as pressed, including a sprite set in the prefab.
        if (_awardImage.sprite == m_noGetAward || _awardImage.sprite == m_getAward || _awardImage.sprite == m_unGetAward)
        {
            _isPress = false;
        }
        else
        {
            _isPress = true;
        }

        // The day requirement is checked before the claim flag, so a cell whose day is not reached
        // shows the not-reached sprite even if it is flagged.
        if (m_awardDay > m_awardAddScript.GetAttendanceAddDay())
        {
            if (_isPress)
            {
                _awardImage.sprite = m_noGetAwardPress;
            }
            else
            {
                _awardImage.sprite = m_noGetAward;
            }
        }
        else if (m_awardAddScript.GetAwardStatus(m_awardID))
        {
            if (_isPress)
            {
                _awardImage.sprite = m_getAwardPress;
            }
            else
            {
                _awardImage.sprite = m_getAward;
            }
        }
        else
        {
            if (_isPress)
            {
                _awardImage.sprite = m_unGetAwardPress;
            }
            else
            {
                _awardImage.sprite = m_unGetAward;
            }
        }

        // Pressed cells are enlarged, as setAwardPress does; the others keep the normal scale.
        if (_isPress)
        {
            _awardImage.transform.localScale = m_pressScale;
        }
        else
        {
            _awardImage.transform.localScale = m_normalScale;
        }
    }

    /// <summary>
    /// Marks the cell as claimed while keeping its current scale.
    /// </summary>
    public void setAwardFinish()
    {
        GetComponent<Image>().sprite = m_getAward;
    }

    public void setAwardGet()
    {
        GetComponent<Image>().sprite = m_unGetAward;
    }

    public void setAwardPress()
    {
        GetComponent<Image>().transform.localScale = m_pressScale;
    }

    public void setAwardNormal()
    {
        GetComponent<Image>().transform.localScale = m_normalScale;
    }

    /// <summary>
    /// 点击格子
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Selects this reward in the parent view, which rebuilds the detail panel and rescales
        // every cell.
        m_awardAddScript.RefreshAwardInfo(m_awardID);
    }
}
