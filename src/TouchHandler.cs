/*
 * Turns touches into Jump and Grapple input by screen half, with a touch on the left half giving
 * Grapple and one on the right giving Jump, swapped when the player has swapped controls. A press
 * starts on Began and ends on Ended or Canceled. When no fingers are down, the base's ManualReset
 * is called instead.
 */
using UnityEngine;

public class TouchHandler : InputHandler
{
    private int screenRadius;

    private void FixedUpdate()
    {        
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                InputFlag input;

                // Worked: on a 1280-pixel-wide screen the split is 640, so a touch at x 300 counts
                // as the left half.
                if (Input.touches[i].position.x < screenRadius)
                    input = PlayerFlags.SwappedControls ? InputFlag.Jump : InputFlag.Grapple;
                else
                    input = PlayerFlags.SwappedControls ? InputFlag.Grapple : InputFlag.Jump;

                switch (Input.touches[i].phase)
                {
                    case TouchPhase.Began:
                        UpdateInput(input, true, false);
                        break;
                    case TouchPhase.Canceled:
                        UpdateInput(input, false, false);
                        break;
                    case TouchPhase.Ended:
                        UpdateInput(input, false, false);
                        break;
                    case TouchPhase.Moved:
                        break;
                    case TouchPhase.Stationary:
                        break;
                }
            }
        }
        else
        {
            ManualReset();
        }
    }

    private void Start()
    {
        // Touches come in the window's pixels, so the split is half the window width.
        screenRadius = Screen.width / 2;
    }
}
