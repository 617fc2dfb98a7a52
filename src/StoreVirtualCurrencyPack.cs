/*
 * Builds a Soomla pack that gives currencyAmount of currency and is sold at the inherited price.
 */
using UnityEngine;
using Soomla;

public class StoreVirtualCurrencyPack : StorePurchasableVirtualItem
{
    [SerializeField]
    private StoreVirtualCurrency currency;

    [SerializeField]
    private int currencyAmount;

    public VirtualCurrencyPack GetInstance()
    {
        // currency must be set in the inspector, or reading its ItemId here throws.
        return new VirtualCurrencyPack(Name, Description, ItemId, currencyAmount, currency.ItemId, PurchaseType);
    }
}
