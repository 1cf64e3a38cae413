using System.Linq;
using Levels;
using Levels.Utils;
using UI.City;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : GameTest
{
    [Fact]
    public void Job3_TapAndScore_TapsAreJudgedAgainstTheirPartsEndAndScored()
    {
        CityLevel city = CityLevel.Build();
        var taps = new System.Collections.Generic.List<(TapType, int)>();
        ScoreCounter.TapEvent record = (type, index) => taps.Add((type, index));
        ScoreCounter.instance.OnTapEvent += record;
        try
        {
            TapAt(2f);
            TapAt(3.15f);
            TapAt(5.4f);
            PlayUntil(9);
        }
        finally
        {
            ScoreCounter.instance.OnTapEvent -= record;
        }
        Assert.Equal(new[] { (TapType.Perfect, 0), (TapType.Good, 1), (TapType.Late, 2) }, taps);
        Assert.Equal(2, ScoreCounter.instance.Score);
        Assert.Equal(2f / 6, city.Settings.Progress, 3);
    }

    [Fact]
    public void Tap_TakesTheNearestPartNotTappedYet_EarlyBeforeTheGoodWindow()
    {
        CityLevel city = CityLevel.Build();
        TapAt(2.6f);
        Assert.Equal(0, ScoreCounter.instance.Score);
        TapAt(2.65f);
        Assert.Equal(0, ScoreCounter.instance.Score);
        TapAt(4.85f);
        Assert.Equal(1, ScoreCounter.instance.Score);
    }

    [Fact]
    public void ScoreCounter_LateNeverBelowZero_EarlyScoresNothing_ProgressIsScoreOverTwiceTheTaps()
    {
        ScoreCounter score = ScoreCounter.instance;
        score.ResetScore(4);
        score.RegisterTap(TapType.Late, 0);
        score.RegisterTap(TapType.Early, 1);
        Assert.Equal(0, score.Score);
        score.RegisterTap(TapType.Perfect, 2);
        score.RegisterTap(TapType.Good, 3);
        score.RegisterTap(TapType.Late, 4);
        var settings = ScriptableObject.CreateInstance<LevelSettings>();
        score.LevelFinished(settings);
        Assert.Equal(2f / 8, settings.Progress, 3);
    }

    [Fact]
    public void LevelCompletedListener_SaysNotCompletedOnEnableThenCompletedWhenTheLevelFinishes()
    {
        ScoreCounter.instance.ResetScore(1);
        var gameObject = new GameObject("Listener");
        gameObject.SetActive(false);
        LevelCompletedListener listener = gameObject.AddComponent<LevelCompletedListener>();
        int completed = 0, notCompleted = 0;
        listener.LevelCompleted.AddListener(() => completed++);
        listener.LevelNotCompleted.AddListener(() => notCompleted++);
        gameObject.SetActive(true);
        ScoreCounter.instance.LevelFinished(ScriptableObject.CreateInstance<LevelSettings>());
        Assert.Equal((1, 1), (completed, notCompleted));
    }

    [Fact]
    public void Job4_ScoreClock_FillsTurnsSwitchesStarsPulsesAndFliesTheAchievedStars()
    {
        CityLevel city = CityLevel.Build();
        Clock clock = city.Clock;
        PlayUntil(1.02f);
        Assert.InRange(clock.scaleContent.localScale.x, 1.01f, 1.2f);
        Assert.Equal(252, clock.stars[0].transform.localEulerAngles.z, 1);

        ScoreCounter.instance.RegisterTap(TapType.Perfect, 0);
        Assert.Equal(1f / 3, clock.scoreBackground.fillAmount, 3);
        Assert.Equal(240, clock.clockIndicator.localEulerAngles.z, 1);
        Assert.True(clock.stars[0].IsAchieved && clock.stars[0].star.enabled);
        Assert.Equal(Vector3.one * 1.5f, clock.stars[0].content.localScale);
        Assert.False(clock.stars[1].IsAchieved);

        var holder = new GameObject("GameOver");
        holder.SetActive(false);
        var gameOver = CityLevel.Add<GameOverStars>(holder.transform, "GameOverStars");
        gameOver.clock = clock;
        for (int i = 0; i < 3; i++)
        {
            gameOver.stars[i] = CityLevel.Add<Image>(gameOver.transform, "Star");
            gameOver.starPaths[i] = CityLevel.Add<BezierPath>(gameOver.transform, "Path");
            gameOver.starPaths[i].points.Add(new BezierPath.PathPoint(gameOver.starPaths[i]));
            gameOver.starPaths[i].points.Add(new BezierPath.PathPoint(gameOver.starPaths[i]) { p1 = new Vector3(0, 10, 0), pointTime = 1 });
        }
        holder.SetActive(true);
        gameOver.Play();
        Assert.Equal(new[] { true, false, false }, gameOver.stars.Select(s => s.enabled));
        Steps(30);
        Assert.InRange(gameOver.stars[0].transform.position.y, 4, 6);

        ScoreCounter.instance.RegisterTap(TapType.Late, 1);
        Assert.False(clock.stars[0].IsAchieved || clock.stars[0].star.enabled);
        Assert.Equal(Vector3.one, clock.stars[0].content.localScale);
    }
}
