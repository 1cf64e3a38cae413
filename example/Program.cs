// The start: does Unity's part for one small city level (the scene in CityLevel, the player loop here):
// steps frames at 60 per second to the level's end, taps at the given times (or at the path's tap times),
// and prints what the game does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Levels;
using Levels.Path;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        SceneManager.BuildScenes.Add("City");
        SceneManager.LoadScene("City");
        CityLevel city = CityLevel.Build();
        List<float> taps = args.Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToList();
        if (taps.Count == 0)
        {
            taps = city.Parts.Where(p => p.RequireTap).Select(p => p.PathEndTime).ToList();
        }

        float Now() => Utils.TimeController.instance.GamePlayTime;
        HeroBase.onNewPath += () =>
        {
            PathPart part = city.Hero.GetCorrectPath();
            Print(part == null ? "hero leaves the path" : $"path part {part.name}, hero at {city.Hero.transform.position}");
        };
        ScoreCounter.instance.OnTapEvent += (type, index) => Print($"tap {index}: {type}, score {ScoreCounter.instance.Score}");
        GameController.Instance.OnGameStateChangedEvent += (state, a) => Print($"state {state}");
        void Print(string line) => Console.WriteLine($"{Now(),6:F2}s  {line}");

        var heard = new HashSet<int>();
        string clock = "";
        for (int frame = 0; frame < 60 * 30 && GameController.Instance.CurrentGameState != GameState.PRE_GAME_OVER; frame++)
        {
            bool tap = taps.Count > 0 && Now() >= taps[0];
            if (tap)
            {
                taps.RemoveAt(0);
            }
            Input.SetMouse(tap, Vector3.zero);
            EngineLoop.Step(1f / 60);
            foreach (int id in city.Soundtrack.audioMusicIDList ?? new List<int>())
            {
                if (ANAMusic.getCurrentPosition(id) > 0 && heard.Add(id))
                {
                    Print($"music track {city.Settings.AudioIDs[city.Soundtrack.audioMusicIDList.IndexOf(id)]} playing");
                }
            }
            string now = $"clock {city.Clock.scoreBackground.fillAmount:P0}, stars {city.Clock.stars.Count(s => s.IsAchieved)} of {city.Clock.stars.Length}";
            if (now != clock)
            {
                Print(clock = now);
            }
        }
        Print($"level over: progress {city.Settings.Progress:P0}");
    }
}
