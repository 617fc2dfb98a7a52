// The store's item assets as the inspector defines them: one currency (souls), packs bought with money, boosters used
// once and skins kept, bought with souls. Both the Menu and the Master scene refer to them.
using UnityEngine;

public class StoreAssets
{
	/// <summary>
	/// Created on the first read of Instance and then kept, so every caller shares the same asset
	/// objects.
	/// </summary>
	private static StoreAssets instance;

	public StoreVirtualCurrency Currency;
	public StoreVirtualCurrencyPack[] Packs;
	public StoreSingleUseVG Multiplier, Booster, Revive;
	public StoreSingleUseVG[] SingleUse;
	public StoreVirtualGood[] Skins;
	public StoreVirtualGood[] Goods;

	public static StoreAssets Instance
	{
		get { return instance ?? (instance = new StoreAssets()); }
	}

	private StoreAssets()
	{
		// Must be set first, because Good and Pack both read Currency to price their items.
		Currency = Item<StoreVirtualCurrency>("Souls", "souls_currency");
		// Each pack gives its amount of souls for a money price. For example, Soul Chest grants
		// 2500 souls for 3.99.
		Packs = new[] { Pack("Soul Pack", "souls_500", 500, 0.99), Pack("Soul Chest", "souls_2500", 2500, 3.99) };
		Multiplier = Good<StoreSingleUseVG>("Multiplier", "multiplier_x2", 200);
		Booster = Good<StoreSingleUseVG>("Booster", "skip_distance", 300);
		Revive = Good<StoreSingleUseVG>("Revive", "revive", 250);
		SingleUse = new[] { Multiplier, Booster, Revive };
		Skins = new[] { Good<StoreVirtualGood>("Red Rider", "_red", 1000), Good<StoreVirtualGood>("Gold Rider", "_gold", 3000) };
		// Holds five items: the three single-use goods, then both skins. These are the same
		// instances held in SingleUse and Skins.
		Goods = new StoreVirtualGood[] { Multiplier, Booster, Revive, Skins[0], Skins[1] };
	}

	private static T Item<T>(string name, string itemId) where T : StoreVirtualItem
	{
		T item = ScriptableObject.CreateInstance<T>();
		item.name = name;
		// The asset's object name, its name field and its description all take the same string.
		return item.Set("name", name).Set("description", name).Set("itemId", itemId);
	}

	private T Good<T>(string name, string itemId, int price) where T : StoreVirtualGood
	{
		// The whole-number price is stored as a double in souls. For example, Booster costs 300.0.
		return Item<T>(name, itemId).Set("priceCurrency", Currency).Set("price", (double)price);
	}

	private StoreVirtualCurrencyPack Pack(string name, string itemId, int amount, double price)
	{
		return Item<StoreVirtualCurrencyPack>(name, itemId).Set("currency", Currency).Set("currencyAmount", amount).Set("price", price);
	}
}
