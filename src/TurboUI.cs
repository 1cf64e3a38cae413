using UnityEngine;
using UnityEngine.UI;

// Shows the turbo image while turbo is on, unless the UI is paused.
public class TurboUI : MonoBehaviour
{
    private static TurboUI _instance;

    [SerializeField]
    private Image turboImage;

    private bool paused;

    public static TurboUI instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TurboUI>();
            }
            return _instance;
        }
    }

    private void Update()
    {
        if (!paused)
        {
            turboImage.enabled = TurboController.Instance.IsTurboOn;
        }
    }

    public void PauseUI()
    {
        paused = true;
    }

    public void UnPauseUI()
    {
        paused = false;
    }
}
