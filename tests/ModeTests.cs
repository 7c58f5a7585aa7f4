using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Game modes and endless mode, in the battle scene (tests/BattleScene.cs); the tutorial is off.
public class ModeTests : GameTest, IDisposable
{
    private readonly bool m_guide = FunctionSwitch.m_isGuide;

    public ModeTests()
    {
        FunctionSwitch.m_isGuide = false;
    }

    public void Dispose()
    {
        FunctionSwitch.m_isGuide = m_guide;
        Ai.Restore();
    }

    private static EnemyModel[] Enemies()
    {
        return UnityEngine.Object.FindObjectsOfType<EnemyModel>().Where(e => e.Loaded).OrderBy(e => e.ID).ToArray();
    }

    // A grenade's blast on the enemy's body, as BattleUtil.AttackMulti sends it.
    internal static void Blast(EnemyModel e, float damage)
    {
        DamageInfo d = new DamageInfo(e, DamageInfo.DamageType.PlayerExplosion, e.transform, damage);
        d.Hit = new Hit { hit = e.GetComponentInChildren<BodyPoint>().GetComponent<Collider>() };
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, d);
    }

    private static Text Hud(string path)
    {
        return GameObject.Find("sceneUI").GetComponentsInChildren<Text>(true).First(t => (t.transform.parent.name + "/" + t.name).Replace("(Clone)", "") == path);
    }

    // J3: an endless run continued from round 10 starts with its score, scores each kill, starts the next round
    // when one is cleared, and on the board pays the coins of the rounds played.
    [Fact]
    public void EndlessRunStartsWithItsScoreScoresKillsAndPaysItsRounds()
    {
        BuildTitleScene();
        Engine.Step(2);
        GlobalData.InfiniteLevelCount = 10;
        GlobalData.SetModeType(EN_MODETYPE.E_Infinite);
        Application.LoadLevel(GlobalData.m_nextScene);
        Engine.Step(1);
        Ai.Assets();
        BattleScene.Build();
        GameObject board = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("battleui/resultSucessImage2"));
        board.name = "resultSucessImage2";
        board.transform.SetParent(GameObject.Find("resultSucess").transform, false);
        board.SetActive(false);
        Engine.Step(2);
        Assert.Equal("1000", Hud("ScoreDes/Score").text);
        Assert.Equal(1000f, (float)EndlessCalculation.Instance.TotalScore);

        Engine.Run(4f);
        EnemyModel[] round = Enemies();
        Assert.Equal(2, round.Length);
        Blast(round[0], 500);
        Engine.Step(1);
        Assert.Equal(1035f, (float)EndlessCalculation.Instance.TotalScore);
        Blast(round[1], 500);
        Engine.Run(1f);
        Blast(Enemies().Single(), 500);
        Engine.Run(2.5f);
        Assert.Equal("3", Hud("waveDes/waveT").text);
        Assert.Equal(11, SaveManager.Instance.GetMaxInfinite());

        int gold = PlayerDataManager.GetInstance().GoldMoney;
        vp_GlobalEvent.Send(EventName.ENDLESS_BOARD);
        Engine.Run(2f);
        Assert.Equal(((int)EndlessCalculation.Instance.TotalScore).ToString(), board.transform.Find("endCounts/allCount").GetComponent<Text>().text);
        Assert.Equal("1850", board.transform.Find("passImg/goldImg/coin_value").GetComponent<Text>().text);
        Assert.Equal(gold + 1850, (int)PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(3, (int)PlayerDataManager.GetInstance().P_gameData.m_KillNum);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
    }
}
