/*
 * Base component holding touched and visible flags, with empty Activate and Touch hooks that
 * subclasses can override.
 */
using UnityEngine;

public class Touchable : MonoBehaviour
{
    private bool touched;

    protected bool Touched { get { return touched; } set { touched = value; } }
    public bool Visible { get; set; }

    public virtual void Activate() { }
    public virtual void Touch() { }
}
