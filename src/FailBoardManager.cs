/*
 * Runs the fail screen. Start stops the music and plays the fail sound. Each of its three buttons
 * sets a GlobalData flag for the menu page to open, then returns to the menu through the "loading"
 * scene. OnEnable disables all three buttons in normal mode up to level 4.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class FailBoardManager : MonoBehaviour
{
	private Button m_gotoEquipButton;
	private Button m_gotoWeaponButton;
	private Button m_gotoShopButton;
	private Transform m_trans;
 
	void Awake()
	{
		m_trans = this.transform;
		m_gotoEquipButton = m_trans.Find("gotoEquipButton").GetComponent<Button>();
		m_gotoWeaponButton = m_trans.Find("gotoWeaponButton").GetComponent<Button>();
		m_gotoShopButton = m_trans.Find("gotoShopButton").GetComponent<Button>();
		m_gotoEquipButton.onClick.AddListener(GotoEquip);
		m_gotoWeaponButton.onClick.AddListener(GotoWeapon);
		m_gotoShopButton.onClick.AddListener(GotoShop);
	}
 
	void OnEnable()
	{
		if (GlobalData.CurModeType == EN_MODETYPE.E_NORMAL &&GlobalData.levelNum<=4)
		{
			m_gotoEquipButton.interactable = false;
			m_gotoWeaponButton.interactable = false;
			m_gotoShopButton.interactable = false;
		}
		else
		{
			m_gotoEquipButton.interactable = true;
			m_gotoWeaponButton.interactable = true;
			m_gotoShopButton.interactable = true;
		}
	}
 
	void GotoShop()
	{
		GlobalData.m_exitToShop = true;
		// Turning the button off at once stops further clicks from starting another return.
		m_gotoShopButton.interactable = false;
		ReturnMainScene();
	}
 
	void GotoWeapon()
	{
		GlobalData.m_exitToWeapon = true;
		m_gotoWeaponButton.interactable = false;
		ReturnMainScene();
	}
 
	void GotoEquip()
	{
		GlobalData.m_exitToEquip = true;
		m_gotoEquipButton.interactable = false;
		ReturnMainScene();
	}
	/// <summary>
	/// Resets game statistics, then stores MenuScene as the next scene before the "loading" scene
	/// is loaded.
	/// </summary>
	void ReturnMainScene()
	{
		GameStatistics.ResetData();
		GlobalData.m_nextScene = "MenuScene";
		Application.LoadLevel("loading");
		//暂停时在退出必须 重新继续游戏，否则timeScale会有问题
		PauseGameManager.Instance().ResumeGame();
		AudioMusicManager.PlayEffectByID("UI_button");
	}
 
	void Start()
	{
		vp_GlobalEvent<bool>.Send( EventName.MUSICSTOP,true );
		AudioMusicManager.PlayEffectByID( "BG_fail" ,GetComponent<AudioSource>(),0,false);
	}
 
	/// <summary>
	/// Removes the listeners that Awake added.
	/// </summary>
	void OnDestroy()
	{
		m_gotoEquipButton.onClick.RemoveAllListeners();
		m_gotoWeaponButton.onClick.RemoveAllListeners();
		m_gotoShopButton.onClick.RemoveAllListeners();
	}
}
