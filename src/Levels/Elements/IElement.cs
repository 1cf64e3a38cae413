namespace Levels.Elements
{
    // A part of a level that LevelBase starts, times, pauses and stops.
    public interface IElement
    {
        void LevelPaused();

        void LevelResumed();

        void StartElement(float time);

        void StopElement();

        void ResetElement();

        void InitElement(LevelBase level);

        void UpdateTime(float time);

        void LevelExited();
    }
}
