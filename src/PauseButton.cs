/*
 * Toggles the pause state on touch and decides which way from Time.timeScale. Pausing saves and
 * blocks player input, freezes time, shows the pause menu, hides the in-game GUI, unloads unused
 * assets and stops the wheels. Resume undoes these steps, but restores input only if it was
 * allowed before.
 */
using UnityEngine;

#pragma warning disable 168, 219
public class PauseButton : Touchable
{
    [SerializeField]
    private GameObject pauseMenu;

    private MasterGUIData GUIData;
    private bool couldReceiveInput;

    public float PauseStatus { get; set; }

    private void Pause()
    {
        // Saved so that Resume does not turn on input that was already off when the game was
        // paused.
        couldReceiveInput = PlayerFlags.CanReceiveInput;
        PlayerFlags.CanReceiveInput = false;

        Time.timeScale = 0.0f;
        pauseMenu.SetActive(true);

        GUIData.SetIngameVisibility(false);
        Resources.UnloadUnusedAssets();
        MasterSceneController.Instance.PlayerController.SetWheelSpeed(0.0f);
    }

    public void Resume()
    {
        if (couldReceiveInput)
        {
            PlayerFlags.CanReceiveInput = true;
        }

        Time.timeScale = Settings.DefaultTimeScale;
        pauseMenu.SetActive(false);

        GUIData.SetIngameVisibility(true);
        MasterSceneController.Instance.PlayerController.SetDefaultWheelSpeed();
    }

    private void Start()
    {
        GUIData = MasterSceneController.Instance.GUIData;
    }

    public override void Touch()
    {
        // A timeScale of zero set elsewhere also makes the next touch resume and not pause.
        if (Time.timeScale == 0.0f)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }
}
