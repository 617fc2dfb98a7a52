/*
 * Repeatedly fades the sprite's material in and then out, each ramp taking about 1 /
 * speedMultiplier seconds (about 0.83 s at the default 1.2), and starts the cycle when the
 * component is enabled.
 */
using System.Collections;
using UnityEngine;

public class Flare : MonoBehaviour
{
    [SerializeField]
    private float speedMultiplier = 1.2f;

    private IEnumerator Flicker()
    {
        while (true)
        {
            float progress = 0;

            do
            {
                // Transparency falls from 1, so this ramps alpha up from 0.
                SetTransparency(1 - progress);
                progress += Time.deltaTime * speedMultiplier;
                yield return null;
            }
            while (progress < 1);

            // Holds full opacity for one extra frame between the fade-in and the fade-out.
            yield return null;
            progress = 0;

            do
            {
                // Rising transparency now takes alpha back down toward 0.
                SetTransparency(progress);
                progress += Time.deltaTime * speedMultiplier;
                yield return null;
            }
            while (progress < 1);
        }
    }

    private void SetTransparency(float transparency)
    {
        var color = GetComponent<SpriteRenderer>().material.color;
        // Alpha is 1 - transparency, capped below at 0 by the Min.
        color.a = 1 - Mathf.Min(transparency, 1);
        GetComponent<SpriteRenderer>().material.color = color;
    }

    private void OnEnable()
    {
        StartCoroutine(Flicker());
    }
}
