/*
 * Drives the store's menus by clicking named buttons, then checks both the inventory balances held
 * by StoreInventory and the text shown on each page. Open clicks a chain of buttons, waiting after
 * each so the next page is up before the next click or check. Buy clicks an item's Buy button and
 * at once closes the item-bought notice. Tests follow one order: credit souls, open the pages,
 * buy, then start a run where boosters are spent or a skin is played. The prices follow from the
 * balances: a multiplier costs 200 (500 leaves 300, 200 leaves 0), the booster 300 (500 buys both
 * and leaves 0).
 */
using Soomla;
using UnityEngine;
using Xunit;

/// <summary>
/// The store's pages: goods bought with souls, currency packs bought with money, skins, and the boosters spent in a run.
/// </summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// GameObject.Find returns only active objects, so a hidden page or notice counts as not shown.
	/// </summary>
	private static bool Shown(string name) { return GameObject.Find(name) != null; }

	private static string Text(string name) { return Find<TextMesh>(name).text; }

	/// <summary>
	/// Reads the inventory directly, independent of what any page displays.
	/// </summary>
	private static int Balance(string itemId) { return StoreInventory.GetItemBalance(itemId); }

	/// <summary>Souls credited as a run's game over credits them.</summary>
	private static void GiveSouls(int souls) { StoreInventory.GiveItem(LocalStoreInfo.Currency.ItemId, souls); }

	private static void Open(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Click(button);
			// Three seconds after each click give the page time to open before the next button or
			// check.
			Wait(3);
		}
	}

	/// <summary>Buys each item on the open page, closing the item-bought notice after each.</summary>
	private static void Buy(params string[] items)
	{
		foreach (string item in items)
		{
			Click(item + " Buy");
			// Closes the notice straight away, for tests where the purchase itself is not under
			// check.
			Click("Close Item Bought");
		}
	}

	[Fact]
	public void BuyingAGoodWithSoulsTakesItsPriceAndShowsBalanceAndOwnedCount()
	{
		GiveSouls(500);
		Open("Store", "Multiplier");
		Assert.Equal("500", Text("Multiplier Section Balance"));
		Assert.Equal("0", Text("Multiplier Quantity"));

		Click("Multiplier Buy");
		Assert.True(Shown("Item Bought"));
		// While a notice shows, the item list is hidden.
		Assert.False(Shown("Multiplier Section Items"));
		Assert.Equal("300", Text("Multiplier Section Balance"));
		Assert.Equal(300, Balance("souls_currency"));
		Assert.Equal(1, Balance("multiplier_x2"));

		Click("Close Item Bought");
		Assert.False(Shown("Item Bought"));
		Assert.Equal("1", Text("Multiplier Quantity"));
	}

	[Theory]
	[InlineData("Close Insufficient Funds")]
	[InlineData("Back Multiplier Section", "Multiplier")]
	public void BuyingWithTooFewSoulsShowsInsufficientFundsUntilClosedOrLeft(params string[] closeAndReturn)
	{
		GiveSouls(100);
		Open("Store", "Multiplier");
		// 100 souls fall short of a revive, so nothing is taken and nothing given.
		Click("Revive Buy");
		Assert.True(Shown("Insufficient Funds"));
		Assert.False(Shown("Multiplier Section Items"));
		Assert.Equal(100, Balance("souls_currency"));
		Assert.Equal(0, Balance("revive"));

		Open(closeAndReturn);
		Assert.False(Shown("Insufficient Funds"));
		Assert.True(Shown("Multiplier Section Items"));
		Assert.Equal("100", Text("Multiplier Section Balance"));
		Assert.Equal("0", Text("Revive Quantity"));
	}

	[Theory]
	[InlineData(false, "Could Not Connect", 0)]
	[InlineData(true, "Item Bought", 500)]
	public void BuyingACurrencyPackWithMoneyCreditsOnlyAPaidPurchase(bool paid, string notice, int souls)
	{
		// Sets whether the billing answers the purchase as paid: unpaid shows Could Not Connect
		// and credits nothing, paid credits 500 souls.
		StoreController.BillingAnswersPaid = paid;
		Open("Store", "Currency");
		Click("Soul Pack Buy");
		Assert.True(Shown(notice));
		// The loading notice is gone whichever way the purchase ends.
		Assert.False(Shown("Loading"));
		Assert.Equal(souls, Balance("souls_currency"));
		Assert.Equal(souls.ToString(), Text("Currency Section Balance"));
	}

	[Fact]
	public void DraggingTheItemListScrollsItWithinItsBounds()
	{
		Open("Store", "Multiplier");
		Camera slider = Find<Camera>("Slider Camera");
		float top = slider.transform.position.y;
		// A point on the list inside the slider camera's view, turned into the screen point the
		// mouse presses; a 50-pixel upward drag lowers the camera by 50 units.
		Vector3 free = slider.WorldToScreenPoint(new Vector3(9880f, 50f, 0f));
		Program.Press(free);
		Input.SetMousePosition(free + Vector3.up * 50f);
		Wait(0.1f);
		Assert.Equal(top - 50f, slider.transform.position.y, 0);
		// Dragging 500 pixels overshoots the end, so the camera stops where its view bottom meets
		// the list's bottom: the collider's lowest y plus the orthographic half-height.
		Input.SetMousePosition(free + Vector3.up * 500f);
		Wait(0.1f);
		Release();
		float lowest = Find<BoxCollider>("Multiplier Section Items").bounds.min.y + slider.orthographicSize;
		Assert.Equal(lowest, slider.transform.position.y, 0);
		// A drag that starts on the list buys nothing.
		Assert.Equal(0, Balance("multiplier_x2"));
	}

	[Fact]
	public void AnOwnedSkinIsEquippedAndTheRiderPlaysItsClips()
	{
		GiveSouls(1000);
		Open("Store", "Skins");
		Assert.True(Shown("Red Rider Buy"));
		Buy("Red Rider");
		// Once owned, the Buy button gives way to Equip, and equipping swaps it for Unequip.
		Assert.False(Shown("Red Rider Buy"));
		Assert.True(Shown("Red Rider Equip"));

		Click("Red Rider Equip");
		Assert.True(Shown("Red Rider Unequip"));
		Assert.False(Shown("Red Rider Equip"));
		StartRun();
		Wait(2);
		// The equipped skin picks the clip, marked by its suffix.
		Assert.Equal("ride_red", Player.Animation.CurrentClip);
	}

	[Fact]
	public void TheEquippedSkinIsKeptAcrossARestartUntilUnequipped()
	{
		GiveSouls(1000);
		Open("Store", "Skins");
		Buy("Red Rider");
		Click("Red Rider Equip");

		// The equipped skin must survive Boot, so it is read back from the saved preference.
		Boot();
		Open("Store", "Skins");
		Assert.True(Shown("Red Rider Unequip"));
		Click("Red Rider Unequip");
		Assert.True(Shown("Red Rider Equip"));
		// Unequipping stores an empty skin id, and the next run plays a clip without the red
		// suffix.
		Assert.Equal("", PlayerPreference.SkinItemId.GetString());
		StartRun();
		Wait(1);
		string clip = Player.Animation.CurrentClip;
		Assert.NotEmpty(clip);
		Assert.DoesNotContain("_red", clip);
	}

	[Fact]
	public void BoostersBoughtInTheStoreAreSpentInARun()
	{
		GiveSouls(500);
		Open("Store", "Multiplier");
		Buy("Multiplier", "Booster");
		Assert.Equal(0, Balance("souls_currency"));

		StartRun();
		// Spending the multiplier sets it to 2, uses up the one owned and hides its button.
		Click("Soul Multiplier");
		Assert.Equal(2, Player.SoulMultiplier);
		Assert.Equal(0, Balance("multiplier_x2"));
		Assert.False(Shown("Soul Multiplier"));

		Click("Skip Distance");
		Wait(2);
		// Skip Distance adds 500 to the distance bonus and is likewise used up and hidden.
		Assert.Equal(500, Master.Chassis.TravelledDistanceBonus);
		Assert.Equal(0, Balance("skip_distance"));
		Assert.False(Shown("Skip Distance"));
	}

	[Fact]
	public void BoosterButtonsShowOnlyWhenOwnedAndHideUnusedAfterFiveSeconds()
	{
		GiveSouls(200);
		Open("Store", "Multiplier");
		Buy("Multiplier");

		StartRun();
		Assert.True(Shown("Soul Multiplier"));
		Assert.False(Shown("Skip Distance"));
		// Left untouched for five seconds, the button hides without spending: the balance stays 1
		// and the multiplier 1.
		Wait(5);
		Assert.False(Shown("Soul Multiplier"));
		Assert.Equal(1, Balance("multiplier_x2"));
		Assert.Equal(1, Player.SoulMultiplier);
	}
}
