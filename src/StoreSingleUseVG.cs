/*
 * Builds a SingleUseVG, a good that is used up, in place of StoreVirtualGood's LifetimeVG.
 */
using Soomla;

public class StoreSingleUseVG : StoreVirtualGood
{
    public override VirtualGood GetInstance()
    {
        return new SingleUseVG(Name, Description, ItemId, PurchaseType);
    }
}
