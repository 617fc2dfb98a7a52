using UnityEngine;

/// <summary>
/// A page of the menu's section pane, keyed by its type; the pane shows one at a time.
/// </summary>
public class MenuSection : MonoBehaviour
{
    [SerializeField]
    private MenuSectionType type;

    public MenuSectionType Type
    {
        get { return type; }
    }

    /// <summary>
    /// Starts hidden until the pane shows it. Balance sections skip this (their hiding needs the
    /// slider camera's item collider), so they start inactive in the scene.
    /// </summary>
    protected virtual void Start()
    {
        SetVisible(false);
    }

    public virtual void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    /// <summary>
    /// Refreshes what the section shows; sections with live data override it.
    /// </summary>
    public virtual void ManualUpdate()
    {
    }
}
