// Stand-in for the Soomla store plug-in's item model (namespace Soomla): virtual items, currencies, packs, goods,
// non-consumables, categories, purchase types and the exceptions the store throws. Plain data.
using System;
using System.Collections.Generic;

namespace Soomla
{
	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public override string ToString() { return GetType().Name + " " + ItemId; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	/// <summary>
	/// PurchaseType has no members in this stub, so nothing here performs a purchase; in the
	/// plug-in the purchase types carry the buying itself.
	/// </summary>
	public abstract class PurchaseType { }

	// Bought with real money through the platform's billing.
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price); }
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	// Bought with an amount of another virtual item (usually the currency).
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string ItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string itemId, int amount)
		{
			ItemId = itemId;
			Amount = amount;
		}
	}

	public class MarketItem
	{
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }

		public string ProductId;
		public Consumable consumable;
		public double Price;

		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			this.consumable = consumable;
			Price = price;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	// Bought and used up any number of times.
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	// Bought once and kept.
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class EquippableVG : LifetimeVG
	{
		public enum EquippingModel { LOCAL, CATEGORY, GLOBAL }

		public EquippingModel Equipping;

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			Equipping = equippingModel;
		}
	}

	public class NonConsumableItem : PurchasableVirtualItem
	{
		public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		NonConsumableItem[] GetNonConsumableItems();
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal) : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("You tried to buy with itemId: " + itemId + " but you don't have enough funds to buy it.") { }
	}

	public class NotEnoughGoodsException : Exception
	{
		public NotEnoughGoodsException(string itemId) : base("You tried to use virtual good: " + itemId + " but you don't have any of it.") { }
	}
}
