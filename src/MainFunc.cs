/*
 * Switches between the main-scene menus. Each instance sits on one main-menu button, and all
 * instances share a static set of canvas references plus m_currentMenu, which records the menu on
 * screen. The first instance to run Start finds the canvases by name and hides all but the main
 * canvas. It then reopens the menu of the mode just left from battle or starts the guide. Button
 * releases, the static goto methods and the MAINUI_ANIM event each hide the current menu, set
 * m_currentMenu to a target and show it. back() returns to the main canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;
public class MainFunc : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private string m_objName;
    /// <summary>
    /// Shared by every instance, and also serves as the marker that the one-time scene lookup in
    /// Start has already run.
    /// </summary>
    public static GameObject m_currentMenu;
    /// <summary>
    /// Weapon, shop, item, mission and role menus are only set when MainSceneControl instantiates
    /// them, so they stay null until first opened; the other canvases are found by name in Start.
    /// </summary>
    public static GameObject m_weponMenu;
    public static GameObject m_shopMenu;
    public static GameObject m_levelMenu;
    public static GameObject m_mainMenu;
    public static GameObject m_equipMenu;
    public static GameObject m_itemMenu;
    public static GameObject m_missionMenu;
    public static GameObject m_selectModeMenu;
    public static GameObject m_roleCanvas;
    public static GameObject m_rankCanvas;
    public static UIActivity m_activityMenu;

    /// <summary>
    /// Particle effect moved just above whichever button is pressed.
    /// </summary>
    public static GameObject m_effectMainButton;
    /// <summary>
    /// Selection highlight moved onto whichever button is released.
    /// </summary>
    public static GameObject m_imageSelect;
    private static GameObject m_gunUi;
    private static GameObject m_playerUi;

    /// <summary>
    /// While true, Update fades m_noOpenGun; reaching zero alpha clears it and disables the image.
    /// </summary>
    private bool m_showNoOpen = false;
    private float m_imageAlpha = 1f;
    private Image m_noOpenGun;

    /// <summary>
    /// Static, so the AnimationPosition of the instance that woke last is used by every instance.
    /// </summary>
    static AnimationPosition m_animPos;
    /// <summary>
    /// Menu being left during a switch; the animation callback hides it.
    /// </summary>
    private GameObject m_lastMenu;


    void Awake()
    {
        m_animPos = GetComponentInParent<AnimationPosition>();
    }
    // Use this for initialization
    void Start()
    {
        m_objName = this.gameObject.name;

        // Only the first instance to start runs this block; later instances see m_currentMenu set
        // and skip it.
        if (!m_currentMenu)
        {
            // GameObject.Find returns only active objects, so each canvas is looked up while still
            // active and deactivated right after.
            m_imageSelect = GameObject.Find("btn_select");
            m_mainMenu = GameObject.Find("MainCanvas");
            m_currentMenu = m_mainMenu;
            m_levelMenu = GameObject.Find("LevelCanvas");
            m_levelMenu.SetActive(false);
            m_equipMenu = GameObject.Find("EquipCanvas");
            m_equipMenu.SetActive(false);
            m_gunUi = GameObject.Find("GunCamera");
            m_gunUi.SetActive(false);

            m_rankCanvas = GameObject.Find("RankCanvas");
            m_rankCanvas.SetActive(false);
            m_effectMainButton = GameObject.Find("uief_tubiaodianji");
            m_effectMainButton.SetActive(false);
            // PlayerCamera stays active here; menu switches turn it off and back() turns it on
            // again.
            m_playerUi = GameObject.Find("PlayerCamera");

            m_activityMenu = GameObject.Find("ActivityCanvas").GetComponent<UIActivity>();
            m_activityMenu.gameObject.SetActive(false);
            // After a battle, reopen the level or rank menu for the mode just played instead of
            // staying on the main menu.
            if (GlobalData.m_isExitFormBattle)
            {
                initEnterLevel();
            }

            else
            {
                // If the current guide step's "ingore" value is 1, step past it before starting
                // guide 18.
                if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "ingore") == 1)
                {
                    GuideManager.Instance().GuideNext();
                }

                vp_GlobalEvent<int>.Send("GUIDE_START", 18);
            }
            
        }
        // Imagefuc3 and Imagefuc4 each fetch their own badge image by name and hide it at start.
        if (m_objName.Equals("Imagefuc3"))
        {
            GameObject m_imageObj = GameObject.Find("ImageMercenary");
            if (m_imageObj)
            {
                m_noOpenGun = m_imageObj.GetComponent<Image>();
                if (m_noOpenGun)
                {
                    m_noOpenGun.enabled = false;
                }
            }
        }
        
        else if (m_objName.Equals("Imagefuc4"))
        {
            GameObject m_imageObj = GameObject.Find("ImageMission");
            if (m_imageObj)
            {
                m_noOpenGun = m_imageObj.GetComponent<Image>();
                if (m_noOpenGun)
                {
                    m_noOpenGun.enabled = false;
                }
            }
        }
    }

    void OnEnable()
    {
        // Clears the highlight and click effect whenever a button is enabled again.
        if (m_imageSelect != null)
        {
            m_imageSelect.SetActive(false);
        }
        if (m_effectMainButton != null)
        {
            m_effectMainButton.SetActive(false);
        }

        // Registered while enabled and removed in OnDisable, so a disabled button ignores
        // MAINUI_ANIM.
        vp_GlobalEvent<EN_MODETYPE>.Register(EventName.MAINUI_ANIM, OnExitMain);

    }

    void OnDisable()
    {
        vp_GlobalEvent<EN_MODETYPE>.Unregister(EventName.MAINUI_ANIM, OnExitMain);
    }
    /// <summary>
    /// Leaves the main menu for a mode's menu: Adventure targets the level canvas and Infinite the
    /// rank canvas. For any other mode m_currentMenu keeps its value; if that is the main canvas,
    /// the check below skips the switch.
    /// </summary>
    void OnExitMain(EN_MODETYPE type)
    {
        m_lastMenu = m_mainMenu;

        switch (type)
        {
            case EN_MODETYPE.E_Adventure:
                m_currentMenu = m_levelMenu;
                break;
            case EN_MODETYPE.E_Infinite:
                m_currentMenu = m_rankCanvas;
                break;
        }

        // Without an AnimationPosition nothing switches here, unlike OnPointerUp, which falls back
        // to an immediate swap.
        if (m_animPos != null && m_lastMenu != m_currentMenu)
        {

            // The swap waits for Play to invoke the callback, so both menus keep their old state
            // until then.
            m_animPos.Play(() =>
            {
                m_lastMenu.SetActive(false);

                m_currentMenu.SetActive(true);
                if (m_currentMenu == m_weponMenu)
                {
                    m_gunUi.SetActive(true);
                }
            });

        }
    }



    // Update is called once per frame 
    void Update()
    {
        if (m_showNoOpen)
        {
            // Lowered by 0.01 per frame, so a fade from 1 takes about 100 frames, depending on
            // frame rate.
            m_imageAlpha -= 0.01f;
            m_noOpenGun.color = new Color(255, 255, 255, m_imageAlpha);
            if (m_imageAlpha <= 0)
            {
                m_showNoOpen = false;
                m_imageAlpha = 255;
                m_noOpenGun.enabled = false;
            }
        }
    }


    /// <summary>
    /// Runs from Start after a battle. It hides the current menu and shows the level canvas for
    /// Adventure or the rank canvas for Infinite. Only the Adventure case also hides the player
    /// camera. Clearing the flag at the end keeps a later scene start from repeating this.
    /// </summary>
    void initEnterLevel()
    {
        switch (GlobalData.CurModeType)
        {
            case EN_MODETYPE.E_Adventure:
                if (m_currentMenu)
                {
                    m_currentMenu.SetActive(false);
                    m_playerUi.SetActive(false);
                }
                m_currentMenu = m_levelMenu;
                m_levelMenu.SetActive(true);

                break;

            case EN_MODETYPE.E_Infinite:
                if (m_currentMenu)
                {
                    m_currentMenu.SetActive(false);
                }
                m_currentMenu = m_rankCanvas;
                m_rankCanvas.SetActive(true);

                break;
        }

        // Every opening path sends 0 here, while back() sends 1.
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);

        GlobalData.m_isExitFormBattle = false;
    }

    /// <summary>
    /// Opens the shop from elsewhere with a tab chosen. menuInit hides the current menu, then the
    /// shop is instantiated and shown directly without animation. SCOLLCLICK carries the good type
    /// as an int.
    /// </summary>
    public static void gotoShop(GameDefine.EN_GoodType shopType)
    {
        menuInit();
        m_shopMenu = MainSceneControl.Instance.InstantiateShop();
        m_currentMenu = m_shopMenu;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent<int>.Send(EventName.SCOLLCLICK, (int)shopType);

        PushManager.Instance.PushPoint("shopPush", "all");

    }

    /// <summary>
    /// Same as gotoShop, but LOCATIONGOODS carries both the good type and the kind, so listeners
    /// can jump to one item.
    /// </summary>
    public static void GotoShopGood(GameDefine.EN_GoodType shopType, BuyManager.EN_KindType kind)
    {
        menuInit();
        m_shopMenu = MainSceneControl.Instance.InstantiateShop();
        m_currentMenu = m_shopMenu;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent<int, BuyManager.EN_KindType>.Send(EventName.LOCATIONGOODS, (int)shopType, kind);
        PushManager.Instance.PushPoint("shopPush", "all");

    }

    /// <summary>
    /// Weapon data is set to the type and index before the weapon menu is instantiated; the gun
    /// camera is shown with it.
    /// </summary>
    public static void gotoWeapon(int typeId, int index)
    {
        menuInit();
        WeaponDataManager.instance.weponChangeType(typeId);
        WeaponDataManager.instance.weaponGotoIndex(index);
        m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
        m_currentMenu = m_weponMenu;
        m_gunUi.SetActive(true);
        m_currentMenu.SetActive(true);

    }
    public static void gotoMission()
    {
    }

    /// <summary>
    /// Opens the equip canvas directly and sends GOTOEQUIPUIMODEL so listeners set up the equip
    /// view.
    /// </summary>
    public static void gotoEquip()
    {
        menuInit();
        m_currentMenu = m_equipMenu;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);

    }

    /// <summary>
    /// The level canvas is activated before the path lookup, because GameObject.Find skips inactive
    /// objects.
    /// </summary>
    public static void gotoLevel(int levelId)
    {
        menuInit();
        m_currentMenu = m_levelMenu;
        m_levelMenu.SetActive(true);
        GameObject.Find("allMap/level").GetComponent<LevelManager>().gotoLevel(levelId);

    }

    /// <summary>
    /// Shared first step of the static goto methods. It hides the current menu and both cameras,
    /// then marks the back button. m_playerUi and m_gunUi must already be set by the first Start.
    /// </summary>
    static void menuInit()
    {
        if (m_currentMenu)
        {
            m_currentMenu.SetActive(false);
            m_playerUi.SetActive(false);
            m_gunUi.SetActive(false);
        }

        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }



    /// <summary>
    /// Plays the click sound and places the effect 35 units above the button, e.g. a button at
    /// (100, 0, 0) puts it at (100, 35, 0).
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        AudioMusicManager.PlayEffectByID("UI_button", this.GetComponent<AudioSource>());
        if (m_effectMainButton != null)
        {
            m_effectMainButton.SetActive(true);
            m_effectMainButton.transform.localPosition = this.gameObject.transform.localPosition + new Vector3(0, 35, 0);
            m_effectMainButton.GetComponent<ParticleSystem>().Play();
        }
        
    }


    /// <summary>
    /// Chooses the target menu by this GameObject's name, Imagefuc1 to Imagefuc6. Each case may
    /// show an ad and finish a guide step, and then the menus are swapped. An unknown name leaves
    /// m_currentMenu unchanged, so the animated path makes no swap.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {


        if (m_imageSelect != null)
        {
            m_imageSelect.SetActive(true);
            m_imageSelect.transform.localPosition = this.gameObject.transform.localPosition;
        }

        // Keeps the menu to hide and turns off the player camera; only the equip case below turns
        // it back on.
        if (m_currentMenu)
        {
            m_lastMenu = m_currentMenu;
            m_playerUi.SetActive(false);


        }

        if (m_objName.Equals("Imagefuc1"))
        {
            print("点击");
            // The ad is shown unless the PlayerPrefs key "showads" holds 1.
            if (PlayerPrefs.GetInt("showads", 0) != 1)
                UIData._Instance.ShowAd("noshow");

            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 35);

            // The reference is refreshed from MainSceneControl on each press.
            m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();

            m_currentMenu = m_weponMenu;
            // Weapon view reset to type 0, index 0 before the refresh event.
            WeaponDataManager.instance.weponChangeType(0);
            WeaponDataManager.instance.weaponGotoIndex(0);
            vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);

        }
        else if (m_objName.Equals("Imagefuc2"))
        {
            print("点击");
            if (PlayerPrefs.GetInt("showads", 0) != 1)
                UIData._Instance.ShowAd("noshow");

            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 37);
            vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
            m_currentMenu = m_equipMenu;
            m_playerUi.SetActive(true);
        }
        else if (m_objName.Equals("Imagefuc3"))
        {
            print("点击");
            if (PlayerPrefs.GetInt("showads", 0) != 1)
                UIData._Instance.ShowAd("noshow");

            m_itemMenu = MainSceneControl.Instance.InstantiateItem();
            m_currentMenu = m_itemMenu;

        }
        else if (m_objName.Equals("Imagefuc4"))
        {
            print("点击");
            if (PlayerPrefs.GetInt("showads", 0) != 1)
                UIData._Instance.ShowAd("noshow");

            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 54);
            m_missionMenu = MainSceneControl.Instance.InstantiateMission();
            m_currentMenu = m_missionMenu;
        }
        else if (m_objName.Equals("Imagefuc5"))
        {
            print("点击");
            if (PlayerPrefs.GetInt("showads", 0) != 1)
                UIData._Instance.ShowAd("noshow");

            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 30);
            m_shopMenu = MainSceneControl.Instance.InstantiateShop();
            m_currentMenu = m_shopMenu;
        }
        else if (m_objName.Equals("Imagefuc6"))
        {
            print("点击");
            if (PlayerPrefs.GetInt("showads", 0) != 1)
                UIData._Instance.ShowAd("noshow");

            m_roleCanvas = MainSceneControl.Instance.InstantiateRole();
            m_currentMenu = m_roleCanvas;
            vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
        }

        // With an AnimationPosition, the swap runs in the callback and only when the target
        // differs. Without one, it happens at once, even when both menus are the same object.
        if (m_animPos != null)
        {
            if (m_lastMenu != m_currentMenu)
            {
                m_animPos.Play(() =>
                {
                    m_lastMenu.SetActive(false);

                    m_currentMenu.SetActive(true);
                    // Shop opening is reported to PushManager after the swap.
                    if (m_currentMenu == m_shopMenu)
                    {
                        PushManager.Instance.PushPoint("shopPush", "all");
                    }
                    if (m_currentMenu == m_weponMenu)
                    {
                        m_gunUi.SetActive(true);
                    }
                });
            }
        }
        else
        {
            m_lastMenu.SetActive(false);
            m_currentMenu.SetActive(true);
        }


        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }
    /// <summary>
    /// Returns to the main canvas. It reloads guide state, shows the player camera and hides
    /// whichever known menu is current, plus the gun camera for weapons. returnPush is sent only if
    /// a submenu was open. After that it may step past an ignorable guide step, sends
    /// CHANGEBUTTONTOBACK 1 and restarts guide 18.
    /// </summary>
    public static void back()
    {
        SaveManager.Instance.loadGuide(1);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 29);
        m_playerUi.SetActive(true);
        if (m_currentMenu == m_weponMenu)
        {
            m_weponMenu.SetActive(false);
            m_gunUi.SetActive(false);
        }
        else if (m_currentMenu == m_levelMenu)
        {
            m_levelMenu.SetActive(false);
        }
        else if (m_currentMenu == m_shopMenu)
        {
            m_shopMenu.SetActive(false);
        }
        else if (m_currentMenu == m_missionMenu)
        {
            m_missionMenu.SetActive(false);
        }
        else if (m_currentMenu == m_equipMenu)
        {
            m_equipMenu.SetActive(false);
        }
        else if (m_currentMenu == m_itemMenu)
        {
            m_itemMenu.SetActive(false);
        }
        else if (m_currentMenu == m_roleCanvas)
        {
            m_roleCanvas.SetActive(false);
        }
        else if (m_currentMenu == m_rankCanvas)
        {
            m_rankCanvas.SetActive(false);
        }
        // If m_currentMenu matched none of the branches above, only this activation happens.
        m_mainMenu.SetActive(true);

        if (m_currentMenu != m_mainMenu)
        {
            PushManager.Instance.PushPoint("returnPush", "all");
        }
       
       
        m_currentMenu = m_mainMenu;
        if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "ingore") == 1)
        {
            GuideManager.Instance().GuideNext();
        }
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
        vp_GlobalEvent<int>.Send("GUIDE_START", 18);
    }

}
