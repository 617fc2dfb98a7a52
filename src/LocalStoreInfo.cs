using System.Collections.Generic;
using Soomla;

/// <summary>
/// The store's state as last read: its currency, the currency's balance and each good's balance.
/// Nothing here follows the store by itself; UpdateBalances reads it again.
/// </summary>
public static class LocalStoreInfo
{
    private static readonly Dictionary<string, int> goodsBalances = new Dictionary<string, int>();

    public static VirtualCurrency Currency { get; private set; }

    public static int CurrencyBalance { get; set; }

    public static Dictionary<string, int> GoodsBalances { get { return goodsBalances; } }

    /// <summary>
    /// Runs once the store is initialised. The store has exactly one currency.
    /// </summary>
    public static void Initialize()
    {
        Currency = StoreInfo.GetVirtualCurrencies()[0];
        UpdateBalances();
    }

    public static void UpdateBalances()
    {
        CurrencyBalance = StoreInventory.GetItemBalance(Currency.ItemId);

        foreach (VirtualGood good in StoreInfo.GetVirtualGoods())
            goodsBalances[good.ItemId] = StoreInventory.GetItemBalance(good.ItemId);
    }

    public static bool IsItemAvailable(string itemId)
    {
        int balance;
        return goodsBalances.TryGetValue(itemId, out balance) && balance > 0;
    }
}
