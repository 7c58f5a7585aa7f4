/*
 * Drives the revive prompt shown after a lost battle. A saved flag picks the first-time cheap
 * offer or the regular one, and a nine-second real-time countdown runs. On timeout or decline, the
 * battle ends and the menu loads through the loading scene. A purchase pauses the countdown
 * through m_isBuyIng until the BUYSTATE event re-enables both buttons. A successful revive is seen
 * in Update through PopUiManager's m_isReborn flag, which closes the panel and sends RESURGENCE.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReBornManager : MonoBehaviour
{
	/// <summary>
	/// Seconds left. Start and each tick write it into the clock text, so 9 shows as "0 0 : 0 9
	/// Auto Off".
	/// </summary>
	private int m_duringTime = 9;
	private Text m_rebornTime;
	/// <summary>
	/// Real time of the last tick. realtimeSinceStartup is used so the countdown does not depend on
	/// Time.timeScale.
	/// </summary>
	private float m_exeTime;
	private Button m_button;
	private Button m_firstButton;
	private Text m_desText;
	public bool m_isBuyIng;
	private bool m_first;

	private void Awake()
	{
		//注册广播
		vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
		this.m_rebornTime = base.transform.Find("PanelBg/ImageBg/rebornClock/clockTime").GetComponent<Text>();
		this.m_button = base.transform.Find("PanelBg/ImageBg/ButtonReborn").GetComponent<Button>();
		this.m_firstButton = base.transform.Find("PanelBg/ImageBg/ButtonFirstReborn").GetComponent<Button>();
		// True until GameFirstReBorn is stored as non-zero. It is read only here, so OnEnable
		// picks the button from the value seen at Awake.
		this.m_first = PlayerPrefs.GetInt("GameFirstReBorn", 0) == 0;
		this.m_desText = base.transform.Find("PanelBg/ImageBg/curebag/TextIntro").GetComponent<Text>();

	}

	private void OnEnable()
	{
		// Both buttons are hidden first so that only the one matching m_first ends up visible.
		this.m_button.gameObject.SetActive(false);
		this.m_firstButton.gameObject.SetActive(false);
		if (this.m_first)
		{
			this.m_desText.text = "$0.1 resurrection once, two additional medical kits will be given";
			this.m_firstButton.gameObject.SetActive(true);
		}
		else
		{
			this.m_desText.text = "$2 for one resurrection, two additional medical kits will be given";
			this.m_button.gameObject.SetActive(true);
		}
	}

	private void OnDestroy()
	{
		//注销
		vp_GlobalEvent.Unregister(EventName.BUYSTATE, SetBuyState);
	}

	private void Start()
	{
		this.m_rebornTime.text = "0 0 : 0 " + this.m_duringTime + " Auto Off";
		this.m_exeTime = Time.realtimeSinceStartup;
		BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
	}

	private void Update()
	{
		if (PopUiManager.GetInstance().m_isReborn)
		{
			this.RemoveSelf();
			PopUiManager.GetInstance().m_isReborn = false;
			vp_GlobalEvent.Send(EventName.RESURGENCE);
		}
		else
		{
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			// Ticks at most once per real second. There is no tick while a purchase is pending or
			// once the count reaches zero.
			if (realtimeSinceStartup - 1f >= this.m_exeTime && this.m_duringTime > 0 && !this.m_isBuyIng)
			{
				this.m_exeTime = realtimeSinceStartup;
				this.m_duringTime--;
				this.m_rebornTime.text = "0 0 : 0 " + this.m_duringTime + " Auto Off";
				// At zero, the battle ends the same way as the decline button: statistics reset,
				// the menu is the next scene and the loading scene opens.
				if (this.m_duringTime <= 0)
				{
					this.RemoveSelf();
					this.AfterReborn();
					GameStatistics.ResetData();
					GlobalData.m_nextScene = "MenuScene";
					GlobalData.m_isExitFormBattle = true;
					Application.LoadLevel("loading");
					PauseGameManager.Instance().ResumeGame();
					AudioMusicManager.ClearPool();

					//开始统计
					PlayerDataManager.GetInstance().BattleOver();
				}
			}
		}
	}

	public void AfterReborn()
	{
		// Endless mode shows its board and settles the level here, instead of counting a failure
		// and pushing the fail notice.
		if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
		{
			vp_GlobalEvent.Send(EventName.ENDLESS_BOARD);
			// The menu loads at once, before the board's own timer pays, so it pays here as the pause exit does.
			SucessBoardManager2.LevelEnd();
			return;
		}
		GlobalData.m_totalBattleFaile++;
		PushManager.Instance.PushPoint("failPush", GlobalData.levelNum.ToString(), true);
		vp_GlobalEvent.Send(EventName.POPFAILBOARD);
	}

	/// <summary>
	/// isBuy is a button code: 0 declines, 18 buys the regular revive and 33 the cheap first
	/// revive. Any other value only plays the click sound.
	/// </summary>
	public void ClickButton(int isBuy)
	{
		switch (isBuy)
		{
			case 0:
				{
					//开始统计
					PlayerDataManager.GetInstance().BattleOver();

					this.RemoveSelf();
					this.AfterReborn();
					PlayerDataManager.GetInstance().m_IsGameOver = true;

					GameStatistics.ResetData();
					GlobalData.m_nextScene = "MenuScene";
					GlobalData.m_isExitFormBattle = true;
					Application.LoadLevel("loading");
					PauseGameManager.Instance().ResumeGame();
					AudioMusicManager.ClearPool();

					//开始统计
					PlayerDataManager.GetInstance().BattleOver();
				}
				break;
			case 18:
				// The countdown is held only when an SDK is active. SetBuyState clears the hold
				// when BUYSTATE arrives.
				if (FunctionSwitch.SDK != 0) { this.m_isBuyIng = true; }
				PlayerDataManager.GetInstance().m_IsGameOver = false;
				BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_ReBornPre);

				// Disabling the button blocks a second purchase while this one is pending.
				// SetBuyState enables it again.
				this.m_button.enabled = false;
				BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
				break;
			case 33:
				if (FunctionSwitch.SDK != 0) { this.m_isBuyIng = true; }
				PlayerDataManager.GetInstance().m_IsGameOver = false;
				BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_CheapReborn);

				this.m_firstButton.enabled = false;
				BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
				break;
		}
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void RemoveSelf()
	{
		// Removes the parent object, the pop-up that holds this panel.
		PopUiManager.GetInstance().RemovePopUI(base.transform.parent.gameObject);
	}

	public void SetBuyState()
	{
		this.m_isBuyIng = false;
		this.m_button.enabled = true;
		this.m_firstButton.enabled = true;
	}
}
