using Soomla;

/// <summary>
/// A good bought once and kept (a skin); StoreSingleUseVG builds goods that are used up.
/// </summary>
public class StoreVirtualGood : StorePurchasableVirtualItem
{
    public virtual VirtualGood GetInstance()
    {
        return new LifetimeVG(Name, Description, ItemId, PurchaseType);
    }
}
