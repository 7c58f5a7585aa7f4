/*
 * A click on this object makes the menu the next scene, opens the loading scene, checks the day of
 * year and stores 1 under the toggle key.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EnterGame : MonoBehaviour, IPointerClickHandler
{
    public string haha;
    // Use this for initialization
    private void Start()
    {

    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalData.m_nextScene = "MenuScene";
        Application.LoadLevel("loading");
        SaveManager.Instance.checkTodayDayOfYear();
        PlayerPrefs.SetInt("toggle", 1);
    }

    #endregion
}
