using System.Linq;
using Configs;
using Levels.Path;
using UnityEngine;
using Xunit;

public class PathTests : GameTest
{
    [Fact]
    public void Job22_PathParts_LookUpsPositionsAndWhatTheEditorRefreshes()
    {
        CityLevel city = CityLevel.Build();
        Steps(1);
        PathController paths = city.Paths;
        Assert.Same(city.Parts[1], paths.GetPathAtTime(2.5f));
        Assert.Null(paths.GetPathAtTime(8));
        Assert.Equal((2, 4), (paths.GetPathIndexAtTime(3), paths.GetPathIndexAtTime(-1)));
        Assert.Same(city.Parts[4], paths.GetPathAtIndex(7));
        Assert.Equal(3, paths.PathTapCount);

        PathPart go = city.Parts[0];
        Assert.Equal(new Vector3(0, 0, 4), go.outOfWayVector);
        Assert.Equal(new Vector3(0, 0.2f, 4.8f), go.GetLookAtPos(1));
        Assert.Equal(city.Parts[1].EndPosition, city.Parts[1].GetLookAtPos(2.1f));
        Assert.Equal(city.Parts[3].StartPosition, city.Parts[3].EndPosition);
        Assert.Equal(0, city.Parts[3].Distance);
        Assert.Equal(new Vector3(0, 0.5f, 0), city.Parts[3].EndPositionLocal);
        Assert.Equal(new Vector3(0, 0.25f, 4), go.GetPosition(go.StartPosition, 1));

        CityLevel.Set(go, "UseRaycastToCheckGround", true);
        BoxCollider ground = CityLevel.Add<BoxCollider>(null, "Ground", new Vector3(0, -3, 4));
        ground.gameObject.layer = 8;
        Assert.Equal(-2.5f, go.PhysicPosition(new Vector3(0, 1, 4)).y, 3);
        ground.gameObject.layer = 2;
        Assert.Equal(1, go.PhysicPosition(new Vector3(0, 1, 4)).y);

        BezierPath bezier = CityLevel.Add<BezierPath>(go.transform, "Bezier");
        bezier.points.Add(new BezierPath.PathPoint(bezier) { p1 = Vector3.zero, h1 = new Vector3(0, 2, 0) });
        bezier.points.Add(new BezierPath.PathPoint(bezier) { p1 = new Vector3(0, 0, 8), h1 = new Vector3(0, -2, 0), pointTime = 1 });
        CityLevel.Set(go, "posBezier", bezier);
        Assert.True(go.ControlledByBezier);
        Assert.Equal(new Vector3(0, 1.5f, 4), go.GetLookAtPos(0.8f));
    }

    [Fact]
    public void PathPart_RefreshFromEditor_HintBySideWrongPathCloneOrRemovalNameAndBody()
    {
        CityLevel city = CityLevel.Build();
        PathPart turn = city.Parts[1];
        Assert.Equal("Go hint", turn.hintSprite.name);
        city.Parts[2].transform.rotation = Quaternion.Euler(0, -90, 0);
        turn.RefreshHintSprite();
        Assert.Equal("Go left hint", turn.hintSprite.name);
        Assert.Equal("Turn 2", turn.name);
        Assert.False(city.Parts[3].pathBody.gameObject.activeSelf);
        Assert.True(turn.pathBody.gameObject.activeSelf);

        city.Paths.wrongPathsContainer = CityLevel.Add<Transform>(null, "WrongPaths");
        city.Paths.wrongPathMat = new Material();
        CityLevel.Add<MeshRenderer>(turn.pathBody, "Mesh");
        CityLevel.Set(turn, "_pathWrongTapBehaviour", PathWrongTapBehaviour.JumpToWrongPath);
        turn.RefreshFromEditor();
        PathPart wrong = turn.wrongPath;
        Assert.Same(city.Paths.wrongPathsContainer, wrong.transform.parent);
        Assert.Equal(turn.transform.position, wrong.transform.position);
        Assert.Same(turn, wrong.wrongPath);
        Assert.Same(city.Paths.wrongPathMat, wrong.GetComponentsInChildren<MeshRenderer>().Single().sharedMaterial);
        Assert.Null(turn.GetComponentInChildren<MeshRenderer>().sharedMaterial);

        CityLevel.Set(turn, "_pathWrongTapBehaviour", PathWrongTapBehaviour.JumpToOmmitedPath);
        turn.RefreshFromEditor();
        Assert.True(wrong == null);
        Assert.Equal(0, city.Paths.wrongPathsContainer.childCount);
    }

    [Fact]
    public void PathTypeUtils_SortPathTypes()
    {
        var types = new[] { PathType.Go, PathType.Turn, PathType.Ready, PathType.Stop, PathType.Stoped, PathType.Ending };
        Assert.Equal(new[] { true, false, true, true, true, false }, types.Select(PathTypeUtils.UseLightIndicator));
        Assert.Equal(new[] { false, false, true, true, true, false }, types.Select(PathTypeUtils.IsNotMovingPath));
        Assert.Equal(new[] { false, true, true, true, true, false }, types.Select(PathTypeUtils.IsTwoPointsPath));
    }
}
