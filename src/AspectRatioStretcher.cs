/*
 * Once on Awake, stretches only the local x scale by the relative aspect ratio, keeps y and sets z
 * to 1.
 */
using UnityEngine;

public class AspectRatioStretcher : MonoBehaviour
{
    private void Awake()
    {
        var oldScale = transform.localScale;
        transform.SetLocalScale(Settings.RelativeAspectRatio * oldScale.x, oldScale.y, 1);
    }
}
