/// <summary>
/// Flips the clicked state on each manual mouse press and returns the new state, so successive
/// presses alternate true and false.
/// </summary>
public class CheckBox : Button
{
    public override bool OnManualMouseDown()
    {
        SetClicked(!Clicked);
        return Clicked;
    }
}
