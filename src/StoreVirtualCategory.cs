/*
 * Builds a store category from its serialized name and the item IDs of its goods, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla;

public class StoreVirtualCategory : ScriptableObject
{
    [SerializeField]
    private string name;

    [SerializeField]
    private List<StoreVirtualGood> goods;

    public VirtualCategory GetInstance()
    {
        return new VirtualCategory(name, goods.ConvertAll(good => good.ItemId));
    }
}
