using System;
using System.Collections.Generic;
using Levels.Path;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void Job1_PlayLevel_HeroFollowsThePartsToTheEndAndProgressIsRecorded()
    {
        CityLevel city = CityLevel.Build();
        var started = new List<PathPart>();
        int newPaths = 0;
        Action onNewPath = () => newPaths++;
        HeroBase.onNewPath += onNewPath;
        foreach (PathPart part in city.Parts)
        {
            part.OnStarted.AddListener(() => started.Add(part));
        }
        try
        {
            EngineLoop.Step(Frame);
            Assert.Equal(GameState.GAMEPLAY, GameController.Instance.CurrentGameState);
            Assert.Equal(0.5f, city.Hero.transform.position.y, 1);
            Assert.InRange(city.Hero.transform.position.z, 0, 0.1f);
            Assert.Equal(20, CameraHolder.INSTANCE.RotatorContainer.rotation.eulerAngles.x, 3);

            PlayUntil(1.9f);
            Vector3 hero = city.Hero.transform.position;
            Assert.InRange(hero.z, 6, 8);
            Assert.Equal(0, hero.x, 3);
            PlayUntil(2f);
            Tap();
            PlayUntil(4f);
            Assert.InRange(city.Hero.transform.position.x, 3, 6);
            Assert.Equal(10, city.Hero.transform.position.z, 2);

            PlayUntil(9f);
            Assert.Equal(GameState.PRE_GAME_OVER, GameController.Instance.CurrentGameState);
            Assert.Equal(city.Parts, started);
            Assert.Equal(6, newPaths);
            Assert.Equal(2f / 6, city.Settings.Progress, 3);
        }
        finally
        {
            HeroBase.onNewPath -= onNewPath;
        }
    }
}
