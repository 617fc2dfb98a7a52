/*
 * Makes the renderer's material flicker endlessly: each cycle picks a random opacity range and a
 * speed from 0.5 to 1.5, ramps once up or down across that range, then picks again.
 */
using System.Collections;
using UnityEngine;

public class Flicker : MonoBehaviour
{
    private IEnumerator Flick()
    {
        var material = renderer.material;

        while (true)
        {
            float minimumOpacity = Random.Range(0f, 1f);
            float maximumOpacity = Random.Range(minimumOpacity, 1f);
            float speed = Random.Range(.5f, 1.5f);
            float opacity = minimumOpacity;

            // The int overload returns 0 or 1; a 0 becomes -1 and starts the ramp from the top of
            // the range.
            float orientation = Random.Range(0, 2);

            if (orientation == 0)
            {
                orientation = -1f;
                opacity = maximumOpacity;
            }

            // Going up, the inner loop runs until the maximum is reached and the outer test then
            // fails; going down, the inner body runs once per outer pass until opacity drops to
            // the minimum, and the last step can overshoot by one frame's change.
            do
            {
                do
                {
                    material.SetOpacity(opacity);
                    opacity += Time.deltaTime * speed * orientation;
                    yield return null;
                }
                while (orientation == 1 && opacity < maximumOpacity);
            }
            while (orientation == -1 && opacity > minimumOpacity);
        }
    }

    private void OnEnable()
    {
        StartCoroutine(Flick());
    }
}
