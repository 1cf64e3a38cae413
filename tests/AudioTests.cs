using System.Collections.Generic;
using Levels;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class AudioTests : GameTest
{
    private static int Position(int id)
    {
        return ANAMusic.getCurrentPosition(id);
    }

    [Fact]
    public void Job2_PauseAndResume_StopsTimeElementsAndMusicThenResumesAndSeeksTheMusic()
    {
        CityLevel city = CityLevel.Build();
        PlayUntil(3);
        GameController.Instance.ChangeGameState(GameState.PAUSE);
        float pausedAt = Now;
        city.Turbo.StartTurbo();
        Steps(30);
        Assert.Equal(pausedAt, Now);
        Assert.Equal(0, city.Soundtrack.Volume);
        Assert.Equal(PlayState.Paused, city.Director.GetComponent<PlayableDirector>().state);
        Assert.False(city.Director.GetComponentInChildren<AudioSource>().isPlaying);
        Assert.False(city.TurboImage.enabled);
        city.Turbo.ForceTurboStop();
        Steps(30);

        GameController.Instance.ChangeGameState(GameState.GAMEPLAY);
        int music = city.Soundtrack.audioMusicIDList[1];
        Assert.InRange(Position(music), 2000, 2100);
        Assert.Equal(1, city.Soundtrack.Volume);
        Steps(1);
        Assert.True(Now > pausedAt);
        Assert.Equal(PlayState.Playing, city.Director.GetComponent<PlayableDirector>().state);
        Assert.True(city.Director.GetComponentInChildren<AudioSource>().isPlaying);
    }

    [Fact]
    public void Job5_LevelMusic_PlaysTheTracksInTurnAndFadesOutAtTheEnd()
    {
        CityLevel city = CityLevel.Build();
        Steps(2);
        List<int> ids = city.Soundtrack.audioMusicIDList;
        Assert.Equal(2, ids.Count);
        Assert.True(Position(ids[0]) > 0);
        Assert.Equal(0, Position(ids[1]));
        Assert.Equal(2, city.Soundtrack.Duration);
        PlayUntil(1.5f);
        Assert.True(Position(ids[1]) > 0);
        Assert.Equal(16, city.Soundtrack.Duration);
        PlayUntil(8.5f);
        Assert.Equal(GameState.PRE_GAME_OVER, GameController.Instance.CurrentGameState);
        float volume = city.Soundtrack.Volume;
        Steps(60);
        Assert.InRange(city.Soundtrack.Volume, 0.01f, volume - 0.1f);
        Steps(70);
        Assert.Equal(0, city.Soundtrack.Volume);
    }

    [Fact]
    public void Soundtrack_TheLevelsEndStopsTheWaitForTheNextTrackAndTheRestoreAfterTurbo()
    {
        CityLevel city = CityLevel.Build();
        PlayUntil(0.5f);
        GameController.Instance.ChangeGameState(GameState.PRE_GAME_OVER);
        Utils.TimeController.instance.Play(2);
        Steps(2);
        Assert.Equal(0, Position(city.Soundtrack.audioMusicIDList[1]));
        EngineLoop.Reset();
        GameController.Instance.ChangeGameState(GameState.MENU);

        city = CityLevel.Build();
        city.Soundtrack.VolumeFadeOutDuration = 0.5f;
        PlayUntil(7.5f);
        city.Turbo.StartTurbo();
        PlayUntil(7.9f);
        city.Turbo.ForceTurboStop();
        PlayUntil(8.5f);
        Steps(60);
        Assert.Equal(0, city.Soundtrack.Volume);
    }

    [Fact]
    public void Soundtrack_PercentIsBoundedByTheTrackAndItsOffset()
    {
        CityLevel city = CityLevel.Build();
        LevelSoundtrack soundtrack = city.Soundtrack;
        PlayUntil(2);
        soundtrack.PercentDurationOffset = 4;
        Assert.Equal(0, soundtrack.GetPercentForTime(-1));
        Assert.Equal(50, soundtrack.GetPercentForTime(10));
        Assert.Equal(100, soundtrack.GetPercentForTime(20));
        Assert.InRange(soundtrack.Percent, 4, 6);
    }

    [Fact]
    public void Soundtrack_MenuMusicLoopsAndFadesIn_CalibrationPlaysFromTheStartAndCallsBack()
    {
        CityLevel city = CityLevel.Build();
        LevelSoundtrack soundtrack = city.Soundtrack;
        PlayUntil(2);
        LevelSoundtrack called = null;
        soundtrack.PreCalibrate(s => called = s);
        Assert.Equal(0, soundtrack.Volume);
        Steps(6);
        Assert.InRange(soundtrack.CalibrationTime, 0.05f, 0.15f);
        Steps(60);
        Assert.Same(soundtrack, called);

        soundtrack.MenuFadeIn = 1;
        soundtrack.ResetMenuMusic();
        Assert.True(soundtrack.IsPlayingMenuMusic);
        Steps(30);
        Assert.InRange(soundtrack.Volume, 0.3f, 0.95f);
        Steps(31);
        Assert.Equal(1, soundtrack.Volume);
        Steps(60 * 16);
        Assert.InRange(soundtrack.CalibrationTime, 1, 16);
    }

    [Fact]
    public void Job6_LatencyCalibration_MeasuresWhileMusicPlaysUntilStoppedAndCleared()
    {
        CityLevel city = CityLevel.Build();
        PlayUntil(4);
        float latency = AudioCalibration.RealTimeLatency;
        Assert.True(latency > 0);
        // a track that starts in a frame where Update has just read the last one's position
        city.Soundtrack.updateSynchro = true;
        city.Soundtrack.PlaySoundtrack(1, Now);
        PlayUntil(6);
        Assert.True(AudioCalibration.RealTimeLatency > 0);
        AudioCalibration.Instance.StopRealTimeCalibration();
        Assert.Equal(0, AudioCalibration.RealTimeLatency);
        Steps(60);
        Assert.Equal(0, AudioCalibration.RealTimeLatency);
        Transform marker = AudioCalibration.Instance.transform.GetChild(0);
        Assert.True(marker.localPosition.z > 0);
        AudioCalibration.Instance.ClearData();
        Assert.Equal(Vector3.zero, marker.localPosition);
    }

    [Fact]
    public void Job7_Turbo_LoopsTheTurboSoundOverTheFadedMusicUntilTheLastTrackStopsIt()
    {
        CityLevel city = CityLevel.Build();
        PlayUntil(0.3f);
        int turbo = city.Soundtrack.audioMusicIDList[1] + 1;
        city.Turbo.StartTurbo();
        Steps(30);
        Assert.True(city.Turbo.IsTurboOn);
        Assert.True(city.TurboImage.enabled);
        Assert.InRange(Position(turbo), 400, 600);
        Assert.InRange(city.Soundtrack.Volume, 0.5f, 0.99f);

        PlayUntil(1.5f);
        Assert.False(city.Turbo.IsTurboOn);
        Assert.False(city.TurboImage.enabled);
        Assert.Equal(0, Position(turbo));
        Assert.Equal(1, city.Soundtrack.Volume);
    }

    [Fact]
    public void Job8_LevelDirector_DrivesTheTimelineAndAudioSourcesAndCallsBackAfterTheFade()
    {
        CityLevel city = CityLevel.Build();
        var director = city.Director.GetComponent<PlayableDirector>();
        AudioSource source = city.Director.GetComponentInChildren<AudioSource>();
        PlayUntil(1);
        Assert.Equal(PlayState.Playing, director.state);
        Assert.Equal(1, director.time, 1);
        Assert.True(source.isPlaying);
        bool faded = false;
        city.Director.FadeOut(0.5f, 0.2f, () => faded = true);
        Steps(15);
        Assert.False(faded);
        Assert.InRange(source.volume, 0.3f, 0.9f);
        Steps(16);
        Assert.True(faded);
        Assert.Equal(0.2f, source.volume, 3);
        PlayUntil(9);
        Assert.Equal(0, director.time);
        Assert.False(source.isPlaying);
    }
}
