// The start: stands in for the engine's part in the first scene, and no more. It builds the title
// scene's root object with TitleMain and GameStart and the few children they look up, runs frames,
// presses Start as the button would, builds the loading scene's objects for Loading, runs frames
// until MenuScene is loaded, then prints the log and the saved player.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.LevelLoaded += BuildLevel;
        Application.LoadLevel("TitleScene");
        Engine.Step(10);

        UnityEngine.Object.FindObjectOfType<TitleMain>().StartGame();
        for (int i = 0; i < 300 && Application.loadedLevelName != "MenuScene"; i++)
        {
            Engine.Step(1);
        }
        Engine.Step(1);
        PlayerPrefs.Save();

        foreach (string line in Engine.Log)
        {
            Console.WriteLine(line);
        }
        PlayerDataManager player = PlayerDataManager.GetInstance();
        Console.WriteLine("Scene: " + Application.loadedLevelName);
        Console.WriteLine("Saved player: " + (GlobalData.m_isNewPlayer ? "new" : "returning")
            + ", level " + SaveManager.Instance.LoadPlayerData().m_level
            + ", gold " + PlayerPrefs.GetInt("PlayerInfo_m_GoldMoney")
            + ", diamonds " + PlayerPrefs.GetInt("PlayerInfo_m_Diamonds")
            + ", weapons " + player.GetFirstWeaponIDs() + " " + player.GetSecondWeaponIDs() + " " + player.GetThirdWeaponIDs()
            + ", energy " + PlayerPrefs.GetInt("EnergyData_m_curEnergy")
            + ", data in " + Application.persistentDataPath);
        bool failed = Application.loadedLevelName != "MenuScene" || Engine.Log.Exists(l => l.StartsWith("Exception"));
        return failed ? 1 : 0;
    }

    // The objects that each level's scripts look up, as the level's scene holds them.
    private static void BuildLevel(string level)
    {
        if (level == "TitleScene")
        {
            new GameObject("uief_zhujiemiantexiao");
            GameObject root = new GameObject("TitleScene");
            Transform panel = Child(Child(root.transform, "TitleCanvas"), "MainPanel");
            Child(panel, "startGame").gameObject.AddComponent<Image>();
            Child(panel, "versionsText").gameObject.AddComponent<Text>();
            root.AddComponent<TitleMain>();
            root.AddComponent<GameStart>();
        }
        else if (level == "loading")
        {
            new GameObject("Image_full").AddComponent<Image>();
            new GameObject("Image_point").AddComponent<Image>();
            new GameObject("TextTip").AddComponent<Text>();
            GameObject root = new GameObject("Loading");
            root.AddComponent<AudioSource>();
            root.AddComponent<Loading>();
        }
    }

    private static Transform Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
