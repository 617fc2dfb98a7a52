/*
 * Supplies the store's items to the purchasing library and shows purchase progress on the slider
 * camera. The serialized asset arrays are turned into library objects on request through each
 * entry's GetInstance. Start hands this object to the store controller and subscribes to its
 * events. A purchase shows a loading panel, which the item-purchased or store-error event replaces
 * with a result panel.
 */
using System;
using UnityEngine;
using Soomla;

public class Store : Singleton<Store>, IStoreAssets 
{
    private static readonly int Version = 14;

    [SerializeField]
    private StoreVirtualCategory[] categories;

    [SerializeField]
    private StoreVirtualCurrency currency;

    [SerializeField]
    private StoreVirtualCurrencyPack[] currencyPacks;

    [SerializeField]
    private StoreVirtualGood[] virtualGoods;

    [SerializeField]
    private StoreNonConsumableItem[] nonConsumableItems;

    [SerializeField]
    private SliderCamera sliderCamera;

    public void Buy(StorePurchasableVirtualItem item)
    {
        sliderCamera.SetLoadingActive(true);

        try
        {
            // Any exception thrown here is treated as insufficient funds, and the loading panel is
            // hidden at once.
            StoreInventory.BuyItem(item.ItemId);
        }
        catch (Exception exception)
        {
            Debug.Log(exception.Message);
            sliderCamera.SetLoadingActive(false);
            sliderCamera.SetInsufficientFundsActive(true);
        }
    }

    public VirtualCategory[] GetCategories()
    {
        // Output keeps the order and length of the serialized array.
        return Array.ConvertAll(categories,
            category => category.GetInstance());
    }

    public VirtualCurrency[] GetCurrencies()
    {
        // The store offers exactly one currency.
        return new VirtualCurrency[] { currency.GetInstance() };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return Array.ConvertAll(currencyPacks, 
            pack => pack.GetInstance());
    }

    public VirtualGood[] GetGoods()
    {
        return Array.ConvertAll(virtualGoods,
            good => good.GetInstance());
    }

    public NonConsumableItem[] GetNonConsumableItems()
    {
        return Array.ConvertAll(nonConsumableItems,
            item => item.GetInstance());
    }

    public int GetVersion()
    {
        return Version;
    }

    private void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
    {
        // Keeps the local copy of the balance in step with the library's reported total.
        LocalStoreInfo.CurrencyBalance = balance;
    }

    private void OnItemPurchased(PurchasableVirtualItem item)
    {   
        sliderCamera.SetLoadingActive(false);
        sliderCamera.SetItemBoughtActive(true);
        LocalStoreInfo.UpdateBalances();
        // Refreshes the menu sections so they show the new balances.
        MenuSceneController.Instance.Menu.UpdateSections();
    }

    private void OnUnexpectedErrorInStore(string message)
    {
        sliderCamera.SetLoadingActive(false);
        sliderCamera.SetCouldNotConnectActive(true);
    }

    private void Start()
    {
        StoreController.Initialize(this);
        Events.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        Events.OnItemPurchased += OnItemPurchased;
        Events.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
        LocalStoreInfo.Initialize();
    }
}
