/*
 * Hides the renderer on Awake and afterwards shows it only while SetZone is given the Underground
 * zone.
 */
using UnityEngine;

public class NightVision : MonoBehaviour
{
    public Renderer Renderer { private set; get; }

    private void Awake()
    {
        Renderer = renderer;
        Renderer.enabled = false;
    }

    public void SetZone(ZoneType type)
    {
        Renderer.enabled = type == ZoneType.Underground;
    }
}
