/*
 * Offers a single-use multiplier for five seconds. Activate shows the button only while the store
 * item is available and starts the Wait timer, which hides it again. A touch multiplies the
 * player's SoulMultiplier by ratio, spends one item, stops the timer and hides the button.
 */
using UnityEngine;
using System.Collections;
using Soomla;

#pragma warning disable 168, 219
public class MultiplierButton : Touchable
{
    [SerializeField]
    private StoreSingleUseVG multiplier;

    [SerializeField]
    private int ratio;

    private PlayerController playerController;

    public override void Activate()
    {
        if (LocalStoreInfo.IsItemAvailable(multiplier.ItemId))
        {
            gameObject.SetActive(true);
            Visible = true;

            // The coroutine is started by name so that Touch can stop it by name.
            StartCoroutine("Wait");
        }
        else
        {
            Visible = false;
            gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        playerController = MasterSceneController.Instance.PlayerController;
    }

    public override void Touch()
    {
        bool itemAvailable = LocalStoreInfo.IsItemAvailable(multiplier.ItemId);
        if (itemAvailable)
        {
            // For example, a ratio of 2 turns a SoulMultiplier of 3 into 6.
            playerController.SoulMultiplier *= ratio;

            StoreInventory.TakeItem(multiplier.ItemId, 1);
            // The cached balance is decremented directly, so the next IsItemAvailable check sees
            // the spent item without a refresh.
            LocalStoreInfo.GoodsBalances[multiplier.ItemId]--;

            StopCoroutine("Wait");

            Visible = false;
            gameObject.SetActive(false);
        }
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(5.0f);

        Visible = false;
        gameObject.SetActive(false);
    }
}
