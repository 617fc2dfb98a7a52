/// <summary>
/// Buys the configured item through the Store singleton on each manual mouse press and returns
/// true.
/// </summary>
public class StoreButton : Button
{
    [UnityEngine.SerializeField]
    private StorePurchasableVirtualItem item;

    protected StorePurchasableVirtualItem Item { get { return item; } }

    public override bool OnManualMouseDown()
    {
        Singleton<Store>.Instance.Buy(item);
        return true;
    }
}
