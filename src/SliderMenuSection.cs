/*
 * Menu section scrolled by a shared slider camera: showing it points the camera at this section's
 * content pane and item collider.
 */
using UnityEngine;

public class SliderMenuSection : BalanceMenuSection
{
    [SerializeField]
    private SliderCamera sliderCamera;

    [SerializeField]
    private BoxCollider itemCollider;

    [SerializeField]
    private Transform contentPane;

    public override void SetVisible(bool visible)
    {
        base.SetVisible(visible);

        if (visible)
            sliderCamera.SetItemCollider(contentPane, itemCollider);
        else
        {
            // Hiding stops the camera following and turns off every status overlay so none carries
            // over to the next section.
            sliderCamera.StopFollowing();
            sliderCamera.SetLoadingActive(false);
            sliderCamera.SetItemBoughtActive(false);
            sliderCamera.SetInsufficientFundsActive(false);
            sliderCamera.SetCouldNotConnectActive(false);
        }
    }

}
