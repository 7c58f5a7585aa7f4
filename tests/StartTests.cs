/*
 * Checks the title and loading flow: a first run creating and saving a new player, a restart
 * loading that save, starting through the loading screen to the menu, tip choice, the daily reset
 * and guide saving. Engine.Reset plus FreshSingletons acts as a restart that keeps PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewPlayerIsBuiltAndSavedThenLoadedOnTheNextRun()
    {
        BuildTitleScene();
        Engine.Step(2);

        // Two frames of the title scene are enough for the first-run setup, which must give 2000
        // gold, 50 diamonds, level 1 and 30 energy.
        Assert.True(GlobalData.m_isNewPlayer);
        Assert.Equal(1, PlayerPrefs.GetInt("Firstgame"));
        Assert.Equal(2000, PlayerPrefs.GetInt("PlayerInfo_m_GoldMoney"));
        Assert.Equal(50, PlayerPrefs.GetInt("PlayerInfo_m_Diamonds"));
        Assert.Equal(1101001, PlayerDataManager.GetInstance().GetFirstWeaponIDs());
        Assert.Equal(1, (int)SaveManager.Instance.LoadPlayerData().m_level);
        Assert.Equal(30, PlayerPrefs.GetInt("EnergyData_m_curEnergy"));
        Assert.NotEqual("", PlayerPrefs.GetString("RankData_m_nikeName"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));

        // Changing the saved gold before the restart proves the second run loads the stored 1234
        // and does not write the new-player defaults again.
        PlayerPrefs.SetInt("PlayerInfo_m_GoldMoney", 1234);
        Engine.Reset();
        FreshSingletons();
        BuildTitleScene();
        Engine.Step(2);

        Assert.False(GlobalData.m_isNewPlayer);
        Assert.Equal(1234, (int)PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(1101001, PlayerDataManager.GetInstance().GetFirstWeaponIDs());
    }

    [Fact]
    public void StartGoesThroughTheLoadingScreenToTheMenu()
    {
        // The loading scene is built only when that level is reported loaded; the handler is
        // removed in finally, so a failing assertion cannot leave it attached for other tests.
        Engine.LevelLoaded += BuildLoading;
        try
        {
            TitleMain title = BuildTitleScene();
            Engine.Step(2);
            title.StartGame();
            Engine.Step(2);
            Assert.Equal("loading", Application.loadedLevelName);
            Image bar = GameObject.Find("Image_full").GetComponent<Image>();
            Assert.Contains(GameObject.Find("TextTip").GetComponent<Text>().text, Tips());

            // Three more frames must raise the bar, and twelve after that must finish the switch
            // to MenuScene.
            float before = bar.fillAmount;
            Engine.Step(3);
            Assert.True(bar.fillAmount > before);
            Engine.Step(12);
            Assert.Equal("MenuScene", Application.loadedLevelName);
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
        }
        finally
        {
            Engine.LevelLoaded -= BuildLoading;
        }
    }

    private static void BuildLoading(string level)
    {
        if (level == "loading")
        {
            BuildLoadingScene();
        }
    }

    private static List<string> Tips()
    {
        List<string> list = new List<string>();
        for (int i = 0; i < tips.Instance().num(); i++)
        {
            list.Add(tips.Instance().get(i, "tips_word"));
        }
        return list;
    }

    [Fact]
    public void EveryTipIncludingTheLastCanBeShown()
    {
        HashSet<string> shown = new HashSet<string>();
        // Forty seeds each rebuild the loading scene and record its tip; the comparison keeps the
        // order of Tips() and fails if any tip, including the last index, never appears.
        for (int seed = 0; seed < 40; seed++)
        {
            Engine.Reset();
            UnityEngine.Random.InitState(seed);
            GlobalData.m_nextScene = "MenuScene";
            BuildLoadingScene();
            Engine.Step(1);
            shown.Add(GameObject.Find("TextTip").GetComponent<Text>().text);
        }
        Assert.Equal(Tips(), new List<string>(Tips().FindAll(shown.Contains)));
    }

    [Fact]
    public void StartOnANewDayClearsTheDailyCounters()
    {
        TitleMain title = BuildTitleScene();
        Engine.Step(2);
        // The day is stored as year * 10000 + dayOfYear, so day 1 of last year is older than today
        // and forces the reset; a second StartGame on the same day must keep the counter at 2.
        PlayerPrefs.SetInt("FPSnowdayOfYear", (DateTime.Now.Year - 1) * 10000 + 1);
        PlayerPrefs.SetInt("dailyData3", 5);

        title.StartGame();
        Assert.Equal(DateTime.Now.Year * 10000 + DateTime.Now.DayOfYear, PlayerPrefs.GetInt("FPSnowdayOfYear"));
        Assert.Equal(0, PlayerPrefs.GetInt("dailyData3"));

        PlayerPrefs.SetInt("dailyData3", 2);
        title.StartGame();
        Assert.Equal(2, PlayerPrefs.GetInt("dailyData3"));
    }

    [Fact]
    public void GuideStartsFromTheSavedStepAndSavingOneKeepsTheOther()
    {
        // saveGuide(1, 4) must replace only the first entry, turning [3, 2] into [4, 2], and a
        // fresh GuideManager must resume from 4.
        SaveUtilty.SetIntArray("guideData", new[] { 3, 2 });
        SaveManager.Instance.saveGuide(1, 4);
        Assert.Equal(new[] { 4, 2 }, SaveUtilty.GetIntArray("guideData"));

        FreshSingletons();
        Assert.Equal(4, GuideManager.Instance().GetCurrentID());
    }
}
