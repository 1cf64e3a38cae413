// Stands in for a Unity scene file: builds a small city level from the game's real classes, inactive,
// fills the serialized fields that the scene would hold, and activates it.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssemblyCSharp;
using Audio;
using Configs;
using Levels;
using Levels.Path;
using Levels.Utils;
using UI.City;
using UI.City.Indicators;
using UnityEngine;
using UnityEngine.UI;

public class CityLevel
{
    public GameObject Root;

    public LevelBase Level;

    public LevelSettings Settings;

    public HeroBase Hero;

    public PathController Paths;

    public readonly List<PathPart> Parts = new List<PathPart>();

    public LevelSoundtrack Soundtrack;

    public LevelDirector Director;

    public TurboController Turbo;

    public Image TurboImage;

    public Clock Clock;

    public IndicatorsController Indicators;

    public IndicatorQueueBase Queue;

    public CameraFollower Camera;

    // The level's path: type, start and end time, yaw, length, and whether the part before it waits for a tap.
    private static readonly (PathType type, float start, float end, float yaw, float length, bool tap)[] path =
    {
        (PathType.Go, 0, 2, 0, 8, true),
        (PathType.Turn, 2, 3, 0, 2, true),
        (PathType.Go, 3, 5, 90, 8, true),
        (PathType.Stop, 5, 6, 90, 0, true),
        (PathType.Ending, 6, 8, 90, 6, false),
    };

