/*
 * Runs the title screen. Awake sets scene and frame-rate settings, toggles the title effect by SDK
 * type and spawns a persistent audio manager. Start plays the intro movie, caches the Android
 * activity once, and initialises game data on the first title visit. The static flags m_isInit and
 * m_isSdk outlive scene reloads, so that setup runs once per process. FixedUpdate pulses the start
 * prompt's alpha, and StartGame hands off to the menu through the loading scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TitleMain : MonoBehaviour
{
	/// <summary>
	/// Static, so returning to the title scene later skips initGameData.
	/// </summary>
	public static bool m_isInit = true;
	public static bool m_isSdk = true;

	/// <summary>
	/// Current Android activity, set in Start on Android only. GoHelp calls a Java method on it.
	/// </summary>
	public static AndroidJavaObject jaro = null;

	private Image m_StartGameImg;
	private bool m_isShow;

	private float updateTime = 0f;
	private GameObject m_titleEffect;
	private Text m_gameVersion;

	[SerializeField]
	private GameObject m_effect;
	
	private void OnEnable()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android, the first enable only sets isMusic instead of playing the music; later
			// enables play it.
			if (BuyCallBackManager.isMusic)
			{
				AudioMusicManager.PlayEffectByID("BG_out_music");
			}
			else
			{
				BuyCallBackManager.isMusic = true;
			}
		}
		else
		{
			AudioMusicManager.PlayEffectByID("BG_out_music");
		}
	}

	public void StartGame()
	{
        
		print("点击开始");
		GlobalData.m_nextScene = "MenuScene";
		Application.LoadLevel("loading");
		SaveManager.Instance.checkTodayDayOfYear();
	}

	public void GoSetting()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void BackTitle()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void BackSetting()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void GoHelp()
	{
		jaro.Call("EgameTest", new object[] { });
	}

	private void FixedUpdate()
	{
		// An alpha of exactly 1 starts a fade out, and exactly 0 starts a fade in. Each fade spans
		// 2 seconds of deltaTime, so 0.5 s into a fade out the alpha is Lerp(1, 0, 0.25) = 0.75.
		if (this.m_StartGameImg.color.a == 1)
		{
			this.m_isShow = false;
			this.updateTime = 0;
		}
		else if (this.m_StartGameImg.color.a == 0)
		{
			this.m_isShow = true;
			this.updateTime = 0;
		}
		if (!this.m_isShow)
		{
			this.updateTime += Time.deltaTime;
			this.m_StartGameImg.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0.0f, this.updateTime / 2.0f));
		}
		else
		{
			this.updateTime += Time.deltaTime;
			this.m_StartGameImg.color = new Color(1f, 1f, 1f, Mathf.Lerp(0.0f, 1f, this.updateTime / 2.0f));
		}
	}

	private void GoTitle()
	{
	}

	private void Awake()
	{
		GlobalData.m_curScene = "TitleScene";
		Application.targetFrameRate = 60;
		LogSystem.Logger.EnableLog = Debug.isDebugBuild;
		this.m_StartGameImg = transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<Image>();
		m_titleEffect = GameObject.Find("uief_zhujiemiantexiao");
		this.m_gameVersion = transform.Find("TitleCanvas/MainPanel/versionsText").GetComponent<Text>();
		//电信SDK没有优化界面不需要主界面特效
		if (SdkManager.GetInstance().m_type == SdkManager.EN_SdkType.e_egame)
		{
			m_titleEffect.SetActive(false);
		}
		else
		{
			m_titleEffect.SetActive(true);
		}

		//实例化音频管理器
		UnityEngine.Object audioMgrObj = Instantiate(Resources.Load("actor/common/AudioMgr")) as GameObject;
		audioMgrObj.name = FunctionSwitch.AUDIOMGR;
		DontDestroyOnLoad(audioMgrObj);
	}

	private void Start()
	{
		// Once seeCg is saved as 1, later launches play the movie with CancelOnInput.
		if (PlayerPrefs.GetInt("seeCg") == 1)
		{
			Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		else
		{
			//第一次播放视频不可以点击跳过
			PlayerPrefs.SetInt("seeCg", 1);
			Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		}
		if (m_isSdk)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				//通过currentActivity获取当前Android运行的Activity
				jaro = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
			m_isSdk = false;
		}
		if (SdkManager.GetInstance().m_type == SdkManager.EN_SdkType.e_egame)
		{
			//电信
			TimerUtil.In(2, GoTitle);
		}

		if (m_isInit)
		{
			initGameData();
			m_isInit = false;
		}
	}

	public void initGameData()
	{
		//启动Bugly统计
		BugReportManager.instance.BuglyInit();

		//初始化武器数据
		WeaponDataManager.instance.weaponDataInitLocal();
		//初始化道具数据
		ItemManager.instance.initItems();

		// LoadFirstGame returning 0 marks a new player: defaults are created and 1 is saved.
		// Otherwise the stored player data is loaded. Both paths then run Init and save.
		if (SaveManager.Instance.LoadFirstGame() == 0)
		{
			GlobalData.m_isNewPlayer = true;
			PlayerDataManager.GetInstance().initDefaultData();
			SaveManager.Instance.SaveFirstGame(1);
		}
		else
		{
			GlobalData.m_isNewPlayer = false;
			PlayerDataManager.GetInstance().LoadPlayerData();
		}
		PlayerDataManager.GetInstance().Init();
		PlayerDataManager.GetInstance().SavePlayerData();
		RankManager.Instance.Init();

		//读取存档（将存档数据替换数据中心数据）
		SaveManager.Instance.LoadOnlineData();
		//初始化体力
		EnergyMgr.Instance.Init();

		//初始化配置推送
		string cfg = Sample.Instance().get(0, "Sample");
		// Before parsing, doubled quotes become single, all spaces are removed and the first and
		// last characters are cut. For example, "{""a"":1}" with its outer quotes becomes {"a":1}.
		cfg = cfg.Replace("\"\"", "\"");
		cfg = cfg.Replace(" ", "");
		cfg = cfg.Substring(1, cfg.Length - 2);
		SimpleJSON.JSONNode infoPush = SimpleJSON.JSONNode.Parse(cfg);
		PushManager.Instance.GetConfig(infoPush);

		if (Application.platform == RuntimePlatform.Android)
		{
			// Both audio events carry the inverse of isMusic: false when it is set, true
			// otherwise.
			if (BuyCallBackManager.isMusic)
			{
				vp_GlobalEvent<bool>.Send(EventName.MUSIC, false);
				vp_GlobalEvent<bool>.Send(EventName.EFFECT, false);
			}
			else
			{
				vp_GlobalEvent<bool>.Send(EventName.MUSIC, true);
				vp_GlobalEvent<bool>.Send(EventName.EFFECT, true);
			}
		}

		m_gameVersion.text = FunctionSwitch.GAME_CONFIG.get(0, "gameversion");
	}
}
