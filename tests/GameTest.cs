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
    }

    public virtual void Dispose()
    {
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

    // Plays frames until the gameplay clock reaches the time.
    protected static void PlayUntil(float time)
    {
        for (int i = 0; i < 60 * 60 && Now < time; i++)
        {
            EngineLoop.Step(Frame);
        }
    }

    protected static void Tap()
    {
        Input.SetMouse(true, Vector3.zero);
        EngineLoop.Step(Frame);
        Input.SetMouse(false, Vector3.zero);
    }
}
