// Stand-in for the Soomla store plug-in's services (namespace Soomla): StoreController, StoreInfo, StoreInventory and
// Events. Item definitions come from the IStoreAssets given to Initialize; balances are kept in PlayerPrefs.
// Buying with virtual items checks and moves balances; buying with money goes to a billing stand-in that answers
// unpaid (an unexpected store error) unless a test sets StoreController.BillingAnswersPaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla
{
	public static class Events
	{
		public static Action OnStoreControllerInitialized;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<NonConsumableItem, int, int> OnNonConsumableBalanceChanged;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnItemPurchased;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnMarketPurchase;
		public static Action<string> OnUnexpectedErrorInStore;

		internal static void Clear()
		{
			OnStoreControllerInitialized = null;
			OnCurrencyBalanceChanged = null;
			OnGoodBalanceChanged = null;
			OnNonConsumableBalanceChanged = null;
			OnItemPurchaseStarted = null;
			OnItemPurchased = null;
			OnMarketPurchaseStarted = null;
			OnMarketPurchase = null;
			OnUnexpectedErrorInStore = null;
		}
	}

	public static class StoreController
	{
		// The billing stand-in answers every money purchase unpaid unless a test sets this.
		public static bool BillingAnswersPaid { get; set; }

		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.Initialize(storeAssets);
			Initialized = true;
			if (Events.OnStoreControllerInitialized != null) Events.OnStoreControllerInitialized();
		}

		// Forgets the item definitions, the event handlers and the billing answer (for a fresh world; balances stay in PlayerPrefs).
		public static void Reset()
		{
			StoreInfo.Initialize(null);
			Events.Clear();
			BillingAnswersPaid = false;
			Initialized = false;
		}

		// The platform's billing: a purchase is paid only when a test said so.
		internal static void BuyMarketItem(PurchasableVirtualItem item)
		{
			// Everything happens inside the BuyItem call here: the started event, then either the
			// error or the grant and both purchase events, all before BuyItem returns. Real
			// platform billing answers a market purchase later, after its own purchase screen.
			if (Events.OnMarketPurchaseStarted != null) Events.OnMarketPurchaseStarted(item);
			if (!BillingAnswersPaid)
			{
				Console.WriteLine("Billing: could not connect to the billing service for " + item.ItemId);
				if (Events.OnUnexpectedErrorInStore != null) Events.OnUnexpectedErrorInStore("Could not connect to the billing service.");
				return;
			}
			StoreInventory.GiveItem(item.ItemId, 1);
			if (Events.OnMarketPurchase != null) Events.OnMarketPurchase(item);
			if (Events.OnItemPurchased != null) Events.OnItemPurchased(item);
		}
	}

	public static class StoreInfo
	{
		private static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		private static readonly List<VirtualCategory> categories = new List<VirtualCategory>();

		internal static void Initialize(IStoreAssets assets)
		{
			items.Clear();
			categories.Clear();
			if (assets == null) return;
			IEnumerable<VirtualItem> all = assets.GetCurrencies().Cast<VirtualItem>().Concat(assets.GetCurrencyPacks())
				.Concat(assets.GetGoods()).Concat(assets.GetNonConsumableItems());
			foreach (VirtualItem item in all) items[item.ItemId] = item;
			categories.AddRange(assets.GetCategories());
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId == null || !items.TryGetValue(itemId, out item)) throw new VirtualItemNotFoundException("itemId", itemId);
			return item;
		}

		public static List<VirtualCurrency> GetVirtualCurrencies() { return items.Values.OfType<VirtualCurrency>().ToList(); }
		public static List<VirtualCurrencyPack> GetVirtualCurrencyPacks() { return items.Values.OfType<VirtualCurrencyPack>().ToList(); }
		public static List<VirtualGood> GetVirtualGoods() { return items.Values.OfType<VirtualGood>().ToList(); }
		public static List<NonConsumableItem> GetNonConsumableItems() { return items.Values.OfType<NonConsumableItem>().ToList(); }
		public static List<VirtualCategory> GetVirtualCategories() { return new List<VirtualCategory>(categories); }
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null) throw new VirtualItemNotFoundException("itemId", itemId);
			// What is owned once can't be bought again.
			if ((item is LifetimeVG || item is NonConsumableItem) && GetItemBalance(itemId) > 0) return;
			if (item.PurchaseType is PurchaseWithMarket)
			{
				StoreController.BuyMarketItem(item);
				return;
			}
			PurchaseWithVirtualItem price = (PurchaseWithVirtualItem)item.PurchaseType;
			if (Events.OnItemPurchaseStarted != null) Events.OnItemPurchaseStarted(item);
			if (GetItemBalance(price.ItemId) < price.Amount) throw new InsufficientFundsException(price.ItemId);
			TakeItem(price.ItemId, price.Amount);
			GiveItem(item.ItemId, 1);
			if (Events.OnItemPurchased != null) Events.OnItemPurchased(item);
		}

		public static int GetItemBalance(string itemId)
		{
			StoreInfo.GetItemByItemId(itemId);
			return PlayerPrefs.GetInt(Key(itemId), 0);
		}

		// A currency pack gives its currency; lifetime goods and non-consumables are owned at most once.
		public static void GiveItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
			{
				GiveItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
				return;
			}
			int balance = GetItemBalance(itemId);
			SetBalance(item, item is LifetimeVG || item is NonConsumableItem ? (amount > 0 ? 1 : balance) : balance + amount, balance);
		}

		// Balances never go below zero.
		public static void TakeItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
			{
				TakeItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
				return;
			}
			int balance = GetItemBalance(itemId);
			SetBalance(item, Math.Max(0, balance - amount), balance);
		}

		public static bool NonConsumableItemExists(string nonConsItemId) { return GetItemBalance(nonConsItemId) > 0; }

		private static void SetBalance(VirtualItem item, int balance, int previous)
		{
			PlayerPrefs.SetInt(Key(item.ItemId), balance);
			PlayerPrefs.Save();
			if (item is VirtualCurrency && Events.OnCurrencyBalanceChanged != null) Events.OnCurrencyBalanceChanged((VirtualCurrency)item, balance, balance - previous);
			if (item is VirtualGood && Events.OnGoodBalanceChanged != null) Events.OnGoodBalanceChanged((VirtualGood)item, balance, balance - previous);
			if (item is NonConsumableItem && Events.OnNonConsumableBalanceChanged != null) Events.OnNonConsumableBalanceChanged((NonConsumableItem)item, balance, balance - previous);
		}

		private static string Key(string itemId) { return "Soomla.Balance." + itemId; }
	}
}
