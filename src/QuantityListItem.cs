/*
 * Shows how many units of a store item the player holds, reading the local goods balance by item
 * id.
 */
using UnityEngine;

public class QuantityListItem : MenuListItem
{
    [SerializeField]
    private StoreVirtualItem item;

    [SerializeField]
    private TextMesh quantity;

    public StoreVirtualItem Item
    {
        get
        {
            return item;
        }
    }

    public void ManualUpdate()
    {
        // Items with no balance entry show 0.
        int amount = 0;

        if (LocalStoreInfo.GoodsBalances.ContainsKey(Item.ItemId))
            amount = LocalStoreInfo.GoodsBalances[Item.ItemId];

        quantity.text = amount.ToString();
    }
}
