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

    public InputFlag GetFlag()
    {
        return flag;
    }

    public bool IsFireOnce()
    {
        return fireOnce;
    }
}
