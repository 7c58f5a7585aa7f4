/*
 * Builds and drives the battle HUD. Awake registers the instance, caches the bullet buttons,
 * joystick and camera controller, and instantiates alert prefabs under its own transform, plus
 * score and wave prefabs in infinite mode. It then hides the event mask. In infinite mode it also
 * listens for score and new-level events to show floating score popups and a timed level banner,
 * and it unregisters them on destroy. Bullet and weapon calls pass data between the common and
 * special bullet buttons and the ChangeWeapon display.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleUIManager : MonoBehaviour
{
    /// <summary>
    /// Priority of whoever shows the event mask, where a lower value ranks higher. Counting from
    /// E_Camera = 0, E_Pause is 8 and E_commom is 12, and E_Top at -100 outranks all.
    /// </summary>
    public enum HideMaskType
    {
        E_Top = -100,
        E_Camera = 0,
        E_CameraRoot,
        E_PlayerRoot,
        E_Player,
        E_GameMode,
        E_EnemyMan,
        E_BulletEffect,
        E_Reborn,
        E_Pause,
        E_HP,
        E_BulletBtn,
        E_Arrive,
        E_commom,
    }
    /// <summary>
    /// Priority of the current mask holder, which is E_commom while the mask is hidden.
    /// </summary>
    HideMaskType m_hideMaskType = HideMaskType.E_commom;

    static BattleUIManager m_instance;
    public static BattleUIManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    private Transform m_joyRoot;
    public Transform JoyRoot
    {
        get
        {
            return m_joyRoot;
        }
    }
    private SpecialBulletButtonPress m_SpecialBuletButton;
    private AddBulletButtonPress m_AddBulletButton;
    private ChangeWeapon m_changeWeapon;
    private AddBulletButtonPress m_addBulletScript;
    private GameObject m_EventMask;
    private int BulletState;//子弹的状态
    private Text m_scoreT;
    private Text m_nextLevelT;
    private Image m_nextLevelBg;
    private Text m_waveDesT;

    private GameObject m_sceneui;
    private Joystick m_Joystick;
    private FPSCameraController m_camCtl;

    private BossUIMgr m_uiBossMgr;
    /// <summary>
    /// Created lazily from the "BossUI" child that AddAlertUI instantiates and renames, and a
    /// BossUIMgr is added if the prefab lacks one.
    /// </summary>
    public BossUIMgr BossUIMgr
    {
        get
        {
            if (m_uiBossMgr == null)
            {
                var tran = transform.Find("BossUI");
                m_uiBossMgr = tran.GetComponent<BossUIMgr>();
                if (m_uiBossMgr == null)
                {
                    m_uiBossMgr = tran.gameObject.AddComponent<BossUIMgr>();
                }
            }
            return m_uiBossMgr;
        }
    }

    void Awake()
    {
        m_instance = this;
        // Must be set before ModifyUI, because InitUI parents every instantiated prefab to it.
        m_joyRoot = transform;
        m_SpecialBuletButton = this.GetComponentInChildren<SpecialBulletButtonPress>();
        m_AddBulletButton = this.GetComponentInChildren<AddBulletButtonPress>();
        m_changeWeapon = this.GetComponentInChildren<ChangeWeapon>();
        m_sceneui = GameObject.Find("joyStickControl");
        if(m_sceneui!=null)
        {
            m_Joystick = m_sceneui.GetComponent<Joystick>();
            if(m_Joystick == null)
            {
                LogSystem.Logger.LogError("Get Joystick fail");
            }
        }

        if(m_camCtl == null)
        {
            m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>();
        }
        ModifyUI();
        if(GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, float>.Register(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Register(EventName.NEWLEVEL, ShowNewLevel);
        } 
         
       
        // Hiding with E_commom succeeds here because the starting priority is also E_commom.
        m_EventMask = GameObject.Find("eventPanel").transform.Find("eventImage").gameObject;
        HideEventMask(true, HideMaskType.E_commom);
    }

    void OnDestroy()
    {
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, float>.Unregister(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Unregister(EventName.NEWLEVEL, ShowNewLevel);
        }
    }

    void ModifyUI()
    {
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            AddInfiniteUI();
        }
        AddAlertUI();

        ModifyDropUI();

    }

    void AddAlertUI()
    {
        InitUI("battleui/hitHead").anchoredPosition3D = new Vector3(0, -200, 0);
        InitUI("battleui/hitDead").anchoredPosition3D = new Vector3(0, -200, 0);
        InitUI("battleui/waring").anchoredPosition3D = new Vector3(0, 208, 0);
        var BossUI = InitUI("battleui/BossUI");
        // The name lets the BossUIMgr property find it with transform.Find, and the panel starts
        // hidden.
        BossUI.transform.name= "BossUI";
        BossUI.anchoredPosition3D = new Vector3(0, 0, 0);
        BossUI.transform.gameObject.SetActive(false);
        var ZombieAttack = InitUI("battleui/ZombieAttack");
        ZombieAttack.transform.name = "ZombieAttack";
        ZombieAttack.anchoredPosition3D = new Vector3(0, 0, 0);
        ZombieAttack.gameObject.AddComponent<ZombiAttackEffect>();
    }

    void AddInfiniteUI()
    {
        var desU = InitUI("battleui/endlessui/ScoreDes");
        desU.anchoredPosition3D = new Vector3(317, -88, 0);
        var scoretext = desU.transform.Find("Score").GetComponent<Text>();
        m_scoreT = scoretext;
        var initCount = GetInitCount();
        vp_GlobalEvent<int>.Send(EventName.SETSCORE, initCount);
        m_scoreT.text = initCount.ToString();
        var desT = InitUI("battleui/endlessui/nextLevelBegin");
        desT.anchoredPosition3D = new Vector3(0, 100, 0);
        desT.gameObject.SetActive(false);
        m_nextLevelT = desT.Find("nextLevelT").GetComponent<Text>();
        m_nextLevelBg = desT.Find("nextLevelBg").GetComponent<Image>();
        var waveT = InitUI("battleui/endlessui/waveDes");
        waveT.anchoredPosition3D = new Vector3(0, -76, 0);
        m_waveDesT = waveT.Find("waveT").GetComponent<Text>();
        m_waveDesT.text = "1";
    }

    /// <summary>
    /// Rounds the reached level count down to a multiple of ten, caps it at the endless_level of
    /// the table's last row, and returns that id's level_point, floored at zero. Example: 37
    /// becomes 30, and with a last endless_level of 20 it becomes 20, so level_point for id "20" is
    /// returned. Integer division truncates toward zero, so -15 gives -10, which the first Max
    /// lifts to 0.
    /// </summary>
    private int GetInitCount()
    {
        int count = GlobalData.InfiniteLevelCount;
        int wcount = Mathf.Max(0, (count / 10) * 10);
        wcount = Mathf.Min(wcount, endless_point.Instance().getInt(endless_point.Instance().num()-1, "endless_level"));
        return Mathf.Max(0,endless_point.Instance().getIntById(wcount.ToString(), "level_point"));
    }

    /// <summary>
    /// Only a caller whose priority is equal to or higher than the current holder's can change the
    /// mask. Showing records the caller's priority and hiding resets it to E_commom. Example: after
    /// a show with E_Pause (8), a hide with the default E_commom (12) is ignored, but a hide with
    /// E_Pause or E_Top goes through.
    /// </summary>
    public void HideEventMask(bool _hide,HideMaskType _hideMaskType = HideMaskType.E_commom)
    {
        if(_hideMaskType <= m_hideMaskType)
        {
            m_EventMask.SetActive(!_hide);
            if(_hide)
            {
                m_hideMaskType = HideMaskType.E_commom;
            }else
            {
                m_hideMaskType = _hideMaskType;
            }
        }

    }

    /// <summary>
    /// Loads a Resources prefab, parents it under m_joyRoot while keeping its local layout, and
    /// moves it to the first sibling slot, so each newer prefab is drawn beneath those already
    /// there.
    /// </summary>
    RectTransform InitUI(string path)
    {
        GameObject ro = Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;
        ro.transform.SetParent(m_joyRoot, false);
        ro.transform.localScale = Vector3.one;
        var result = (RectTransform)ro.transform;
        ro.transform.SetAsFirstSibling();
        return result;
    }
    /// <summary>
    /// Handles NEWLEVEL. It shows the mask at common priority, which any higher-priority holder
    /// blocks, and fills the banner and wave label with the current level id.
    /// </summary>
    void ShowNewLevel()
    {
        HideEventMask(false, HideMaskType.E_commom);
        m_nextLevelT.transform.parent.gameObject.SetActive(true);
        m_nextLevelT.text = EnemyBornManager.Instance.GetLevelId();
        // The background turns opaque at once, holds for two seconds, then fades out over one
        // second. The text types itself in over one second and fades on the same 2+1 second
        // schedule.
        DOTween.Sequence()
            .Append(m_nextLevelBg.DOFade(1, 0))
            .Append(m_nextLevelBg.DOFade(1, 2))
            .Append(m_nextLevelBg.DOFade(0, 1));
        DOTween.Sequence()
            .Append(m_nextLevelT.DOText(EnemyBornManager.Instance.GetLevelId(), 0))
            .Append(m_nextLevelT.DOText(EnemyBornManager.Instance.GetLevelId(), 1));
        DOTween.Sequence()
            .Append(m_nextLevelT.DOFade(1, 0))
            .Append(m_nextLevelT.DOFade(1, 2))
            .Append(m_nextLevelT.DOFade(0, 1));
        m_waveDesT.text = EnemyBornManager.Instance.GetLevelId();
    }
    void ModifyDropUI()
    {
        // In infinite mode, the existing DropBg child is moved to y -26, so that child must exist.
        if(GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            var rect = m_joyRoot.Find("DropBg") as RectTransform;
            rect.anchoredPosition = new Vector2(0,-26);            
        }
    }

     /// <summary>
     /// Handles SCORE_SHOW. The label is chosen in order: a boss kill, then a headshot (head == 1),
     /// otherwise a kill streak. The score is truncated to int in the text.
     /// </summary>
     void ShowScore(EnemyModel m_model,int head, float score)
    {
        GameObject go = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_SCORE, Vector3.zero, Quaternion.identity);
        go.transform.SetParent(m_joyRoot);
        go.transform.localScale = Vector3.one;
        var trans = (RectTransform)go.transform;
        trans.anchoredPosition3D = new Vector3(0, 200, 0);
        var text = go.transform.Find("Score").GetComponent<Text>();
        if (m_model.IsBoss())
        {
            text.text = string.Format("杀死BOSS得分+{0}",(int)score);
        }
        else if(head==1)
        {
            text.text = string.Format("爆头得分+{0}", (int)score);
        }
        else
        {
            text.text = string.Format("连续杀戮得分+{0}", (int)score);
        }
        text.color = new Color(1, 0, 0, 1);
        // Shows EndlessCalculation's TotalScore plus this kill's truncated score.
        m_scoreT.text = ((float)EndlessCalculation.Instance.TotalScore + (int)score).ToString();
        // The popup rises 30 units over two seconds and fades in and then out over one second
        // each, and the 3-second timer destroys it after both finish.
        trans.DOAnchorPos(new Vector2(0, 230), 2);
        DOTween.Sequence()
            .Append(text.DOFade(1, 1))
            .Append(text.DOFade(0, 1));
        TimerUtil.In(3, Disapear, go);
    }

    void Disapear(object o)
    {
        Destroy((GameObject)o);
    }

    public void SweaponWeapon(int _type)//加载武器，确定类型
    {
        m_SpecialBuletButton.SweapBullet(_type);
    }

    public void CommonBulletClick()//点击普通子弹
    {
        if(this.m_SpecialBuletButton != null)
        {
            this.m_SpecialBuletButton.SelectBullet(false);
        }
        
        this.m_AddBulletButton.SelectBullet(true);
    }

    /// <summary>
    /// Deselects the common bullet and pushes the special button's current and maximum counts to
    /// the weapon display.
    /// </summary>
    public void SpecialBulletClick()//点击特殊子弹
    {
        this.m_AddBulletButton.SelectBullet(false);
		this.m_changeWeapon.SetBulletNum(m_SpecialBuletButton.CurBulletnum, m_SpecialBuletButton.m_MaxBulletnum);
    }

    public void GameOver()//关卡结束子弹重置
    {
        this.CommonBulletClick();
        this.m_SpecialBuletButton.GameCount();
    }

    /// <summary>
    /// Clears the progress image, then shows the count of whichever bullet is loaded, with common
    /// bullets passing 0 as the maximum.
    /// </summary>
    public void ChangeWeapon()
    {
        this.m_changeWeapon.SetImageProgress(0);
        if (this.m_SpecialBuletButton.GetIsLoadSpecialBullet())
        {
            this.m_changeWeapon.SetBulletNum(m_SpecialBuletButton.CurBulletnum, m_SpecialBuletButton.m_MaxBulletnum);
        }
        else
        {
            this.m_changeWeapon.SetBulletNum(m_AddBulletButton.getCurrentBullet(),0);
        }
    }

    /// <summary>
    /// Passes the loaded bullet type's current count to the weapon display, and for common bullets
    /// this happens only when that button exists.
    /// </summary>
    public void Fire()
    {
        if(this.m_SpecialBuletButton.GetIsLoadSpecialBullet())
        {
           this.m_changeWeapon.Fire(m_SpecialBuletButton.CurBulletnum);
        }else
        {
            if(this.m_AddBulletButton)
            {
                this.m_changeWeapon.Fire(this.m_AddBulletButton.getCurrentBullet());
            }
        }
    }

    void FixedUpdate()
    {
        //增加子弹事件
        if (this.m_AddBulletButton.m_isAddBullet)
        {
            this.addBulletProgressAction();
        }
    }

    private void addBulletProgressAction()//增加子弹的过程行为
    {
        return;
    }

    public void ShowBattleUI(bool _value)
    {
        m_sceneui.SetActive(_value);
        m_camCtl.enabled = _value;
    }

    /// <summary>
    /// Relies on Awake having found the Joystick, since Awake only logs an error when it is
    /// missing.
    /// </summary>
    public void SetTouchEnable(bool _value)
    {
        m_Joystick.SetTouchEnable(_value);
    }
}
