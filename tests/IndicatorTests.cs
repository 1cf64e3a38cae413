using System.Linq;
using UI.City.Indicators;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IndicatorTests : GameTest
{
    private static CanvasGroup Alpha(Component component)
    {
        return component.GetComponent<CanvasGroup>();
    }

    [Fact]
    public void Job11_TapIndicators_AnnounceEachTapWithItsHintAndHideWhenTapped()
    {
        CityLevel city = CityLevel.Build();
        PlayUntil(0.45f);
        Assert.Empty(city.Indicators.pool.ReleasedItems);
        PlayUntil(1.25f);
        TapIndicator indicator = city.Indicators.pool.ReleasedItems.Single();
        Assert.Equal(0, indicator.TapIndex);
        Image[] images = indicator.GetComponentsInChildren<Image>();
        Assert.Equal("Turn hint", images[0].sprite.name);
        Assert.Equal(0.5f, images[1].fillAmount, 1);
        Assert.True(indicator.isPlaying);
        Assert.InRange(Alpha(city.Queue).alpha, 0.5f, 1);

        PlayUntil(1.6f);
        Assert.Equal(new[] { 0, 1 }, city.Indicators.pool.ReleasedItems.Select(i => i.TapIndex));
        TapAt(2f);
        Assert.False(indicator.gameObject.activeSelf);
        Assert.Equal(city.Queue.PerfectColor, city.Queue.tapIndicator.color);
        ParticleSystem effect = city.Queue.tapEffect.GetComponent<ParticleSystem>();
        Assert.Equal((1, city.Queue.PerfectColor), (effect.particleCount, effect.main.startColor));
        Steps(20);
        Assert.Equal(city.Queue.IdleColor, city.Queue.tapIndicator.color);

        PlayUntil(3.2f);
        Assert.Empty(city.Indicators.pool.ReleasedItems);
        TapAt(3.3f);
        Assert.Equal(city.Queue.BadColor, city.Queue.tapIndicator.color);
        Assert.Equal(1, effect.particleCount);
        PlayUntil(4f);
        Assert.Equal(2, city.Indicators.pool.ReleasedItems.Single().TapIndex);
        }

    [Fact]
    public void Indicators_APartWithoutAHintSpriteGetsNoIndicatorAndLeavesTheQueuesRoom()
    {
        CityLevel city = CityLevel.Build();
        CityLevel.Set(city.Queue, "Capacity", 1);
        CityLevel.Set(city.Parts[0], "_hintSprite", null);
        PlayUntil(1.6f);
        Assert.Equal(1, city.Indicators.pool.ReleasedItems.Single().TapIndex);
    }

    [Fact]
    public void Indicators_WaitForRoomInTheQueue_TheViewAndTheNextTapIndexGateThem()
    {
        CityLevel city = CityLevel.Build();
        CityLevel.Set(city.Queue, "Capacity", 1);
        city.Indicators.DisableIndicatorsView();
        PlayUntil(0.6f);
        Assert.Empty(city.Indicators.pool.ReleasedItems);
        city.Indicators.EnableIndicatorsView();
        PlayUntil(1.7f);
        Assert.Equal(0, city.Indicators.pool.ReleasedItems.Single().TapIndex);
        CityLevel.Set(city.Queue, "Capacity", 2);
        Steps(1);
        Assert.Equal(new[] { 0, 1 }, city.Indicators.pool.ReleasedItems.Select(i => i.TapIndex));
        city.Indicators.SetNextTapIndex(3);
        Assert.Empty(city.Indicators.pool.ReleasedItems);
        PlayUntil(4.5f);
        Assert.Empty(city.Indicators.pool.ReleasedItems);
    }
}
