using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on a fresh scene; the engine stand-in is one per process.
public abstract class GameTest : IDisposable
{
    public const float Frame = 1f / 60;

    protected GameTest()
    {
        EngineLoop.Reset();
        GameController.Instance.ChangeGameState(GameState.MENU);
        Utils.TimeController.instance.Play(0);
        Utils.TimeController.instance.Pause();
        Input.SetMouse(false, Vector3.zero);
        EngineLoop.Step(0);
    }

    public virtual void Dispose()
    {
        // leaving the level as the game does, so that nothing of it listens on
        Levels.LevelBase level = UnityEngine.Object.FindObjectOfType<Levels.LevelBase>();
        if (level != null)
        {
            level.NextLevel();
        }
        EngineLoop.Reset();
    }

    protected static float Now
    {
        get { return Utils.TimeController.instance.GamePlayTime; }
    }

    protected static void Steps(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(Frame);
        }
    }

    // Plays frames until the gameplay clock reaches the time or the level ends.
    protected static void PlayUntil(float time)
    {
        for (int i = 0; i < 60 * 60 && Now < time && GameController.Instance.CurrentGameState != GameState.PRE_GAME_OVER; i++)
        {
            EngineLoop.Step(Frame);
        }
    }

    // Taps in the frame that reaches the time, within half a frame.
    protected static void TapAt(float time)
    {
        PlayUntil(time - Frame * 1.5f);
        Tap();
    }

    protected static void Tap()
    {
        Input.SetMouse(true, Vector3.zero);
        EngineLoop.Step(Frame);
        Input.SetMouse(false, Vector3.zero);
    }
}
