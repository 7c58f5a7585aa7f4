/*
 * Builds the menu scene's hierarchy from plain GameObjects so the menu scripts can find the
 * objects they look up by name. Build reads each line as a slash-separated path followed by
 * component names. It reuses children that already exist, so several lines can grow one branch.
 * BuildMain and BuildLevel create children first, keep a canvas inactive while its scripts are
 * added, and set fields through Set before activating it, so the scripts wake with the scene in
 * place. TypeOf resolves a name first in the Game assembly, then as a UnityEngine or
 * UnityEngine.UI type in Stubs.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The menu scene's objects that the menu scripts look up, built as the scene holds them.
public static class MenuScene
{
    // Each line is a path under the root ("." for the root itself) and the components on it.
    public static GameObject Build(string root, params string[] lines)
    {
        return Build(new GameObject(root), lines);
    }

    public static GameObject Build(GameObject go, params string[] lines)
    {
        foreach (string line in lines)
        {
            // The first token is the path and any further tokens are component names. For example,
            // "PanelTop/Energy/TextVit Text" walks to TextVit and adds a Text to it; a line with
            // no components only creates the path.
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Transform t = go.transform;
            foreach (string step in parts[0].Split('/'))
            {
                // A "." step leaves t where it is, so ". AudioSource MainUiTop" puts both
                // components on the starting object itself.
                if (step != ".")
                {
                    // An existing child with that name is reused and a new one is made only when
                    // Find returns null. This lets "PanelTop/TextGold" and "PanelTop/TextDiamond"
                    // share one PanelTop.
                    t = t.Find(step) ?? New(step, t);
                }
            }
            for (int i = 1; i < parts.Length; i++)
            {
                t.gameObject.AddComponent(TypeOf(parts[i]));
            }
        }
        return go;
    }

    // The main menu: the top bar with the back button and settings, the other canvases, the main
    // canvas with its six menu buttons and mode select, and MainSceneControl with the role prefab.
    public static MainUiControl BuildMain()
    {
        new GameObject("UIData").AddComponent<UIData>();
        Build("BuyCallBackManager", ". BuyCallBackManager");
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        Build("TopCanvas", "BackBtn Image Button MenuBack", "moreGame", "missionNewMess",
            "SettingPanel", "HelpPanel", "AboutPanel/aboutInfo Text", "PanelTop/Energy/TextVit Text", "PanelTop/Energy/timeText Text",
            "PanelTop/Energy/timeSlider/Foreground Image", "PanelTop/TextGold Text", "PanelTop/TextDiamond Text", "PanelTop/TextLvl Text",
            "PanelTop/ImagePlayerExp Image", ". AudioSource MainUiTop");
        Get<Text>("aboutInfo").text = "Version gameversion";
        foreach (string name in new[] { "musicVol", "musicEffect", "aimSwitch" })
        {
            // Each switch gets its own child of SettingPanel holding a Button, a Text and an
            // onImage child, with a SwitchManager on the switch object itself.
            Build(GameObject.Find("SettingPanel"), name + "/Button", name + "/Text Text", name + "/onImage Image", name + " SwitchManager");
        }
        BuildLevel();
        // The menu's music source, which SingleAudioSource plays as the scene opens.
        GameObject music = new GameObject("Music");
        // The clip and isPlayOnAwake are set while Music is inactive, so SingleAudioSource only
        // wakes at SetActive(true), after both values are in place.
        music.SetActive(false);
        music.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("audio/BG_out_music");
        music.AddComponent<SingleAudioSource>().isPlayOnAwake = true;
        music.SetActive(true);
        foreach (string name in new[] { "btn_select", "GunCamera", "PlayerCamera", "RankCanvas" })
        {
            new GameObject(name);
        }
        // The equip panel has five entries, equip_1 to equip_5, and EquipManager goes on the Panel
        // node that UpgradePanel returns.
        UpgradePanel(new GameObject("EquipCanvas").transform, "Panel", "equipList/equip_", 5).gameObject.AddComponent<EquipManager>();
        Build("uief_tubiaodianji", ". ParticleSystem");
        Build("ActivityCanvas", "Root/Group/GiftToggle Toggle", "Root/Group/ActToggle Toggle", "Root/Group/NoticeToggle Toggle",
            "Root/GiftCenter", "Root/ActCenter", "Root/NoticeCenter", "Root/CloseButton Button", ". UIActivity");
        // The bottom bar comes before MainCanvas in the scene, so a button's MainFunc.Start fills the menu
        // references before MainUiControl.Start opens the screen chosen on leaving a battle.
        GameObject bottom = Build("PanelBtm", ". RectTransform", "Imagefuc1/weaponRedState", "Imagefuc2/equipRedState");
        GameObject main = Build("MainCanvas", "PanelPresent RectTransform", "PanelPresent/PresentVip/uief_libaotubiao-liuguang",
            "PanelPresent/PresentVip Image", "PanelPresent/PresentVip/ef_vip_tex", "PanelPresent/CheapGift Button",
            "PanelPresent/PresentCenter/TipImg", "PanelPresent/OnlineTimeButton Button", "PanelPresent/OnlineTimeButton/TipImg",
            "PanelPresent/OnlineTimeButton/Time/Text Text", "PanelPresent/removeads", "adsPanel removeads", "PanelInfo RectTransform", "PanelInfo/UIPlayerController Button",
            "PlayerDetailButton", "OnlineInfo", "SelectMode/Mode/SceneButton Button", "SelectMode/Mode/InfiniteButton/mask", "SelectMode/Mode/InfiniteButton Button");
        // PanelBtm keeps its local layout when it becomes a child of MainCanvas, which also makes
        // its Imagefuc1 and Imagefuc2 reachable from main for the loop below.
        bottom.transform.SetParent(main.transform, false);
        // Deactivating here holds back the MainFunc, SelectModeUI and MainUiControl added below
        // until main is activated again after m_sprite is set.
        main.SetActive(false);
        MainSceneControl scene = Build("MainSceneControl", ". MainSceneControl").GetComponent<MainSceneControl>();
        scene.RolePrefab = Build("RoleCanvas", ". Canvas RoleUI");
        scene.ShopPrefab = Build("ShopCanvas", ". Canvas ShopManager");
        scene.WeaponPrefab = Build("weaponCanvas", ". Canvas");
        foreach (GameObject prefab in new[] { scene.RolePrefab, scene.ShopPrefab, scene.WeaponPrefab })
        {
            prefab.SetActive(false);
        }
        // The paths Imagefuc1 and Imagefuc2 already exist, with their red-state children, so they
        // are reused; Imagefuc3 to Imagefuc6 are created new under PanelBtm.
        for (int i = 1; i <= 6; i++)
        {
            Build(main, "PanelBtm/Imagefuc" + i + " AudioSource MainFunc");
        }
        // SelectMode already exists from the MainCanvas lines, so it only gains Animation and
        // SelectModeUI, while the root gains AnimationPosition and MainUiControl.
        Build(main, "SelectMode Animation SelectModeUI", ". AnimationPosition MainUiControl");
        MainUiControl control = main.GetComponent<MainUiControl>();
        Set(control, "m_sprite", Sprites(6));
        main.SetActive(true);
        return control;
    }

    // The level canvas: the chapter map with 40 level buttons, paging, the info board with the
    // pre-battle item choice and the start button. Built inactive, then woken as the scene loads.
    private static void BuildLevel()
    {
        GameObject canvas = Build("LevelCanvas", "background/infoBoard/Image/info_text Text", "background/infoBoard/info/info_image Image",
            "background/infoBoard/lockInfo/lock_tips Text", "background/infoBoard/ImageLock",
            "background/infoBoard/unlockInfo/target/missionOne/missionTextOne Text", "background/infoBoard/unlockInfo/target/missionTwo/missionTextTwo Text",
            "background/infoBoard/unlockInfo/target/missionThree/missionTextThree Text",
            "background/infoBoard/unlockInfo/award/coinBoard/coinNumber Text", "background/infoBoard/unlockInfo/award/expBoard/expNumber Text",
            "background/infoBoard/levelLockPanel/condition_1 Text", "background/infoBoard/levelLockPanel/condition_2 Text",
            "background/infoBoard/levelLockPanel/condition_3 Text", "background/infoBoard/battleStart Button EnterChoose",
            "background/infoBoard/itemBattleButton/Energy/Text Text", "background/infoBoard/itemBattleButton/bufferBoard/bufferText Text",
            "background/infoBoard/itemChoose/board/allItem", "background/difficultyManager/ImageSimple", "background/difficultyManager/ImageDifficult",
            "background/scollNode/allMap RectTransform", "background/scollNode/allMap/level/ef_amin_node");
        // The canvas is deactivated after its children are built and before any scripts are added,
        // so every script on it wakes together at the final SetActive(true).
        canvas.SetActive(false);
        Transform item = canvas.transform.Find("background/infoBoard/itemChoose");
        // There are four item slots. Slot i gets a count text under battleItem_i, a choose board
        // with name, description, price, lock and count, and two buy particle effects.
        for (int i = 1; i <= 4; i++)
        {
            Build(item.gameObject, "battleItem/battleItem_" + i + "/itemNumBoard/Text Text");
            string b = "board/allItem/itemChooseBoard_" + i;
            Build(item.gameObject, b + "/name Text", b + "/describe Text", b + "/buy/Text Text", b + "/buy/priceType Image",
                b + "/greyShader/lockText Text", b + "/num/Text Text", "board/allItem/buyEffect_" + i + " ParticleSystem",
                "board/allItem/buyEffect2_" + i + " ParticleSystem");
        }
        string fx = "board/allItem/itemChooseBoard_4/buffEffect/";
        // Because fx ends in "/", the line fx + ". BufferEffect" becomes ".../buffEffect/.
        // BufferEffect". The trailing "." step is skipped, so BufferEffect lands on buffEffect
        // itself.
        Build(item.gameObject, fx + "uief_baodian_02_01", fx + "uief_shexian_tuowei01", fx + "uief_baodian_02",
            fx + ". BufferEffect", "board/allItem ItemChooseManager");
        Transform map = canvas.transform.Find("background/scollNode/allMap");
        // There are 40 buttons, from allMap/level/level_1 to level_40, each with three star
        // children under their own underboards.
        for (int i = 1; i <= 40; i++)
        {
            string l = "level/level_" + i;
            Build(map.gameObject, l + " Image Button", l + "/starUnderboard_1/star_1", l + "/starUnderboard_2/star_2", l + "/starUnderboard_3/star_3");
        }
        // Eight lock images and eight chapter points match 40 levels in chapters of five.
        for (int i = 1; i <= 8; i++)
        {
            Build(map.gameObject, "lock/lockImage" + i);
            Build(canvas, "background/chapterPoint/point_" + i + " Image");
        }
        // The managers are added only after every child they look up exists.
        Build(canvas, "background/infoBoard InfoBoardManager", "background/infoBoard/itemBattleButton StartBattle",
            "background/scollNode/allMap/level LevelManager", "background/chapterPoint LevelPointManager",
            "background/directionButton/leftButton Image Button", "background/directionButton/rightButton Image Button",
            "background/directionButton AudioSource DirectionButtonEvent", ". LevelCanvasManager");
        // This sets m_sprites on the component of the StarAward prefab that Resources returns, not
        // on a scene object.
        Set(Resources.Load<GameObject>("mainUI/StarAward").GetComponent<StarAwardManager>(), "m_sprites", Sprites(2));
        // These three stay hidden when the canvas wakes, so their objects start inactive inside an
        // active canvas.
        canvas.transform.Find("background/infoBoard/itemBattleButton/bufferBoard").gameObject.SetActive(false);
        canvas.transform.Find("background/infoBoard/itemBattleButton").gameObject.SetActive(false);
        item.gameObject.SetActive(false);
        canvas.SetActive(true);
    }

    // An upgrade panel as WeaponPartUI and EquipManager look it up: the list of parts or pieces,
    // the chosen one's info and cost with a material row, and the upgrade buttons.
    public static Transform UpgradePanel(Transform parent, string name, string list, int count)
    {
        // Build works on the parent, so the panel's path starts with name; Find(name) then returns
        // the panel node that the later Build calls extend.
        GameObject panel = Build(parent.gameObject, name + "/maxLevel", name + "/ItemGetUi").transform.Find(name).gameObject;
        for (int i = 1; i <= count; i++)
        {
            // For count 5 and list "equipList/equip_", this makes equip_1 to equip_5, each a
            // Button with levelText and icon children.
            Build(panel, list + i + " Button", list + i + "/levelText Text", list + i + "/icon Image");
        }
        string mater = "cost/materGrid/materItem";
        // materItem appears in two lines, so one object receives both Button and EquipMaterItem.
        Build(panel, "info/nameText Text", "info/levelText Text", "info/curText Text", "info/nextText Text", "cost/goldText Text",
            "cost/diamondText Text", "cost/successText Text", "resultText Text", mater + " Button", mater + "/count Text", mater + "/name Text",
            mater + "/background Image", mater + "/foreground Image", mater + " EquipMaterItem", "upgradeButton Button", "quickButton Button",
            "maxButton Button", "videoButton Button");
        return panel.transform;
    }

    // A serialized field set as the scene would set it.
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// GameObject.Find accepts a hierarchy path, as in "allMap/level", as well as a bare name.
    /// </summary>
    public static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    private static Transform New(string name, Transform parent)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent, false);
        return t;
    }

    private static Type TypeOf(string name)
    {
        // The Game assembly is tried first, so a game type shadows a same-named stub type.
        return Type.GetType(name + ", Game") ?? Type.GetType("UnityEngine." + name + ", Stubs") ?? Type.GetType("UnityEngine.UI." + name + ", Stubs");
    }

    // Sprites as the inspector fills an array.
    private static Sprite[] Sprites(int n)
    {
        // Slot i is loaded from "menu/sprite" + i. For n = 6 that runs from sprite0 to sprite5, in
        // array order.
        Sprite[] s = new Sprite[n];
        for (int i = 0; i < n; i++)
        {
            s[i] = Resources.Load<Sprite>("menu/sprite" + i);
        }
        return s;
    }
}
