using System;
using System.Collections.Generic;
using Levels;
using Levels.Elements;
using Levels.Path;
using UnityEngine;

// The hero: runs along the path part of the current time and judges the player's taps.
public class HeroBase : MonoBehaviour, IElement
{
    public static event Action onNewPath;

    [SerializeField]
    private float perfectWindow = 0.1f;

    [SerializeField]
    private float goodWindow = 0.2f;

    private PathController pathController;

    private PathPart currentPath;

    private float currentTime;

    private readonly List<PathPart> tappedParts = new List<PathPart>();

    public bool IsLive { get; private set; }

    public PathPart GetCorrectPath()
    {
        return pathController.GetPathAtTime(currentTime);
    }

    private void Update()
    {
        if (GameController.Instance.CurrentGameState == GameState.GAMEPLAY && Input.GetMouseButtonDown(0))
        {
            Tap(Utils.TimeController.instance.GamePlayTime);
        }
    }

    private void Tap(float time)
    {
        PathPart nearest = null;
        foreach (PathPart part in pathController.GetComponentsInChildren<PathPart>())
        {
            if (part.RequireTap && !tappedParts.Contains(part)
                && (nearest == null || Mathf.Abs(part.PathEndTime - time) < Mathf.Abs(nearest.PathEndTime - time)))
            {
                nearest = part;
            }
        }
        if (nearest == null)
        {
            return;
        }
        tappedParts.Add(nearest);
        float offset = time - nearest.PathEndTime;
        TapType tapType = TapType.Late;
        if (Mathf.Abs(offset) <= perfectWindow)
        {
            tapType = TapType.Perfect;
        }
        else if (Mathf.Abs(offset) <= goodWindow)
        {
            tapType = TapType.Good;
        }
        else if (offset < 0)
        {
            tapType = TapType.Early;
        }
        ScoreCounter.instance.RegisterTap(tapType, nearest.TapIndex);
    }

    public void LevelPaused()
    {
    }

    public void LevelResumed()
    {
    }

    public void StartElement(float time)
    {
        IsLive = true;
    }

    public void StopElement()
    {
        IsLive = false;
    }

    public void ResetElement()
    {
        currentPath = null;
        tappedParts.Clear();
    }

    public void InitElement(LevelBase level)
    {
        pathController = level.GetComponentInChildren<PathController>();
    }

    public void UpdateTime(float time)
    {
        currentTime = time;
        PathPart part = pathController.GetPathAtTime(time);
        if (part != currentPath)
        {
            currentPath = part;
            if (onNewPath != null)
            {
                onNewPath();
            }
            if (part != null)
            {
                part.OnStarted.Invoke();
            }
        }
        if (part == null)
        {
            return;
        }
        transform.position = part.GetPosition(transform.position, time);
        transform.LookAt(part.GetLookAtPos(time));
    }

    public void LevelExited()
    {
    }
}
