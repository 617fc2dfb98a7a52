/*
 * Passes each slider offset to the sound manager as the configured pool's volume.
 */
using UnityEngine;

public class AudioSliderButton : SliderButton
{
    [SerializeField]
    private AudioSourcePoolType poolType;
    public override void OnSliderMoved(float offset)
    {
        base.OnSliderMoved(offset);
        SoundManager.Instance.SetVolume(poolType, offset);
    }
}
