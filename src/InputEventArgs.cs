using System;

/// <summary>
/// The input flag that started or stopped, and whether it fires once instead of being held.
/// </summary>
public class InputEventArgs : EventArgs
{
    private readonly InputFlag flag;
    private readonly bool fireOnce;

    public InputEventArgs(InputFlag flag, bool fireOnce)
    {
        this.flag = flag;
        this.fireOnce = fireOnce;
    }

    /// <summary>
    /// Hides object.GetType(): the handlers switch on the flag through it.
    /// </summary>
    public new InputFlag GetType()
    {
        return flag;
    }

    public bool IsFireOnce()
    {
        return fireOnce;
    }
}
