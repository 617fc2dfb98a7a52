/*
 * Pause-screen menu that mutes music and plays menu audio while enabled, then switches back to
 * game audio on disable. Its buttons leave for the menu scene, return to the master scene, or
 * resume through the pause button.
 */
using UnityEngine;

public class PauseMenu : Menu
{
    [SerializeField]
    private Index index;

    [SerializeField]
    private PauseButton pauseButton;

    protected override Index Index
    {
        get
        {
            return index;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Singleton<SoundManager>.Instance.Pause(AudioType.Menu);
        Singleton<SoundManager>.Instance.Resume(AudioType.Game);
    }

    private void OnEnable()
    {
        Singleton<SoundManager>.Instance.PauseAll(AudioSourcePoolType.Music);
        Singleton<SoundManager>.Instance.Resume(AudioType.Menu);
    }

    private void PressMenu()
    {
        // An active Everyplay recording is stopped before leaving for the menu, along with its
        // face-cam session if one is open.
        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();

            if (Everyplay.FaceCamIsSessionRunning())
                Everyplay.FaceCamStopSession();
        }

        // Time scale is restored first, since pausing froze it and the next scene would otherwise
        // run stopped.
        Time.timeScale = Settings.DefaultTimeScale;
        gameObject.SetActive(false);
        SceneManager.Activate(SceneType.Menu);
    }

    private void PressResume()
    {
        pauseButton.Resume();
    }

    protected override void PressRide()
    {
        // Restores the normal time scale before switching scenes, as PressMenu does.
        Time.timeScale = Settings.DefaultTimeScale;
        gameObject.SetActive(false);
        SceneManager.Activate(SceneType.Master);
    }

    protected override void Start()
    {
    }
}
