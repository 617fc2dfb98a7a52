/*
 * Chooses which of three buttons a store list entry shows. It shows buy when none of the item is
 * owned, unequip when the player's current skin is this item, and equip otherwise. ManualUpdate
 * reads the owned count and the player, then SetButton shows the matching object.
 */
using UnityEngine;

public class EquippableListItem : MenuListItem 
{
	[SerializeField]
	private GameObject equip;

	[SerializeField]
	private GameObject unequip;

	[SerializeField]
	private StoreVirtualItem item;

	[SerializeField]
	private EquippableMenuSection section;

	#region Properties

	public StoreVirtualItem Item
	{
		get
		{
			return item;
		}
	}

	public EquippableMenuSection Section
	{
		get
		{
			return section;
		}
	}

	#endregion

	public void ManualUpdate()
	{
		// The player stays null when there is no master scene controller, so an owned item then
		// shows equip.
		PlayerController player = null;

		if(MasterSceneController.Instance != null)
		{
			player = MasterSceneController.Instance.PlayerController;
		}

		int numAvailable = 0;

		if(LocalStoreInfo.GoodsBalances.ContainsKey(Item.ItemId))
		{
			numAvailable = LocalStoreInfo.GoodsBalances[Item.ItemId];
		}

		if(numAvailable == 0)
		{
			SetButton(ButtonType.StoreButton);
		}
		else if(player != null && Item.ItemId == player.SkinItemId)
		{
			SetButton(ButtonType.StoreUnequip);
		}
		else
		{
			SetButton(ButtonType.StoreEquip);
		}
	}

	public void SetButton(ButtonType buttonType)
	{
		// All three are hidden first so at most one shows; a button type outside the switch leaves
		// all of them hidden.
		Buy.SetActive(false);
		equip.SetActive(false);
		unequip.SetActive(false);

		switch(buttonType)
		{
			case ButtonType.StoreButton:
				Buy.SetActive(true);
				break;
			case ButtonType.StoreEquip:
				equip.SetActive(true);
				break;
			case ButtonType.StoreUnequip:
				unequip.SetActive(true);
				break;
		}
	}
}
