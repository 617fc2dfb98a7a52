/*
 * Handles a store entry's clicks by buying the item, equipping its skin on the player, or removing
 * the skin, depending on button type, then refreshes the list's section.
 */
using UnityEngine;

public class EquippableStoreButton : StoreButton
{
    [SerializeField]
    private EquippableListItem listItem;

    public override bool OnManualMouseDown()
    {
        switch (Type)
        {
            case ButtonType.StoreButton:
                Store.Instance.Buy(Item);
                break;
            case ButtonType.StoreEquip:
                MasterSceneController.Instance.PlayerController.SetSkin(listItem.Item);
                break;
            case ButtonType.StoreUnequip:
                MasterSceneController.Instance.PlayerController.RemoveSkin();
                break;
        }
        listItem.Section.ManualUpdate();
        return true;
    }
}
