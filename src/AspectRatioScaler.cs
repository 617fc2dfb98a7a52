/*
 * Once on Awake, multiplies the object's local x and y scale by the relative aspect ratio and sets
 * z to 1, so with a ratio of 0.8 a scale of (2, 3) becomes (1.6, 2.4, 1).
 */
using UnityEngine;

public class AspectRatioScaler : MonoBehaviour
{
    private void Awake()
    {
        var oldScale = transform.localScale;
        transform.SetLocalScale(Settings.RelativeAspectRatio * oldScale.x, Settings.RelativeAspectRatio * oldScale.y, 1);
    }
}
