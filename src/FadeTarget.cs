/*
 * A target that, once triggered, makes an object's renderer visible and fades its material's alpha
 * or colour toward a configured value over a set duration, using the shared Fade instance's
 * coroutines. When the fade ends it can toggle the player's headlights. Turning the target on or
 * off starts or stops a coroutine named WaitForChopper, only when an object to fade is set and
 * this object is active.
 */
using UnityEngine;

public class FadeTarget : Target
{
    private enum FadeFinishAction
    {
        None,
        ToggleHeadlight
    }

    private enum FadeType
    {
        Alpha,
        Color
    }

    private void OnFadeFinish()
    {
        switch (fadeFinishAction)
        {
            case FadeFinishAction.ToggleHeadlight:
                MasterSceneController.Instance.PlayerController.ToggleHeadlights();
                break;
        }
    }

    public override void SetOn(bool on)
    {
        base.SetOn(on);
        if (objectToFade)
        {
            // Unity cannot run coroutines on an inactive object, so nothing is started or stopped
            // then.
            if (gameObject.activeInHierarchy)
            {
                if (on)
                {
                    StartCoroutine("WaitForChopper");
                }
                else
                {
                    StopCoroutine("WaitForChopper");
                }
            }
        }
        else
        {
            Debug.Log("FadeTarget has no object to fade. Either remove it or give it something to fade!");
        }
    }

    protected override void Trigger()
    {
        base.Trigger();
        // Enabled before fading so a hidden object is visible while the fade runs.
        objectToFade.renderer.enabled = true;
        switch (fadeType)
        {
            case FadeType.Alpha:
                // The fade starts from the material's current alpha.
                Fade.Instance.StartCoroutine(Fade.Instance.AlphaFade(objectToFade.renderer.material, objectToFade.renderer.material.color.a, fadeTargetOpacity, fadeDuration, OnFadeFinish));
                break;
            case FadeType.Color:
                Fade.Instance.StartCoroutine(Fade.Instance.ColorFade(objectToFade.renderer.material, objectToFade.renderer.material.color, fadeTargetColor, fadeDuration, OnFadeFinish));
                break;
        }
    }

    [SerializeField]
    private Transform objectToFade;
    [SerializeField]
    private FadeType fadeType;
    [SerializeField]
    private FadeFinishAction fadeFinishAction;
    [SerializeField]
    private float fadeDuration;
    [SerializeField, Range(0f, 1f)]
    private float fadeTargetOpacity = 0.5f;
    [SerializeField]
    private Color fadeTargetColor = Color.black;
}
