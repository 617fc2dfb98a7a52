/*
 * Builds the Soomla currency that priced items and packs refer to by ItemId.
 */
using Soomla;

public class StoreVirtualCurrency : StoreVirtualItem
{
    public VirtualCurrency GetInstance()
    {
        return new VirtualCurrency(Name, Description, ItemId);
    }
}
