using System.Linq;
using AssemblyCSharp;
using DG.Tweening;
using Levels.Elements.ElementsTriggers;
using Levels.Path;
using UnityEngine;
using Utils.Camera;
using Xunit;

public class CameraTests : GameTest
{
    private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");
    }

    [Fact]
    public void Job12_PathCamera_StartsOnItsBezierPathFollowsItAndRestoresItsPoseOnReset()
    {
        CityLevel city = CityLevel.Build();
        Transform cam = city.Camera.GetComponentInChildren<Camera>().transform;
        Assert.Equal(city.Parts.Select(p => p.PathStartTime), city.Camera.bezierPath.points.Select(p => p.pointTime));
        Steps(1);
        city.Camera.SetStartValues();
        Near(new Vector3(0, 4.5f, -6), cam.position);
        Near(Quaternion.LookRotation(city.Hero.transform.position - cam.position) * Vector3.forward, cam.forward);
        PlayUntil(3);
        Near(new Vector3(0, 4.5f, 4), cam.position, 0.2f);
        Assert.True(Vector3.Angle(cam.forward, city.Hero.transform.position - cam.position) < 30);
        city.Camera.BezierPathOffset = new Vector3(0, 7, -6);
        city.Camera.GenerateBezierPath();
        Steps(1);
        Near(new Vector3(0, 7.5f, 4), cam.position, 0.2f);
        city.Camera.ResetElement();
        Near(new Vector3(0, 4, -6), cam.localPosition);
        Near(Vector3.forward, cam.localRotation * Vector3.forward);
    }

    [Fact]
    public void PathCamera_WithoutAPathFollowsTheTargetAtItsOffset()
    {
        CityLevel city = CityLevel.Build();
        city.Camera.bezierPath = null;
        city.Camera.OffsetPos = new Vector3(0, 3, -5);
        city.Camera.Speed = 10;
        PlayUntil(2);
        Near(city.Hero.transform.position + city.Camera.OffsetPos, city.Camera.transform.position, 1.5f);
    }

    [Fact]
    public void Job13_MenuCamera_AnimatesToTheSettingOfEachNewGameState()
    {
        var rig = new GameObject("MenuCamera");
        rig.SetActive(false);
        MenuCamera menu = rig.AddComponent<MenuCamera>();
        menu.RotatorContainer = CityLevel.Add<Transform>(rig.transform, "Rotator");
        menu.ScaleContainer = CityLevel.Add<Transform>(menu.RotatorContainer, "Scale");
        Transform pose = CityLevel.Add<Transform>(null, "Pose", new Vector3(1, 2, 3));
        pose.rotation = Quaternion.Euler(10, 40, 0);
        pose.localScale = Vector3.one * 2;
        menu.camSettings = new[] { new MenuCamera.GameStateCameraSetting { gameState = GameState.PAUSE, camTransform = pose, Duration = 0.5f, ease = Ease.Linear } };
        rig.SetActive(true);
        GameController.Instance.ChangeGameState(GameState.PAUSE);
        Steps(15);
        Near(new Vector3(0.5f, 1, 1.5f), rig.transform.localPosition);
        Steps(16);
        Near(pose.localPosition, rig.transform.localPosition);
        Near(new Vector3(10, 40, 0), menu.RotatorContainer.rotation.eulerAngles);
        Near(pose.localScale, menu.ScaleContainer.localScale);
        GameController.Instance.ChangeGameState(GameState.GAMEPLAY);
        Steps(31);
        Near(pose.localPosition, rig.transform.localPosition);
    }

    [Fact]
    public void Job14_SmoothFollowCamera_TurnsItsAngleWithThePathAndFollowsTheHero()
    {
        CityLevel city = CityLevel.Build();
        city.Parts[2].transform.rotation = Quaternion.Euler(0, -90, 0);
        var holder = new GameObject("SmoothFollow");
        holder.SetActive(false);
        var follow = holder.AddComponent<CameraSmoothFollow>();
        follow.targetHero = city.Hero.gameObject;
        follow.ScaleContainer = follow.RotatorContainer = holder.transform;
        follow.distance = 10;
        follow.angleX = 30;
        holder.SetActive(true);
        PlayUntil(1);
        Assert.Equal(15, follow.angleY);
        Vector3 target = city.Hero.transform.position + city.Hero.transform.rotation * (Quaternion.Euler(30, 15, 0) * new Vector3(0, 0, -10));
        Near(target, follow.transform.position, 2);
        PlayUntil(2.5f);
        Assert.Equal(-15, follow.angleY);
        follow.camera1 = true;
        follow.maxDriftRange = 0.2f;
        PlayUntil(9);
        Assert.Equal(0, follow.angleY);
        Assert.Equal(10, follow.distance);
        target = city.Hero.transform.position + city.Hero.transform.rotation * (Quaternion.Euler(30, 0, 0) * new Vector3(0, 0, -10));
        Steps(60);
        Near(target, follow.transform.position, 0.5f);

        // the distance slider held at its middle, then a press on "Cam 2"
        Input.SetMouse(true, new Vector3(75, 40, 0));
        Steps(1);
        Assert.Equal(17.5f, follow.distance);
        Input.SetMouse(false, Vector3.zero);
        Steps(1);
        Input.SetMouse(true, new Vector3(30, 100, 0));
        Steps(2);
        Assert.False(follow.camera1);
    }

    [Fact]
    public void Job15_StaticCamera_MakesATriggerPerPartThatTurnsAndScalesTheCameraAtItsTime()
    {
        CityLevel city = CityLevel.Build();
        // a yaw that reads a hair under a right angle
        city.Parts[2].transform.rotation = Quaternion.Euler(0, 89.99f, 0);
        var controller = CityLevel.Add<StaticCameraController>(city.Level.transform, "StaticCamera");
        controller.staticCameraParent = controller.transform;
        controller.GenerateStaticCameraTriggers();
        CameraElementTrigger[] triggers = controller.GetComponentsInChildren<CameraElementTrigger>();
        Assert.Equal(new[] { 2.25f, 3.25f, 5.25f, 6.25f }, triggers.Select(t => t.TriggerTime));
        Assert.Equal(new Vector3(15, 90, 0), triggers[1].rotation);
        Assert.Equal(1.9f, triggers[1].rotationDuration, 3);
        Assert.Equal(Vector3.one * 0.5f, triggers[1].scale);
        PlayUntil(3.2f);
        Near(new Vector3(15, 0, 0), city.Camera.RotatorContainer.rotation.eulerAngles, 0.5f);
        Near(Vector3.one * 0.5f, city.Camera.ScaleContainer.localScale);
        PlayUntil(5.2f);
        Near(new Vector3(15, 90, 0), city.Camera.RotatorContainer.rotation.eulerAngles, 0.5f);
    }

    [Fact]
    public void StaticCamera_SkipsPartsAndRandomizesTheScaleOfJoinedParts()
    {
        CityLevel city = CityLevel.Build();
        var controller = CityLevel.Add<StaticCameraController>(city.Level.transform, "StaticCamera");
        controller.staticCameraParent = controller.transform;
        controller.skipTurns = true;
        controller.GenerateStaticCameraTriggers();
        Assert.Equal(new[] { 2.25f, 5.25f }, controller.GetComponentsInChildren<CameraElementTrigger>().Select(t => t.TriggerTime));
        EngineLoop.Reset();

        city = CityLevel.Build();
        controller = CityLevel.Add<StaticCameraController>(city.Level.transform, "StaticCamera");
        controller.staticCameraParent = controller.transform;
        controller.randomizeScale = true;
        controller.GenerateStaticCameraTriggers();
        CameraElementTrigger[] joined = controller.GetComponentsInChildren<CameraElementTrigger>();
        Assert.Equal(new[] { 2.25f, 5.25f }, joined.Select(t => t.TriggerTime));
        Assert.InRange(joined[0].scale.x, 0.5f, 0.7f);
        Assert.Equal(1.4f, joined[0].scaleDuration);
    }
}
