namespace Levels.Path
{
    public enum PathType
    {
        Go,
        Turn,
        Ready,
        Stop,
        Stoped,
        Ending,
    }

    public enum PathWrongTapBehaviour
    {
        JumpToWrongPath,
        JumpToOmmitedPath,
        SimulateToNextPath,
    }
}
