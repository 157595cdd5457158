using LanbeRa;
using UnityEngine;
using Xunit;

// Pickups and coins (J24, J25), on the level built in HeroTests.cs.
public partial class HeroTests
{
    [Fact]
    public void J24_pickups_give_a_nut_and_flight_until_FlightOver()
    {
        PlayerControl p = Level();
        PropTrigger nut = Pick(eProp.nut);
        Assert.Equal("x1", PlayPanel.self.nutLabel.text);
        Pick(eProp.flight);
        Assert.False(PlayPanel.self.throwButton.activeSelf);
        p.SendMessage("OnCollisionStay", Touch("ground", p.transform.position));
        float y = p.transform.position.y;
        PlayPanel.self.OnJumpPress(true);
        EngineHost.StepSeconds(0.5f);
        Assert.False(nut);
        Assert.True(p.flight.fligtObject.activeSelf);
        Assert.True(p.transform.position.y > y + 2);
        Spot<FlightOver>("landing").SendMessage("OnTriggerEnter", p.collider);
        Assert.False(p.flight.flightEnable);
        Assert.True(PlayPanel.self.throwButton.activeSelf);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void J25_magnet_pulls_a_coin_whose_pickup_saves_doubled_coins_and_flies_to_the_counter()
    {
        PlayerControl p = Level();
        GameRecordUtil.AddCurrency(UICurrencyType.Tools4_DoubleCoin, 1, UICurrencyType.None);
        CoinControl coin = Spot<CoinControl>("big coin");
        coin.type = eCoinType.big_coin;
        coin.score = 5;
        coin.transform.position = p.transform.position + new Vector3(4, 0, 0);
        Pick(eProp.magnet);
        EngineHost.StepSeconds(0.1f);
        Assert.True(Vector3.Distance(coin.transform.position, p.transform.position) < 1);
        Enter(coin);
        Assert.Equal(20, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        Assert.Equal(5, TmpRecordMgr.Instance.playerStat.Score);
        Assert.Equal("x20", PlayPanel.self.coinLabel.text);
        CoinEffect fly = Object.FindObjectOfType<CoinEffect>();
        Assert.Equal("+20", fly.GetComponent<UILabel>().text);
        EngineHost.StepSeconds(0.6f);
        Assert.False(coin);
        Assert.False(fly.gameObject.activeSelf);
        Assert.Equal("20", Spot<UILabel>("coins").gameObject.AddComponent<CoinLabel>().GetComponent<UILabel>().text);
        Assert.Empty(EngineHost.LogErrors);
    }
}
