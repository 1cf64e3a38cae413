using Levels;
using UnityEngine;

// Turbo: while it is on, the turbo sound loops over the faded music.
public class TurboController : MonoBehaviour
{
    private static TurboController instance;

    public static TurboController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TurboController>();
            }
            return instance;
        }
    }

    public bool IsTurboOn { get; private set; }

    private LevelSoundtrack soundtrack
    {
        get { return FindObjectOfType<LevelSoundtrack>(); }
    }

    public void StartTurbo()
    {
        IsTurboOn = true;
        soundtrack.PlaySpecialAndroidAudio();
    }

    public void ForceTurboStop()
    {
        if (IsTurboOn)
        {
            IsTurboOn = false;
            soundtrack.RestoreAndroidAudio();
        }
    }
}
