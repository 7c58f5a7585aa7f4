using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tutorial, as a new player meets it in the menu.
public class GuideTests : GameTest
{
    [Fact]
    public void ANewPlayersLevelMapShowsTheFirstStepAndChoosingLevelOneSavesTheNext()
    {
        GlobalData.levelNum = 0;
        OpenMap();

        Transform overlay = GameObject.Find("guideCanvas/guideSystem").transform;
        Transform level1 = GameObject.Find("level_1").transform;
        Assert.Equal("Here are the levels: tap the first one to see its mission", overlay.Find("guideTips/systemBoard/boardText").GetComponent<Text>().text);
        Assert.Same(overlay, level1.parent);
        Assert.Equal(level1.localPosition + new Vector3(40, -40, 0), overlay.Find("hand").localPosition);

        Transform map = GameObject.Find("allMap").transform;
        MenuScene.Get<LevelManager>("allMap/level").ChooseLevel(1);
        Assert.Same(map.Find("level"), level1.parent);
        Assert.Equal(new[] { 2, 1 }, SaveUtilty.GetIntArray("guideData"));
        Assert.Equal(2, GuideManager.Instance().GetCurrentID());
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));

        // The player leaves and comes back on the saved step 2. Its start button is still hidden
        // as the map opens, so the step is dropped, and no shade is left over the menu.
        Engine.Reset();
        vp_GlobalEventInternal.Callbacks.Clear();
        FreshSingletons();
        OpenMap();
        Assert.Null(GameObject.Find("guideCanvas/guideSystem"));
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }

    // The title scene, the main menu, then a press of the map button.
    private static void OpenMap()
    {
        BuildTitleScene();
        Engine.Step(2);
        MenuScene.BuildMain();
        Engine.Step(2);
        MenuScene.Get<Button>("SceneButton").onClick.Invoke();
        Engine.Run(0.5f);
    }
}
