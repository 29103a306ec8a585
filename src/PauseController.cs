using UnityEngine;

/// <summary>
/// Whether the race is paused, following the pause and resume messages.
/// </summary>
public class PauseController : MonoBehaviour
{
    [HideInInspector]
    public bool activatePause;

    void Awake()
    {
        GameStaticData.pauseController = this;
        PlayExeMessage.doPauseGame += OnPause;
        PlayExeMessage.doResumeGame += OnResume;
    }

    void OnDestroy()
    {
        PlayExeMessage.doPauseGame -= OnPause;
        PlayExeMessage.doResumeGame -= OnResume;
    }

    void OnPause()
    {
        activatePause = true;
    }

    void OnResume()
    {
        activatePause = false;
    }
}