    public static CityLevel Build()
    {
        var city = new CityLevel();
        city.Root = new GameObject("City");
        city.Root.SetActive(false);
        Transform root = city.Root.transform;

        city.Settings = ScriptableObject.CreateInstance<LevelSettings>();
        city.Settings.SceneName = "City";
        city.Settings.AudioIDs = new[] { "intro", "music1" };
        city.Settings.Star1Percents = 0.3f;
        city.Settings.Star2Percents = 0.6f;
        city.Settings.Star3Percents = 0.9f;
        city.Level = Add<LevelBase>(root, "Level");
        Set(city.Level, "levelSettings", city.Settings);
        Transform level = city.Level.transform;

        Add<LayerConfig>(root, "LayerConfig").GroundLayer = 1 << 8;
        var sprites = new Dictionary<PathType, Sprite>();
        var hints = new List<HintsConfig.Hint>();
        foreach (PathType type in new[] { PathType.Go, PathType.Turn, PathType.Stop, PathType.Ending })
        {
            sprites[type] = new Sprite { name = type + " hint" };
            hints.Add(new HintsConfig.Hint { pathType = type, side = Vector3.right, sprite = sprites[type] });
            hints.Add(new HintsConfig.Hint { pathType = type, side = Vector3.left, sprite = new Sprite { name = type + " left hint" } });
        }
        Set(Add<HintsConfig>(root, "HintsConfig"), "hints", hints);

        city.Paths = Add<PathController>(level, "Path");
        Vector3 position = Vector3.zero;
        for (int i = 0; i < path.Length; i++)
        {
            PathPart part = Add<PathPart>(city.Paths.transform, path[i].type.ToString(), position);
            part.transform.rotation = Quaternion.Euler(0, path[i].yaw, 0);
            Transform end = Add<Transform>(part.transform, "EndPos", new Vector3(0, 0, path[i].length));
            part.pathBody = Add<Transform>(part.transform, "Body");
            part.pathType = path[i].type;
            part.SetStartTime(path[i].start);
            part.SetEndTime(path[i].end);
            Set(part, "EndPos", end);
            Set(part, "requireTap", path[i].tap);
            Set(part, "_pathWrongTapBehaviour", PathWrongTapBehaviour.SimulateToNextPath);
            position = end.position;
            city.Parts.Add(part);
        }
        for (int i = 0, tapIndex = 0; i < city.Parts.Count; i++)
        {
            city.Parts[i].nextPath = i + 1 < city.Parts.Count ? city.Parts[i + 1] : null;
            city.Parts[i].TapIndex = city.Parts[i].RequireTap ? tapIndex++ : tapIndex;
        }

        city.Hero = Add<HeroBase>(level, "Hero");
        city.Hero.gameObject.AddComponent<BoxCollider>();
        StartPosition start = Add<StartPosition>(level, "StartPosition", new Vector3(0, 0.5f, 0));
        start.CameraTransform = Add<Transform>(start.transform, "CameraPose");
        start.CameraTransform.rotation = Quaternion.Euler(20, 0, 0);

        city.Soundtrack = Add<LevelSoundtrack>(level, "Soundtrack");
        city.Director = Add<LevelDirector>(city.Soundtrack.transform, "Director");
        city.Director._levelSoundtrack = city.Soundtrack;
        Add<AudioSource>(Add<AudioSources>(city.Director.transform, "AudioSources").transform, "Ambience");
        AudioCalibration calibration = Add<AudioCalibration>(level, "AudioCalibration");
        Set(calibration, "trans", Add<Transform>(calibration.transform, "Marker"));
        city.Turbo = Add<TurboController>(level, "Turbo");
        city.TurboImage = Add<Image>(level, "TurboImage");
        Set(Add<TurboUI>(level, "TurboUI"), "turboImage", city.TurboImage);
        LevelEffectsMidiReader effects = Add<LevelEffectsMidiReader>(level, "Effects");
        effects.MidiFile = new TextAsset(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "CityEffects.txt")));
        effects.BPM = 120;

        city.Clock = Add<Clock>(level, "Clock");
        city.Clock.scaleContent = Add<Transform>(city.Clock.transform, "Content");
        city.Clock.scoreBackground = Add<Image>(city.Clock.scaleContent, "Fill");
        city.Clock.clockIndicator = Add<Transform>(city.Clock.scaleContent, "Indicator");
        city.Clock.notes = new List<Midi.MIDINoteIndex> { Midi.MIDINoteIndex.A4 };
        city.Clock.scaleVector.from = Vector3.one * 1.2f;
        city.Clock.scaleVector.to = Vector3.one;
        city.Clock.scaleVector.duration = 0.2f;
        for (int i = 0; i < city.Clock.stars.Length; i++)
        {
            ClockStar star = city.Clock.stars[i] = Add<ClockStar>(city.Clock.scaleContent, "Star" + (i + 1));
            star.star = Add<Image>(star.transform, "Image");
            star.content = star.star.transform;
            star.achievedContentScale = Vector3.one * 1.5f;
        }

        city.Indicators = Add<IndicatorsController>(level, "Indicators");
        city.Queue = Add<IndicatorQueueBase>(level, "Queue");
        Set(city.Queue, "Capacity", 2);
        city.Queue.ShowSpeed = 4;
        city.Queue.HideSpeed = 4;
        city.Queue.tapIndicator = Add<Image>(city.Queue.transform, "Light");
        city.Queue.tapEffect = Add<TapEffect>(city.Queue.transform, "TapEffect");
        city.Queue.GoodColor = new Color(0, 1, 0);
        city.Queue.PerfectColor = new Color(0, 0, 1);
        city.Queue.BadColor = new Color(1, 0, 0);
        city.Queue.IdleColor = Color.white;
        city.Queue.ColorDuration = 0.3f;
        city.Queue.tapEffect.PerfectColor = city.Queue.PerfectColor;
        city.Queue.tapEffect.GoodColor = city.Queue.GoodColor;
        city.Queue.tapEffect.EarlyColor = city.Queue.tapEffect.LateColor = city.Queue.BadColor;
        var queue = new IndicatorsController.QueueSetting
        {
            pathTypes = new List<PathType> { PathType.Go, PathType.Turn, PathType.Stop },
            queue = city.Queue,
            TimeToQueueTapIndicator = 1.5f,
        };
        Set(city.Indicators, "queues", new[] { queue });
        TapIndicator indicator = Add<TapIndicator>(city.Indicators.transform, "TapIndicator");
        indicator.gameObject.SetActive(false);
        Set(indicator, "HintImage", Add<Image>(indicator.transform, "HintImage"));
        TapIndicatorHintBase hint = Add<TapIndicatorHintBase>(indicator.transform, "Hint");
        Set(hint, "pathTypes", new List<PathType> { PathType.Go, PathType.Turn, PathType.Stop });
        Set(hint, "progressImage", Add<Image>(hint.transform, "Progress"));
        indicator.hints = new[] { hint };

        city.Camera = Add<CameraFollower>(level, "CameraRig");
        city.Camera.RotatorContainer = Add<Transform>(city.Camera.transform, "Rotator");
        city.Camera.ScaleContainer = Add<Transform>(city.Camera.RotatorContainer, "Scale");
        Add<Camera>(city.Camera.ScaleContainer, "Camera", new Vector3(0, 4, -6));
        city.Camera.bezierPath = Add<BezierPath>(city.Camera.transform, "CameraPath");
        city.Camera.BezierPathOffset = new Vector3(0, 4, -6);
        city.Camera.Target = city.Hero.transform;
        city.Camera.rotSpeed = 5;

        city.Root.SetActive(true);
        // what the editor bakes into the scene: hint sprites, names and the camera's path
        foreach (PathPart part in city.Parts)
        {
            part.RefreshFromEditor();
        }
        city.Camera.GenerateBezierPath();
        return city;
    }

    public static T Add<T>(Transform parent, string name, Vector3 localPosition = default(Vector3)) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = localPosition;
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    // A serialized field that only the scene fills.
    public static void Set(object target, string field, object value)
    {
        for (System.Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }
}
