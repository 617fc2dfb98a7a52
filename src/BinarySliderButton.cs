/*
 * Turns a slider into a two-state toggle whose offset, 0 or 1, is restored from a saved preference
 * at start and saved again on each click.
 */
using UnityEngine;

public class BinarySliderButton : SliderButton
{
    private float offset;
    [SerializeField]
    private GameObject label;
    public override bool OnManualMouseDown()
    {
        if (offset == 0f)
        {
            offset = 1f;
            Slider.SetX(RightBound);
           
        }
        else
        {
            offset = 0f;
            Slider.SetX(LeftBound);
        }
        SliderOffsetPreference.SetFloat(offset);

        // True only when the toggle has just switched to on.
        return offset == 1f;
    }

    public override void OnManualMouseUp()
    {
       
    }

    protected override void Start()
    {
        base.Start();
        offset = SliderOffsetPreference.GetFloat();
    }

}
