using UnityEngine;

/// <summary>
/// An item definition set in the inspector; its subclasses build the store's item objects.
/// </summary>
public abstract class StoreVirtualItem : ScriptableObject
{
    [SerializeField]
    private string name;

    [SerializeField]
    private string description;

    [SerializeField]
    private string itemId;

    protected string Name { get { return name; } }
    protected string Description { get { return description; } }
    public string ItemId { get { return itemId; } }
}
