/*
 * Groups the parallax layers for one zone with a background object, passing Move and Reposition on
 * to every layer. Initialize reparents the background under the parallax camera and hides it, and
 * SetEnabled then toggles the setup and its background together.
 */
using UnityEngine;

public class ParallaxSetup : MonoBehaviour
{
    [SerializeField]
    private ZoneType type;

    [SerializeField]
    private GameObject background;
    
    private ParallaxLayer[] layers;

    private ParallaxManager parallaxManager;

    private GameObject GameObject;

    public ZoneType Type
    {
        get
        {
            return type;
        }
    }

    private void Awake()
    {
        // Initialize also runs from ParallaxManager.Initialize, so it executes twice; here it
        // needs the manager to have registered itself with the master scene controller already.
        Initialize();
    }

    public void Initialize()
    {
        GameObject = gameObject;
        parallaxManager = MasterSceneController.Instance.ParallaxManager;
        background.transform.parent = parallaxManager.ParallaxCamera.transform;
        background.SetActive(false);
        layers = GetComponentsInChildren<ParallaxLayer>();

        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].Initialize();
        }
    }

    public void Move(float speed, float cutOff)
    {
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].Move(speed, cutOff);
        }
    }

    public void ManualReset()
    {

    }

    public void Reposition(float cutOff)
    {
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].Reposition(cutOff);
        }
    }

    public void SetEnabled(bool enabled)
    {
        GameObject.SetActive(enabled);
        background.SetActive(enabled);
    }
}
