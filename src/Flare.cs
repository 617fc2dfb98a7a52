using System.Collections;
using UnityEngine;

public class Flare : MonoBehaviour
{
    [SerializeField]
    private float speedMultiplier = 1.2f;

    /// <summary>
    /// Fades in, waits one frame, then fades out, forever. Each ramp takes 1/speedMultiplier
    /// seconds, about 0.83 seconds at 1.2.
    /// </summary>
    private IEnumerator Flicker()
    {
        while (true)
        {
            float deltaTime = 0;

            do
            {
                // SetOpacity inverts its argument, so this ramps alpha up from 0.
                SetOpacity(1 - deltaTime);
                deltaTime += Time.deltaTime * speedMultiplier;
                yield return null;
            }
            while (deltaTime < 1);

            yield return null;
            deltaTime = 0;

            do
            {
                SetOpacity(deltaTime);
                deltaTime += Time.deltaTime * speedMultiplier;
                yield return null;
            }
            while (deltaTime < 1);
        }
    }

    private void SetOpacity(float opacity)
    {
        var color = GetComponent<SpriteRenderer>().material.color;
        // Alpha is 1 - opacity, capped below at 0 by the Min.
        color.a = 1 - Mathf.Min(opacity, 1);
        GetComponent<SpriteRenderer>().material.color = color;
    }

    private void OnEnable()
    {
        StartCoroutine(Flicker());
    }
}
