/*
 * Polls keyboard buttons every frame and passes their held state to the InputHandler base through
 * UpdateInput, turning the vertical axis into a pair of Up and Down flags.
 */
using UnityEngine;

public class KeyboardHandler : InputHandler
{
    private void Update()
    {
        UpdateInput(InputFlag.Jump, Input.GetButton("Jump"), false);
        UpdateInput(InputFlag.Grapple, Input.GetButton("Grapple"), false);
        UpdateInput(InputFlag.WreckingBall, Input.GetButton("WreckingBall"), false);
        
        HandleAxisInput("Vertical", InputFlag.Up, InputFlag.Down);
    }

    public void HandleAxisInput(string axis, InputFlag positive, InputFlag negative)
    {
        float value = Input.GetAxisRaw(axis);

        // A dead zone of 0.1 keeps small axis readings, such as 0.05, from setting either
        // direction, so both flags are cleared.
        if (Mathf.Abs(value) > 0.1)
        {
            if (value > 0)
            {
                UpdateInput(positive, true, false);
                UpdateInput(negative, false, false);
            }
            else
            {
                UpdateInput(positive, false, false);
                UpdateInput(negative, true, false);
            }
        }
        else
        {
            UpdateInput(positive, false, false);
            UpdateInput(negative, false, false);
        }
    }
}
