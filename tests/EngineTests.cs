using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests : GameTest
{
    [Fact]
    public void TableLoadsFromItsCsvThroughConfigManager()
    {
        CSVReader table = ConfigManager.GetCsvData("tips");

        Assert.Same(tips.Instance(), table);
        Assert.Equal(4, table.num());
        Assert.Equal("Headshots deal extra damage.", table.get(1, "tips_word"));
        Assert.Equal("Grenades hurt every enemy close to where they land.", table.getById("4", "tips_word"));
    }

    [Fact]
    public void InvokeRepeatingTypesTheTextUntilCancelled()
    {
        GameObject pop = new GameObject("pop");
        Text text = Child<Text>(pop.transform, "Text");
        TextPopEffect effect = pop.AddComponent<TextPopEffect>();

        effect.ShowTextContent("Go!");
        Engine.Run(0.2f);
        Assert.Equal("G", text.text);
        Engine.Run(0.2f);
        Assert.Equal("Go!", text.text);
        Engine.Run(0.5f);
        Assert.Equal("Go!", text.text);
        Assert.False(effect.IsInvoking("RefreshTextContent"));
        Assert.True(effect.IsInvoking("DestorySelf"));
    }

    [Fact]
    public void CoroutineStartedByAnEventMovesTheCameraOverFrames()
    {
        GameObject cam = new GameObject("UICamera");
        Camera camera = cam.AddComponent<Camera>();
        camera.fieldOfView = 50f;
        cam.AddComponent<UIPlayercameracontroller>();
        Engine.Step(1);

        vp_GlobalEvent<bool>.Send("UICameraMoveFov", true);
        Engine.Run(0.25f);
        Assert.InRange(camera.fieldOfView, 43f, 47f);
        Engine.Run(0.5f);
        Assert.Equal(40f, camera.fieldOfView);

        Object.Destroy(cam);
        Engine.Step(1);
        vp_GlobalEvent<bool>.Send("UICameraMoveFov", false);
        Assert.Equal(40f, camera.fieldOfView);
    }
}
