namespace Midi
{
    // MIDI note numbers.
    public enum MIDINoteIndex
    {
        A4 = 69,
    }
}
