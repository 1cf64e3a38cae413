public enum TapType
{
    Early,
    Good,
    Perfect,
    Late,
}
