using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the input sources. Subclasses report each flag through UpdateInput; a held flag raises
/// InputStarted when it goes down and InputStopped when it comes up.
/// </summary>
public class InputHandler : MonoBehaviour
{
    private readonly List<InputFlag> heldFlags = new List<InputFlag>();

    public event EventHandler<InputEventArgs> InputStarted;

    public event EventHandler<InputEventArgs> InputStopped;

    /// <summary>
    /// Releases every held flag.
    /// </summary>
    protected void ManualReset()
    {
        while (heldFlags.Count > 0)
        {
            UpdateInput(heldFlags[0], false, false);
        }
    }

    /// <summary>
    /// A fire-once input starts on every active call and is never held, so it has no stop.
    /// </summary>
    protected void UpdateInput(InputFlag flag, bool active, bool fireOnce)
    {
        if (active && fireOnce)
        {
            Raise(InputStarted, flag, true);
        }
        else if (active && !heldFlags.Contains(flag))
        {
            heldFlags.Add(flag);
            Raise(InputStarted, flag, false);
        }
        else if (!active && heldFlags.Remove(flag))
        {
            Raise(InputStopped, flag, false);
        }
    }

    private void Raise(EventHandler<InputEventArgs> handler, InputFlag flag, bool fireOnce)
    {
        if (handler != null)
        {
            handler(this, new InputEventArgs(flag, fireOnce));
        }
    }
}
