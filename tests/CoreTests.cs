using UnityEngine;
using Xunit;

// The game's own small pieces and its player data, through the code that relies on them.
public class CoreTests : GameTest
{
    [Fact]
    public void TimerCancelledByItsMethodNameStopsTheMove()
    {
        Transform box = new GameObject("box").transform;
        GameCommomHandle.GetInstance().LerpPosition(box, new Vector3(10f, 0f, 0f), 0.5f, 0.1f);
        Engine.Step(1);
        float x = box.localPosition.x;
        Assert.InRange(x, 4.9f, 5.1f);

        GameCommomHandle.GetInstance().CancelLerpPosition();
        Engine.Run(1f);
        Assert.Equal(x, box.localPosition.x);
    }

    [Fact]
    public void GuideStepsStartAtOneWhenNothingIsSaved()
    {
        Assert.Empty(SaveUtilty.GetIntArray("guideData"));
        Assert.Equal(1, SaveManager.Instance.loadGuide(2));
        Assert.Equal(new[] { 1, 1 }, SaveUtilty.GetIntArray("guideData"));
    }

    [Fact]
    public void SpendingIsRefusedBelowZeroAndGainsStopAtTheCap()
    {
        PlayerDataManager player = PlayerDataManager.GetInstance();
        player.initDefaultData();

        Assert.False(player.DiamondsChange(-51));
        Assert.Equal(50, (int)player.Diamonds);
        Assert.True(player.DiamondsChange(-50));
        Assert.Equal(0, (int)player.Diamonds);
        Assert.False(player.MoneyEnough(2001));
        Assert.True(player.MoneyChange(GameDefine.MONEY_UP_LINE));
        Assert.Equal(GameDefine.MONEY_UP_LINE, (int)player.GoldMoney);
    }

    [Fact]
    public void PlayerDataComesBackFromTheSave()
    {
        WeaponDataManager.instance.weaponDataInitLocal();
        PlayerDataManager player = PlayerDataManager.GetInstance();
        player.initDefaultData();
        player.Init();
        player.MoneyChange(-500);
        player.AddExp(150);
        player.SavePlayerData();

        FreshSingletons();
        PlayerDataManager loaded = PlayerDataManager.GetInstance();
        loaded.LoadPlayerData();
        loaded.Init();
        Assert.Equal(1500, (int)loaded.GoldMoney);
        Assert.Equal(2, loaded.GetPlayerLevel());
        Assert.Equal(50, (int)loaded.m_playerData.hero_cur_EXP);
        Assert.Equal(1101001, loaded.GetFirstWeaponIDs());
    }
}
