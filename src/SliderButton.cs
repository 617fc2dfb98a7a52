/*
 * Drags a slider knob horizontally within this button's renderer bounds and stores its position as
 * a 0 to 1 fraction in a player preference, which Start reads back to place the knob. A press
 * starts a per-frame mouse-following coroutine and a release stops it, so Start must have computed
 * the bounds first.
 */
using UnityEngine;
using System.Collections;

public class SliderButton : Button
{
    [SerializeField]
    private Transform slider;

    [SerializeField]
    private float borderWidth;
    private float width;

    [SerializeField]
    private PlayerPreference sliderOffsetPreference;

    [SerializeField]
    private Camera camera;

    protected Transform Slider { get { return slider; } }
    protected float LeftBound { get; private set; }
    protected float RightBound { get; private set; }
    protected PlayerPreference SliderOffsetPreference { get { return sliderOffsetPreference; } }

    private IEnumerator FollowMouse()
    {
        while (true)
        {
            float x = camera.ScreenToWorldPoint(Input.mousePosition).x;
            x = Mathf.Clamp(x, LeftBound, RightBound);
            slider.SetX(x);
            // Converts the clamped x to a fraction of the track: with bounds -1.4 and 1.4 and
            // width 2.8, x = 0 gives 0.5.
            x = Mathf.Abs(x - LeftBound) / width;
            OnSliderMoved(x);
            yield return null;
        }
    }

    public override bool OnManualMouseDown()
    {
        // Stopping first keeps a single follow loop running.
        StopAllCoroutines();
        StartCoroutine(FollowMouse());
        return true;
    }

    public override void OnManualMouseUp()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Subclasses can override this to react to the fraction; the base only saves it.
    /// </summary>
    public virtual void OnSliderMoved(float offset)
    {
        sliderOffsetPreference.SetFloat(offset);
    }

    private void SetPosition(float offset)
    {
        slider.SetX(LeftBound + offset * width);
    }

    protected virtual void Start()
    {
        // Insetting each bound by half the knob width plus the aspect-scaled border keeps the
        // whole knob on the track: bounds -2 to 2, knob width 1, border 0.1 and ratio 1 give -1.4
        // to 1.4 and a width of 2.8.
        float xExtents = slider.renderer.bounds.size.x * 0.5f;
        LeftBound = renderer.bounds.min.x + xExtents + borderWidth * Settings.RelativeAspectRatio;
        RightBound = renderer.bounds.max.x - xExtents - borderWidth * Settings.RelativeAspectRatio;
        width = Mathf.Abs(RightBound - LeftBound);
        SetPosition(sliderOffsetPreference.GetFloat());
    }
}
