/*
 * Builds a Soomla NonConsumableItem from the inspector-set name, description, id and price.
 */
using Soomla;

public class StoreNonConsumableItem : StorePurchasableVirtualItem
{
    public NonConsumableItem GetInstance()
    {
        return new NonConsumableItem(Name, Description, ItemId, PurchaseType);
    }
}
