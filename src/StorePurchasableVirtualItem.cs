using UnityEngine;
using Soomla;

public abstract class StorePurchasableVirtualItem : StoreVirtualItem
{
    /// <summary>
    /// The price is in this currency (souls); with none it is in money, bought through the
    /// market under the item's id.
    /// </summary>
    [SerializeField]
    private StoreVirtualCurrency priceCurrency;

    [SerializeField]
    private double price;

    protected PurchaseType PurchaseType
    {
        get
        {
            if (priceCurrency != null)
                return new PurchaseWithVirtualItem(priceCurrency.ItemId, (int)price);

            return new PurchaseWithMarket(ItemId, price);
        }
    }
}
