/*
 * Offers a revive for three seconds after activation while the button pulses. If nothing touches
 * it, the button hides and the player's game over is shown. A touch cancels the timer, resurrects
 * the player and spends one revive item.
 */
using UnityEngine;
using System.Collections;
using Soomla;

#pragma warning disable 168, 219
public class ReviveButton : Touchable
{
    [SerializeField]
    private StoreSingleUseVG reviveItem;

    public override void Activate()
    {
        gameObject.SetActive(true);

        StartCoroutine("WaitForInput");
    }

    private IEnumerator WaitForInput()
    {
        float elapsed = 0.0f;

        float scale = 1.0f;
        float multiplier = 0.5f;
        do
        {
            elapsed += Time.deltaTime;
            scale += Time.deltaTime * multiplier;
            transform.SetLocalScale(scale, scale, 1.0f);

            // The scale moves at 0.5 per second, so from 1.0 it passes 1.1 after about 0.2
            // seconds, then reverses. Clamping stops the overshoot from building up.
            if (scale > 1.1f || scale < 0.9f)
            {
                multiplier *= -1;
                scale = Mathf.Clamp(scale, 0.9f, 1.1f);
            }
            yield return null;
        }
        while (elapsed < 3.0f);

        gameObject.SetActive(false);
        MasterSceneController.Instance.PlayerController.ShowGameOver();
    }

    public override void Touch()
    {
        // Stopping WaitForInput here keeps the game over screen from appearing after the revive.
        StopAllCoroutines();
        gameObject.SetActive(false);

        MasterSceneController.Instance.PlayerController.Resurrect();

        StoreInventory.TakeItem(reviveItem.ItemId, 1);
        // Balances are reloaded here, while the other item buttons decrement the cached balance
        // themselves.
        LocalStoreInfo.UpdateBalances();
    }
}
