using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, a fresh clock and empty saved data of its own.
public abstract class GameTest
{
    private static readonly string s_dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("GAME_DATA", s_dataDir);
        Engine.Reset();
        UnityEngine.Random.InitState(0);
        PlayerPrefs.DeleteAll();
        TimerUtil.DestroyAll();
        vp_GlobalEventInternal.Callbacks.Clear();
        FreshSingletons();
    }

    // The game's singletons start anew, as in a new run of the game.
    protected static void FreshSingletons()
    {
        SetStatic(typeof(SaveManager), "m_instance", Activator.CreateInstance(typeof(SaveManager), true));
        SetStatic(typeof(PlayerDataManager), "m_instance", null);
        SetStatic(typeof(RankManager), "m_instance", null);
        SetStatic(typeof(EnergyMgr), "m_instance", null);
        SetStatic(typeof(GuideManager), "m_Instance", null);
        SetStatic(typeof(PauseGameManager), "m_Instance", null);
        GuideManager.is_guideing = false;
        TitleMain.m_isInit = true;
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    // The title scene's root object with TitleMain and GameStart and the children they look up.
    protected static TitleMain BuildTitleScene()
    {
        new GameObject("uief_zhujiemiantexiao");
        GameObject root = new GameObject("TitleScene");
        Transform panel = Child<RectTransform>(Child<RectTransform>(root.transform, "TitleCanvas").transform, "MainPanel").transform;
        Child<Image>(panel, "startGame");
        Child<Text>(panel, "versionsText");
        root.AddComponent<GameStart>();
        return root.AddComponent<TitleMain>();
    }

    // The loading scene's objects that Loading looks up.
    protected static Loading BuildLoadingScene()
    {
        new GameObject("Image_full").AddComponent<Image>();
        new GameObject("Image_point").AddComponent<Image>();
        new GameObject("TextTip").AddComponent<Text>();
        GameObject root = new GameObject("Loading");
        root.AddComponent<AudioSource>();
        return root.AddComponent<Loading>();
    }

    protected static T Child<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}
